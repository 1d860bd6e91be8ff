/*
 * Computes a wind velocity vector at any world position from a wind script loaded through
 * WindCurve.loadScript. calcWind must run each step: it reloads the script when loadFlag is
 * nonzero and then advances it with ws.update. getWindVect rotates the query point by windDir
 * about the vertical axis and sums the contributions of every WindDef with a nonzero speed, each
 * shaped by its own curves, masks and rotations. It then applies that same windDir rotation to the
 * sum. showWindArray samples the field over a grid of points.
 */
using System;
using UnityEngine;

public class Wind {
	/// <summary>
	/// Converts windDir, which is given in degrees, into the radians that rotXYZ expects.
	/// </summary>
	public float oneDeg = Mathf.Deg2Rad;

	internal float timeSec;

	internal float timeToGust; // time to wind gust
	internal float gustLength; // wind gust length
	internal float gustMaxSpeed; // wind gust max speed

	internal float timeNoGust;
	internal float timeGustOn; // time to maximal strenght of wind gust
	internal float gustSpeed;

	internal float timeToGustT; // time to wind gust
	internal float gustLengthT; // wind gust length
	internal float gustMaxSpeedT; // wind gust max speed

	internal float timeNoGustT;
	internal float timeGustOnT; // time to maximal strenght of wind gust
	internal float gustSpeedT; // wind speed, depending on strength

	internal float timeToTurb; // time to wind gust
	internal float turbLength; // wind gust length
	internal float turbMaxSpeed; // wind gust max speed	
	internal float timeNoTurb;
	internal float timeTurbOn; // time to maximal strenght of wind gust
	internal float turbSpeed; // wind speed, depending on strength

	internal Context ctx;

	Vector3 windVect = new Vector3(0, 0, 0);

	/// <summary>
	/// Any nonzero value makes the next loadWind call reload the script. loadWind resets it to
	/// zero, so setting it once causes exactly one reload.
	/// </summary>
	public float loadFlag;
	public float windDir = 0f;

	public string windPath = "wind";
	public string windScriptName = "SummerDay3";

	public WindScript ws = null;

	/// <summary>
	/// A global multiplier applied to the speed of every wind definition in getWindVect.
	/// </summary>
	public float windCoef = 1f;

	Vector3 windVectAbs = new Vector3(0, 0, 0);

	internal Vector3 zeroVect = new Vector3(0, 0, 0);

	public Wind(Context ctx) {
		this.ctx = ctx;
	}

	/// <summary>
	/// loadWind runs before ws.update, so a script reloaded in this call is advanced by dt in the
	/// same step.
	/// </summary>
	public virtual void  calcWind(float dt) {
		loadWind();
		if (ws != null) {
			ws.update(dt);
		}
	}

	/// <summary>
	/// ws is cleared before the script name is checked, so a null name or a failed load leaves no
	/// script and getWindVect returns zero. The path comes from the static WindCurve.windPath.
	/// </summary>
	public virtual void  loadWind() {
		if (loadFlag == 0) {
			return ;
		}
		loadFlag = 0f;
		ws = null;
		if (windScriptName == null) {
			return ;
		}
		ws = WindCurve.loadScript(WindCurve.windPath, windScriptName);
		if (ws == null) {
			return ;
		}
	}

