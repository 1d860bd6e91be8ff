/*
 * Turns a control channel into a local rotation of this object about rotAxis on every frame. The
 * deflection range is chosen from the context's skill level at start.
 */
using UnityEngine;

public class Servo : MonoBehaviour {
    private Context ctx;
    public bool reverse = false;
    public bool visual = false;
    public int channel = 1;
    public float angle = 30;
    public Vector3 rotAxis = new Vector3(0, 0, 1);
    private float f;

    // Use this for initialization
    void Start () {
        ctx = Context.getContext();
        // Skill levels 1 to 3 overwrite the inspector angle. Visual servos get the widest range
        // and channel 1 the narrowest; any other level keeps the set value.
        if (ctx.curSkill == 1) {
            if (visual) angle = 20;
            else if (channel == 1) angle = 2;
            else angle = 8;
        }
        if (ctx.curSkill == 2) {
            if (visual) angle = 30;
            else if (channel == 1) angle = 6;
            else angle = 14;
        }
        if (ctx.curSkill == 3) {
            if (visual) angle = 45;
            else if (channel == 1) angle = 12;
            else angle = 25;
        }

    }

    // Update is called once per frame
    void Update () {
        if (ctx == null) return;
        if (ctx.ctl == null) return;
        f = ctx.ctl.getAxis(channel);
        if (reverse) f = -f;
        f = f * angle;
        // Example: an axis value of 0.5 with angle 12 sets 6 degrees about rotAxis, replacing the
        // previous local rotation.
        this.transform.localRotation = Quaternion.Euler(rotAxis.x * f, rotAxis.y * f, rotAxis.z * f);
    }
}
