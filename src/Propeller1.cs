/*
 * Applies propeller thrust to the shared rigidbody on each physics step, along this object's
 * liftVect. Thrust follows a piecewise linear curve of the body's speed along local y, and that
 * curve is built from linValue. The throttle factor is halved to equal ctx.mctx.rpm before use, so
 * rpm scales both the curve's speed breakpoints and the final thrust. When propDampCoef is
 * positive, the method also adds damping forces in the body's own frame that resist rotation, each
 * proportional to local angular velocity and rpm. Engine sound pitch and mute follow rpm.
 */
using System;
using UnityEngine;

public class Propeller1 : MonoBehaviour {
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
    public float thrust = 0;
    public string name = "prop";
    public float pitchCoefMax = 1.2f;
    public float pitchCoefMin = 0.9f;
    public float propWashCoef = 1;
    private Vector3 localLiftVect;
    public Vector3 worldLiftVect;
    private Vector3 localLiftPos;
    private Vector3 worldLiftPos;
    private Vector3 localLiftVect1;
    public Vector3 worldLiftVect1;
    private Vector3 localLiftPos1;
    private Vector3 worldLiftPos1;
    private Vector3 vRot;
    public float propDampCoef = 0;
    private float f;
    public float zRotDampCoef;
    public float yRotDampCoef;
    public float xRotDampCoef;

