// Stands in for the Unity engine: rigid bodies, colliders and wheels. The stand-in world has one floor,
// the plane y = 0, for Raycast, and finds no collisions: the start or a test sends OnCollisionStay or
// OnCollisionEnter with a Collision that it builds.
namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public Vector3 centerOfMass;
		public Vector3 inertiaTensor = new Vector3(1, 1, 1);
		public Quaternion inertiaTensorRotation = Quaternion.identity;

		// forces and torques change the velocities at once, by Time.deltaTime
		public void AddForceAtPosition(Vector3 force, Vector3 position) {
			velocity += force / mass * Time.deltaTime;
			Vector3 torque = Vector3.Cross(position - transform.TransformPoint(centerOfMass), force);
			AddRelativeTorque(transform.InverseTransformDirection(torque));
		}

		public void AddRelativeForce(Vector3 force) {
			velocity += transform.TransformDirection(force) / mass * Time.deltaTime;
		}

		public void AddRelativeTorque(Vector3 torque) {
			Vector3 a = new Vector3(torque.x / inertiaTensor.x, torque.y / inertiaTensor.y, torque.z / inertiaTensor.z);
			angularVelocity += transform.TransformDirection(a) * Time.deltaTime;
		}
	}

	public static class Physics {
		// every Rigidbody: gravity, then its object moves and turns by its velocities
		public static void Simulate(float step) {
			foreach (GameObject go in GameObject.all.ToArray()) {
				Rigidbody b = go.rigidbody;
				if (b == null) continue;
				b.velocity += new Vector3(0, -9.81f, 0) * step;
				go.transform.position += b.velocity * step;
				float w = b.angularVelocity.magnitude;
				if (w > 0) go.transform.rotation = Quaternion.AngleAxis(w * step * 180 / Mathf.PI, b.angularVelocity) * go.transform.rotation;
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			direction.Normalize();
			if (origin.y < 0 || direction.y >= 0) return false;
			float distance = origin.y / -direction.y;
			if (distance > maxDistance) return false;
			hitInfo.point = origin + direction * distance;
			return true;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) {
		}
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public struct ContactPoint {
		public Collider thisCollider;
		public Collider otherCollider;

		public ContactPoint(Collider thisCollider, Collider otherCollider) {
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;

		public Collision(GameObject gameObject, params ContactPoint[] contacts) {
			this.gameObject = gameObject;
			this.contacts = contacts;
		}
	}

	// no wheel physics: rpm is what the start or a test sets
	public class WheelCollider : Collider {
		public float steerAngle;
		public float radius;
		public float suspensionDistance;
		public float motorTorque;
		public float brakeTorque;
		public float rpm;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		public JointSpring suspensionSpring;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct JointSpring {
		public float spring, damper, targetPosition;
	}

	public struct WheelHit {
	}
}
