/*
 * Computes aerodynamic lift and drag for one mesh-shaped surface and applies them to the shared
 * rigidbody. At start, getMeshInfo measures the mesh's bounding box to get a centre point and a
 * planform area. On each physics step, updateForces works out airflow from how far that centre
 * moved in world space, minus the sampled wind. It then turns that flow into an attack angle,
 * looks up lift and drag coefficients from angle tables, and scales them by area and speed
 * squared. Each step also writes windVect, groundSpeed and airSpeed into the shared context, so
 * the values left there come from whichever surface ran last.
 */
using System;
using UnityEngine;

public class Surface : MonoBehaviour {
    private float wingSize;
    private Vector3 centerMove = new Vector3();
    private Vector3 pt;
    /// <summary>
    /// An x of 999 marks that no previous position exists yet, so the first step records a position
    /// without computing speed.
    /// </summary>
    private Vector3 ptOld = new Vector3(999, 0, 0);
    private Vector3 localLiftVect = new Vector3(0, 1, 0);
    private Context ctx;
    private int i = 0;
    private Vector3 worldSpeedVect;
    private Vector3 localSpeedVect;
    private Vector3 localSpeedVectNorml;
    private Vector3 worldLiftVect;
    private Vector3 localDragVect;
    private Vector3 worldDragVect;
    private Vector3 vect1;
    private float liftCoef = 1;
    private float dragCoef = 1;
    private float inducedDragCoef = 1;
    private float liftPosXCoef = 0.25f;
    private float liftPosZCoef = 0.25f;
    private float liftPosXLocked;
    private float liftPosZLocked;
    private Vector3 localLiftPos = new Vector3();
    private Vector3 worldLiftPos = new Vector3();
    private float mySpeedMs;
    private float lift;
    private float drag;

    /// <summary>
    /// Start values that the first mesh vertex always replaces.
    /// </summary>
    private float lX = 9999;
    private float hX = -9999;
    private float lZ = 9999;
    private float hZ = -9999;
    private float lY = 9999;
    private float hY = -9999;
    private Vector3 windVect = new Vector3();
    private float alfaDeg;
    private float alfa90;
    private float s1;
    private float oneDeg = Mathf.Deg2Rad;
    private float attackAngle;
    private int k;
    /// <summary>
    /// Attack angle in degrees from 0 to 180, paired by index with coefficients. Lookups
    /// interpolate linearly between neighbouring entries. The Pos and Neg tables here hold the same
    /// numbers, so lift is odd and drag is even in the angle.
    /// </summary>
    private float[] customLiftIndex180Pos = new float[] { 0, 5f, 10f, 16f, 20f, 25f, 30f, 45f, 50f, 60f, 80f, 90f, 100f, 120f, 130f, 135f, 150f, 155f, 160f, 164f, 170f, 175f, 180f };
    private float[] customLiftData180Pos = new float[] { 0, 0.49f, 0.80f, 0.70f, 0.75f, 0.85f, 1, 1.1f, 1.05f, 0.9f, 0.35f, 0, 0.35f, 0.9f, 1.05f, 1.1f, 1, 0.85f, 0.75f, 0.70f, 0.8f, 0.49f, 0 };
    private float[] customDragIndex180Pos = new float[] { 0, 10, 11, 20, 25, 30, 50f, 60, 70f, 80f, 90f, 100f, 110f, 120f, 130, 150f, 155f, 160f, 169f, 170f, 180f };
    private float[] customDragData180Pos = new float[] { 0, 0.02f, 0.11f, 0.30f, 0.40f, 0.60f, 1.3f, 1.5f, 1.7f, 1.8f, 1.81f, 1.8f, 1.7f, 1.5f, 1.3f, 0.60f, 0.40f, 0.30f, 0.11f, 0.02f, 0 };
    private float[] customLiftIndex180Neg = new float[] { 0, 5f, 10f, 16f, 20f, 25f, 30f, 45f, 50f, 60f, 80f, 90f, 100f, 120f, 130f, 135f, 150f, 155f, 160f, 164f, 170f, 175f, 180f };
    private float[] customLiftData180Neg = new float[] { 0, 0.49f, 0.80f, 0.70f, 0.75f, 0.85f, 1, 1.1f, 1.05f, 0.9f, 0.35f, 0, 0.35f, 0.9f, 1.05f, 1.1f, 1, 0.85f, 0.75f, 0.70f, 0.8f, 0.49f, 0 };
    private float[] customDragIndex180Neg = new float[] { 0, 10, 11, 20, 25, 30, 50f, 60, 70f, 80f, 90f, 100f, 110f, 120f, 130, 150f, 155f, 160f, 169f, 170f, 180f };
    private float[] customDragData180Neg = new float[] { 0, 0.02f, 0.11f, 0.30f, 0.40f, 0.60f, 1.3f, 1.5f, 1.7f, 1.8f, 1.81f, 1.8f, 1.7f, 1.5f, 1.3f, 0.60f, 0.40f, 0.30f, 0.11f, 0.02f, 0 };
    private float[] lInd;
    private float[] lData;



