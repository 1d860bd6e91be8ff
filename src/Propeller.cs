/*
 * Applies propeller thrust to the shared rigidbody on each physics step. The throttle comes from a
 * control channel in the shared context. Thrust depends on the body's speed along this object's
 * local y axis and follows a piecewise linear curve built from linValue. The throttle is also
 * published as ctx.mctx.rpm, which drives the model's engine sound.
 */
using System;
using UnityEngine;

public class Propeller : MonoBehaviour {
    private Context ctx;
    public bool reverse = false;
    public int channel = 3;
    public Vector3 liftVect = new Vector3(0, 1, 0);
    public float optSpeed = 10;
    public float maxSpeed = 25;
    private float optSpeed1 = 10;
    private float maxSpeed1 = 20;
    public float thrustZero = 6;
    public float thrustOpt = 9.8f;
    public float angle;
    public string name = "prop";
    public float pitchCoefMax = 1.2f;
    public float pitchCoefMin = 0.9f;
    private float thrust = 0;
    private float f;
    private Vector3 localLiftVect;
    private Vector3 worldLiftVect;
    private Vector3 localLiftPos;
    private Vector3 worldLiftPos;

    // Use this for initialization
    void Start () {
        ctx = Context.getContext();
        localLiftPos = new Vector3();
        localLiftVect = liftVect;
        localLiftVect.Normalize();
    }

    private int i = 0;
    private Vector3 speedVect;
    private Vector3 localSpeedVect;
    private float speedMS;
    private float speedY;

	void FixedUpdate () {
        if (ctx == null) return;
        if (ctx.ctl == null) return;
        i++;
        f = ctx.ctl.getAxis(channel);
        if (reverse) f = -f;
        // Shifts the axis so that an input of 0 gives f = 1 and rpm 0.5. A crash forces f to 0, so
        // rpm, thrust and sound all drop together.
        f = 1 + f;
        if (ctx.crashFlag > 0) f = 0;
        ctx.mctx.rpm = f / 2.0f;
        speedVect = ctx.mctx.body.velocity;
        localSpeedVect = this.transform.InverseTransformDirection(speedVect);
        speedMS = speedVect.magnitude;
        speedY = Math.Abs(localSpeedVect.y);
        optSpeed1 = optSpeed * f;
        maxSpeed1 = maxSpeed * f;
        // Speeds above maxSpeed1 take a braking branch, and the clamp at twice maxSpeed1 bounds
        // it. Example with f = 1: speedY 30 becomes 5, the curve gives 7.9, and the branch yields
        // -3.95.
        if (speedY > 2 * maxSpeed1) speedY = 2 * maxSpeed1;
        if (speedY <= maxSpeed1) {
            if (speedY <= optSpeed) {
                // Rising segment, for example linValue(0, 10, 6, 9.8, 5) = 7.9.
                thrust = linValue(0, optSpeed, thrustZero, thrustOpt, speedY);
            } else {
                thrust = linValue(optSpeed, maxSpeed, thrustOpt, 0, speedY);
            }
        } else {
            speedY = speedY - maxSpeed1;
            if (speedY <= optSpeed) {
                thrust = linValue(0, optSpeed, thrustZero, thrustOpt, speedY);
            } else {
                thrust = linValue(optSpeed, maxSpeed, thrustOpt, 0, speedY);
            }
            thrust = -thrust * 0.5f;
        }
        thrust = thrust * f;
        localLiftVect = liftVect;
        // The raw liftVect is scaled here, not the normalized copy made in Start, so the length of
        // liftVect also scales the force.
        localLiftVect = localLiftVect * thrust;
        worldLiftPos = this.transform.TransformPoint(localLiftPos);
        worldLiftVect = this.transform.TransformDirection(localLiftVect);
        ctx.mctx.body.AddForceAtPosition(worldLiftVect, worldLiftPos);
        if (ctx.modelObject.audio != null) {
            ctx.modelObject.audio.pitch = pitchCoefMin + ctx.mctx.rpm * pitchCoefMax;
            if (ctx.mctx.rpm > 0.05f) ctx.modelObject.audio.mute = false;
            else ctx.modelObject.audio.mute = true;
        }
    }

    /// <summary>
    /// Interpolates linearly between (x1, fx1) and (x2, fx2), with x first clamped to the segment.
    /// A zero-width segment returns 0 instead of dividing by zero.
    /// </summary>
    float linValue(float x1, float x2, float fx1, float fx2, float x) {
        if (x > x2) x = x2;
        if (x < x1) x = x1;
        if (x1 > x2) x1 = x2;
        if (x2 == x1) return 0;
        return fx1 + (fx2 - fx1) * (x - x1) / (x2 - x1);
    }
}