	public virtual Vector3 getWindVect(Vector3 pos) {

		// A float differs from itself only when it is NaN, so any NaN coordinate yields a zero
		// vector instead of passing through the matrices.
		if (pos.x != pos.x) return zeroVect;
		if (pos.y != pos.y) return zeroVect;
		if (pos.z != pos.z) return zeroVect;

		if (ws == null) {			
			return zeroVect;
		}

		if (ws.winDef == null) {			
			return zeroVect;
		}
		try {

			// Rotation of the whole field by windDir around Y. The same matrix is applied to the
			// query point here and to the summed vector at the end.
			windRot = Matrix4x4.identity;
			windRot = rotXYZ(windRot, new Vector3(0, oneDeg * windDir, 0));

			Vector3 p0 = new Vector3(pos.x, pos.y, pos.z);

			p0 = windRot.MultiplyPoint(p0);

			float distS = 0;
			float windGenV = 0;
			float windHorV = 0;
			float windVerV = 0;
			float maskX = 1;
			float maskY = 1;
			float maskZ = 1;

			Vector3 windAngles;

			Vector3 windSpd = new Vector3(0, 0, 0);
			Vector3 windSum = new Vector3(0, 0, 0);

			// Each definition adds its own vector. The matrices windRot1 and windRot2 are reset
			// for every definition because they are instance fields.
			for (int j = 0; j < ws.winDef.Length; j++) {

				// A definition with zero speed can contribute nothing, so its curves are not
				// evaluated.
				if (ws.winDef[j].winGenSpeed == 0)
					continue;

				windRot1 = Matrix4x4.identity;

				windRot2 = Matrix4x4.identity;

				windRot2 = rotXYZ(windRot2, ws.winDef[j].windRotVec);

				// p1 is the point in the definition's local frame: offset by windPos, then rotated
				// by windRotVec. Only the masks read p1; the distance, vertical and horizontal
				// curves read the world-rotated p0.
				Vector3 p1 = new Vector3(p0.x, p0.y, p0.z);

				p1.x = p1.x - ws.winDef[j].windPos.x;
				p1.y = p1.y - ws.winDef[j].windPos.y;
				p1.z = p1.z - ws.winDef[j].windPos.z;

				p1 = windRot2.MultiplyPoint(p1);

				// The distance curves are sampled at p0.z and scaled. The result shifts the x
				// coordinate at which the vertical and horizontal curves are read.
				distS = 0;
				if (ws.winDef[j].winDist != null) {
					for (int i = 0; i < ws.winDef[j].winDist.Length; i++) {
						distS += ws.winDef[j].winDist[i].getValue(p0.z);
					}
				}
				distS *= ws.winDef[j].winDistScale;

				windGenV = 0; // base wind speed
				// The generator curves are sampled at 0, so the base speed changes only through
				// each curve's own distance, which update advances.
				if (ws.winDef[j].winGen != null) {
					for (int i = 0; i < ws.winDef[j].winGen.Length; i++) {
						windGenV += ws.winDef[j].winGen[i].getValue(0f) * ws.winDef[j].winGenSpeed;
					}
				}

				windVerV = 0; // vertical wind level change, pitching
				if (ws.winDef[j].winVer != null) {
					for (int i = 0; i < ws.winDef[j].winVer.Length; i++) {
						windVerV += ws.winDef[j].winVer[i].getValue(p0.x + distS);
					}
				}
				// The sum is clipped to plus or minus winVerClip, normalized to the range -1..1
				// and scaled so that full clip equals winVerDeg degrees in radians. Example: clip
				// 2, sum 3, winVerDeg 30 gives 2, then 1, then 30/180*π ≈ 0.524 rad. A clip of
				// zero or less disables the tilt.
				if (ws.winDef[j].winVerClip > 0) {
					if (windVerV > ws.winDef[j].winVerClip) {
						windVerV = ws.winDef[j].winVerClip;
					}
					if (windVerV < -ws.winDef[j].winVerClip) {
						windVerV = -ws.winDef[j].winVerClip;
					}
					windVerV /= ws.winDef[j].winVerClip;
					windVerV = ws.winDef[j].winVerDeg / 180f * (windVerV * Mathf.PI);
				} else {
					windVerV = 0;
				}

				windHorV = 0; // horizontal wind level change, rolling
				if (ws.winDef[j].winHor != null) {
					for (int i = 0; i < ws.winDef[j].winHor.Length; i++) {
						windHorV += ws.winDef[j].winHor[i].getValue(p0.x + distS);
					}
				}
				if (ws.winDef[j].winHorClip > 0) {
					if (windHorV > ws.winDef[j].winHorClip) {
						windHorV = ws.winDef[j].winHorClip;
					}
					if (windHorV < -ws.winDef[j].winHorClip) {
						windHorV = -ws.winDef[j].winHorClip;
					}
					windHorV /= ws.winDef[j].winHorClip;
					windHorV = ws.winDef[j].winHorDeg / 180f * (windHorV * Mathf.PI);
				} else {
					windHorV = 0;
				}

				// The horizontal angle becomes a rotation about Y and the vertical angle a
				// rotation about Z. Both turn the base wind, which blows along local +X.
				windAngles = new Vector3(0, windHorV, windVerV);

				maskX = 1;
				maskY = 1;
				maskZ = 1;
				// Each mask defaults to 1 when its curve is absent. A thrown exception keeps the
				// mask values already computed and is written to the console.
				try {
					if (ws.winDef[j].winMask != null) {
						if (ws.winDef[j].winMask.Length > 0)
							maskX = ws.winDef[j].winMask[0].getValue(p1.x);
						if (ws.winDef[j].winMask.Length > 1)
							maskY = ws.winDef[j].winMask[1].getValue(p1.y);
						if (ws.winDef[j].winMask.Length > 2)
							maskZ = ws.winDef[j].winMask[2].getValue(p1.z);
					}
				} catch (Exception ex) {
					Console.WriteLine(ex.ToString());
					Console.Write(ex.StackTrace);
				}

				windSpd.x = windGenV * maskX * maskY * maskZ * windCoef;
				windSpd.y = 0f;
				windSpd.z = 0f;

				windRot1 = rotXYZ(windRot1, windAngles);


				// The wind vector is tilted by the curve angles first and then by the definition's
				// own rotation. MultiplyVector ignores translation, so windPos affects only where
				// the masks are sampled.
				windSpd = windRot1.MultiplyVector(windSpd);

				windSpd = windRot2.MultiplyVector(windSpd);

				windSum += windSpd;

			}

			windSum = windRot.MultiplyVector(windSum);

			return windSum;
		} catch (Exception ex) {
			return zeroVect;
		}
	}