    // Use this for initialization
    void Start() {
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

    void FixedUpdate() {
        if (ctx == null) return;
        if (ctx.ctl == null) return;
        if (ctx.mctx == null) return;
        i++;
        f = ctx.ctl.getAxis(channel);
        if (reverse) f = -f;
        f = 1 + f;
        if (ctx.crashFlag > 0) f = 0;
        ctx.mctx.rpm = f / 2.0f;
        // From here on f equals rpm. With an axis value of 0 and the default fields, this gives
        // optSpeed1 = 5 and maxSpeed1 = 12.5.
        f = f / 2.0f;
        speedVect = ctx.mctx.body.velocity;
        localSpeedVect = this.transform.InverseTransformDirection(speedVect);
        speedMS = speedVect.magnitude;
        speedY = Math.Abs(localSpeedVect.y);
        optSpeed1 = optSpeed * f;
        maxSpeed1 = maxSpeed * f;
        // Example with f = 0.5 and speedY 3: linValue(0, 5, 6, 9.8, 3) = 8.28, which is scaled by
        // f to 4.14. At f = 0 both breakpoints are 0, so speedY clamps to 0 and the zero-width
        // segment returns 0.
        if (speedY > 2 * maxSpeed1) speedY = 2 * maxSpeed1;
        if (speedY <= maxSpeed1) {
            if (speedY <= optSpeed1) {
                thrust = linValue(0, optSpeed1, thrustZero, thrustOpt, speedY);
            } else {
                thrust = linValue(optSpeed1, maxSpeed1, thrustOpt, 0, speedY);
            }
        } else {
            // Braking branch: the speed beyond maxSpeed1 is fed through the same curve, and the
            // result is negated and halved.
            speedY = speedY - maxSpeed1;
            if (speedY <= optSpeed1) {
                thrust = linValue(0, optSpeed1, thrustZero, thrustOpt, speedY);
            } else {
                thrust = linValue(optSpeed1, maxSpeed1, thrustOpt, 0, speedY);
            }
            thrust = -thrust * 0.5f;
        }
        // The result is scaled by rpm a second time, after the breakpoints were already scaled by
        // it.
        thrust = thrust * f;
        localLiftVect = liftVect;
        localLiftVect = localLiftVect * thrust;
        worldLiftPos = this.transform.TransformPoint(localLiftPos);
        worldLiftVect = this.transform.TransformDirection(localLiftVect);
        ctx.mctx.body.AddForceAtPosition(worldLiftVect, worldLiftPos);
        if (ctx.modelObject.audio != null) {
            // Example: rpm 0.5 gives pitch 0.9 + 0.5 * 1.2 = 1.5. At rpm 0.05 or below the sound
            // is muted.
            ctx.modelObject.audio.pitch = pitchCoefMin + ctx.mctx.rpm * pitchCoefMax;
            if (ctx.mctx.rpm > 0.05f) ctx.modelObject.audio.mute = false;
            else ctx.modelObject.audio.mute = true;
        }
        if (propDampCoef > 0) {

            vRot = ctx.mctx.body.angularVelocity;
            // Angular velocity is put into the body's local axes so that each component lines up
            // with the local lever arms used below.
            vRot = ctx.mctx.body.transform.InverseTransformDirection(vRot);
            if (zRotDampCoef > 0) {
                localLiftPos1.Set(1, 0, 0);
                // Force along local y, applied one unit out on local x. Relative to the body
                // origin, its torque about local z is -vRot.z times the coefficients and rpm,
                // which opposes the z spin when the product is positive.
                localLiftVect1.Set(0, -vRot.z * zRotDampCoef * propDampCoef * ctx.mctx.rpm, 0);
                worldLiftPos1 = ctx.mctx.body.transform.TransformPoint(localLiftPos1);
                worldLiftVect1 = ctx.mctx.body.transform.TransformDirection(localLiftVect1);
                ctx.mctx.body.AddForceAtPosition(worldLiftVect1, worldLiftPos1);
            }
            if (yRotDampCoef > 0) {
                localLiftPos1.Set(1, 0, 0);
                // Force along local z, applied one unit out on local x. Relative to the body
                // origin, its torque about local y is -vRot.y times the coefficients and rpm.
                localLiftVect1.Set(0, 0, vRot.y * yRotDampCoef * propDampCoef * ctx.mctx.rpm);
                worldLiftPos1 = ctx.mctx.body.transform.TransformPoint(localLiftPos1);
                worldLiftVect1 = ctx.mctx.body.transform.TransformDirection(localLiftVect1);
                ctx.mctx.body.AddForceAtPosition(worldLiftVect1, worldLiftPos1);
            }
            if (xRotDampCoef != 0) {
                localLiftPos1.Set(0, 0, 1);
                // Two opposite forces at +1 and -1 on local z, each with half the gain. Their
                // linear parts cancel, and their torques add to -vRot.x times the full
                // coefficients and rpm. This block runs for any non-zero xRotDampCoef.
                localLiftVect1.Set(0, vRot.x * xRotDampCoef * propDampCoef * 0.5f * ctx.mctx.rpm, 0);
                worldLiftPos1 = ctx.mctx.body.transform.TransformPoint(localLiftPos1);
                worldLiftVect1 = ctx.mctx.body.transform.TransformDirection(localLiftVect1);
                ctx.mctx.body.AddForceAtPosition(worldLiftVect1, worldLiftPos1);
                localLiftPos1.Set(0, 0, -1);
                localLiftVect1.Set(0, -vRot.x * xRotDampCoef * propDampCoef * 0.5f * ctx.mctx.rpm, 0);
                worldLiftPos1 = ctx.mctx.body.transform.TransformPoint(localLiftPos1);
                worldLiftVect1 = ctx.mctx.body.transform.TransformDirection(localLiftVect1);
                ctx.mctx.body.AddForceAtPosition(worldLiftVect1, worldLiftPos1);
            }
        }

    }

    /// <summary>
    /// Interpolates linearly with x clamped to [x1, x2]. A zero-width segment returns 0.
    /// </summary>
    float linValue(float x1, float x2, float fx1, float fx2, float x) {
        if (x > x2) x = x2;
        if (x < x1) x = x1;
        if (x1 > x2) x1 = x2;
        if (x2 == x1) return 0;
        return fx1 + (fx2 - fx1) * (x - x1) / (x2 - x1);
    }
}