    // Use this for initialization
    void Start () {

        getMeshInfo();
    }

    void FixedUpdate () {
        // The context is fetched again on every step, so the surface picks up a context that
        // appears after start.
        ctx = Context.getContext();
        if (ctx == null) return;
        if (ctx.mctx == null) return;
        if (ctx.ctl == null) return;
        i++;
        updateForces();
    }

    private void updateForces() {
        pt = centerMove;
        // World position of the mesh bounding-box centre, which serves as the point whose motion
        // defines the airflow.
        pt = this.transform.TransformPoint(pt);
        if (ctx.wind != null) ctx.windVect = ctx.wind.getWindVect(pt);
        float t = Time.deltaTime;
        // A floor on the step time keeps the speed from blowing up on very short frames.
        if (t < 0.01f) t = 0.01f;
        if (ptOld.x != 999) {
            // Airflow is the negated velocity of the centre, taken from its displacement over t,
            // with the sampled wind subtracted. On the very first step it stays the zero vector,
            // so lift and drag come out as zero.
            worldSpeedVect = -(pt - ptOld) / t;
            worldSpeedVect = worldSpeedVect - ctx.windVect;
            ctx.groundSpeed = ctx.mctx.body.velocity.magnitude;
            ctx.airSpeed = worldSpeedVect.magnitude;
        } else ptOld = pt;
        ptOld = pt;
        localSpeedVect = this.transform.InverseTransformDirection(worldSpeedVect);
        localSpeedVectNorml = localSpeedVect;
        localSpeedVectNorml.Normalize();
        // The arcsine of the normalized local y component gives a value from -90 to 90 degrees.
        // Example: a flow of (0, -0.5, 0.866) gives alfaDeg 30.
        alfaDeg = -(float)Math.Asin(localSpeedVectNorml.y) / oneDeg;
        float f = localSpeedVect.z;
        // The larger horizontal component decides whether the flow comes from the front or the
        // back. If it comes from the back, the angle is folded out to beyond 90 degrees: 30
        // becomes 150, and -30 becomes -150.
        if (Math.Abs(localSpeedVect.x) > Math.Abs(localSpeedVect.z)) f = localSpeedVect.x;
        if (Math.Sign(f) < 0) {
            if (alfaDeg > 0) alfaDeg = 90 + (90 - alfaDeg);
            else alfaDeg = -(180 + alfaDeg);
        }
        attackAngle = -alfaDeg;
        alfa90 = attackAngle;
        // alfa90 folds the attack angle back into -90 to 90, so that 150 becomes -30. It is used
        // only for the lift-position scale.
        if (attackAngle > 90) alfa90 = -180 + attackAngle;
        else if (attackAngle < -90) alfa90 = 180 + attackAngle;
        // Lift direction is the part of local up that is perpendicular to the flow. Near ±90
        // degrees the flow is almost parallel to up and the cross product collapses, so the
        // previous direction is kept instead.
        if ((Math.Abs(attackAngle) < 89.9f) || (Math.Abs(attackAngle) > 90.1f)) {
            vect1 = Vector3.Cross(localSpeedVectNorml, Vector3.up);
            localLiftVect = Vector3.Cross(localSpeedVectNorml, vect1);
            localLiftVect = -localLiftVect;
        }
        // Drag acts along the flow vector itself.
        localDragVect = localSpeedVect;
        // The scale is 1 at 0 degrees and falls linearly to 0 at ±90; for example, alfa90 = 45
        // gives 0.5.
        float liftPosXScale = (1 - Math.Abs(alfa90) / 90);
        float liftPosZScale = liftPosXScale;
        if (liftPosXLocked == 1) liftPosXScale = 1;
        if (liftPosZLocked == 1) liftPosZScale = 1;

        localLiftPos = new Vector3(localSpeedVectNorml.x, 0, localSpeedVectNorml.z);
        localLiftPos.Normalize();

        localLiftPos.x = -localLiftPos.x * lX * liftPosXScale * liftPosXCoef + centerMove.x;
        localLiftPos.y = 0;
        localLiftPos.z = -localLiftPos.z * lZ * liftPosZScale * liftPosZCoef + centerMove.z;


        float liftCoef1;
        float dragCoef1;

        liftCoef1 = getLiftCoefV4(attackAngle);
        dragCoef1 = getDragCoefV4(attackAngle);

        mySpeedMs = localSpeedVect.magnitude;
        // Each scale multiplies the per-surface coefficient, a fixed 0.3, and the model-wide
        // coefficient from ctx.mctx.
        float liftScale = liftCoef * 0.3f * ctx.mctx.liftCoef;
        float dragScale = dragCoef * 0.3f * ctx.mctx.dragCoef;
        float inducedDragScale = inducedDragCoef * 0.3f * ctx.mctx.inducedDragCoef;


        // Lift is area times speed squared times the scaled coefficient. Example: area 0.5, speed
        // 10, scale 0.3 and coefficient 0.767 give about 11.5. Drag adds a constant induced term
        // of 0.04 times its scale.
        lift = wingSize * mySpeedMs * mySpeedMs * liftScale * liftCoef1;
        drag = wingSize * mySpeedMs * mySpeedMs * (dragScale * dragCoef1 + inducedDragScale * 0.04f);
        // Unity normalizes a zero vector to zero, so a still surface produces no force.
        localLiftVect.Normalize();
        localDragVect.Normalize();
        localLiftVect = localLiftVect * lift;
        localDragVect = localDragVect * drag;
        // Multiplying by zero puts both forces at the surface's own local origin.
        localLiftPos = localLiftPos * 0;
        worldLiftPos = this.transform.TransformPoint(localLiftPos);
        worldLiftVect = this.transform.TransformDirection(localLiftVect);
        worldDragVect = this.transform.TransformDirection(localDragVect);
        ctx.mctx.body.AddForceAtPosition(worldLiftVect, worldLiftPos);
        ctx.mctx.body.AddForceAtPosition(worldDragVect, worldLiftPos);
    }