	/// <summary>
	/// Rebuilds a rotation from a matrix by using its third column as forward and its second column
	/// as up.
	/// </summary>
	public static Quaternion QuaternionFromMatrix(Matrix4x4 m) {
		return Quaternion.LookRotation(m.GetColumn(2), m.GetColumn(1));
	}


	/// <summary>
	/// The incoming matrix is ignored and replaced. The angles arrive in radians and are converted
	/// to degrees for Quaternion.Euler, then combined as X·Y·Z into a rotation-only TRS matrix.
	/// </summary>
	public Matrix4x4 rotXYZ(Matrix4x4 m, Vector3 vrot) {
		m = Matrix4x4.identity;

		Vector3 pos;
		pos = new Vector3();
		Quaternion rot;
		rot = new Quaternion();

		Vector3 scale;
		scale = new Vector3(1f, 1f, 1f);
		rot = Quaternion.Euler(vrot.x / Mathf.Deg2Rad, 0f, 0f);
		rot = rot * Quaternion.Euler(0f, vrot.y / Mathf.Deg2Rad, 0);
		rot = rot * Quaternion.Euler(0f, 0f, vrot.z / Mathf.Deg2Rad);

		m = Matrix4x4.TRS(pos, rot, scale);

		return m;
	}

	/// <summary>
	/// Scratch matrices that getWindVect overwrites on every call rather than keeping as locals.
	/// </summary>
	internal Matrix4x4 windRot = Matrix4x4.identity;

	internal Matrix4x4 windRot1 = Matrix4x4.identity;
	internal Matrix4x4 windRot2 = Matrix4x4.identity;

	public virtual void  showWindArray(float x, float y, float z, float xStep, float zStep, int xInd, int zInd) {

		Vector3 pos;
		pos = new Vector3();

		// Shifts the start back by half the grid extent. Example: x 0, xStep 2, xInd 4 starts at
		// -4 and samples -4, -2, 0 and 2.
		x = x - xStep * 0.5f * xInd;
		z = z - zStep * 0.5f * zInd;

		for (int i = 0; i < xInd; i++) {
			for (int j = 0; j < zInd; j++) {
				pos.x = x + i * xStep;
				pos.y = y;
				pos.z = z + j * zStep;
				showWind(pos);
			}
		}
	}

	public virtual void showWind(Vector3 p1) {
		try
		{
			Vector3 w = getWindVect(p1);
			Vector3 p2 = new Vector3(p1.x - w.x, p1.y - w.y, p1.z - w.z);

		} catch (Exception ex) {
		}
	}


}