    private void getMeshInfo() {
        // The component needs a MeshFilter with a shared mesh. The bounds are taken in the mesh's
        // local coordinates.
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.sharedMesh;
        Vector3[] vertices = mesh.vertices;
        int vertexCount = mesh.vertexCount;
        for (int i = 0; i < vertexCount; ++i) {
            if (vertices[i].x < lX) lX = vertices[i].x;
            if (vertices[i].x > hX) hX = vertices[i].x;
            if (vertices[i].y < lY) lY = vertices[i].y;
            if (vertices[i].y > hY) hY = vertices[i].y;
            if (vertices[i].z < lZ) lZ = vertices[i].z;
            if (vertices[i].z > hZ) hZ = vertices[i].z;

        }
        // Forcing y to 0 keeps the centre, and so the airflow sample point, in the local y = 0
        // plane.
        lY = hY;
        lY = 0;
        hY = 0;
        centerMove.x = (lX + hX) / 2;
        centerMove.y = (lY + hY) / 2;
        centerMove.z = (lZ + hZ) / 2;
        lX = lX - centerMove.x;
        hX = hX - centerMove.x;
        lY = lY - centerMove.y;
        hY = hY - centerMove.y;
        lZ = lZ - centerMove.z;
        hZ = hZ - centerMove.z;
        // Area is the x extent times the z extent. Example: x from -1 to 3 and z from -0.5 to 0.5
        // give centre (1, 0, 0), lX = -2 and an area of 4.
        wingSize = (hX - lX) * (hZ - lZ);
    }

    /// <summary>
    /// The sign of the angle picks the table and the sign of the result. The magnitude is clamped
    /// to 0 to 180, and the first index above it brackets the interpolation. Example: 12 degrees
    /// lies between 10 (0.80) and 16 (0.70), giving 0.767; -12 gives -0.767. At exactly 180 no
    /// index brackets it, and the result is 0.
    /// </summary>
    private float getLiftCoefV4(float angle) {
        lInd = customLiftIndex180Pos;
        lData = customLiftData180Pos;
        float g = 1;
        if (angle < 0) {
            g = -1;
            angle = -angle;
            lInd = customLiftIndex180Neg;
            lData = customLiftData180Neg;
        }
        if (angle < 0) angle = 0;
        if (angle > 180) angle = 180;
        float f = 0;
        for (int i = 0; i < lInd.Length; i++) {
            if (angle < lInd[i]) {
                float b = (lData[i] - (lData[i - 1])) / (lInd[i] - (lInd[i - 1]));
                f = lData[i - 1] + (angle - (lInd[i - 1])) * b;
                return f * g;
            }
        }
        return f * g;
    }

    /// <summary>
    /// Drag never changes sign; a negative angle only selects the Neg table. Example: 40 degrees
    /// lies between 30 (0.60) and 50 (1.3), which gives 0.95. An angle that equals a table entry
    /// returns that entry's value.
    /// </summary>
    private float getDragCoefV4(float angle) {
        lInd = customDragIndex180Pos;
        lData = customDragData180Pos;
        if (angle < 0) {
            angle = -angle;
            lInd = customDragIndex180Neg;
            lData = customDragData180Neg;
            if (angle < 0) angle = 0;
            if (angle > 180) angle = 180;
        }
        float f = 0;
        for (int i = 0; i < lInd.Length; i++) {
            if (angle < lInd[i]) {
                float b = (lData[i] - (lData[i - 1])) / (lInd[i] - (lInd[i - 1]));
                f = lData[i - 1] + (angle - (lInd[i - 1])) * b;
                return f;
            }
        }
        return f;
    }
}
