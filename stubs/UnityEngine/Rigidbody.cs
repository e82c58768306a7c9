// Stand-in for the Unity engine (UnityEngine): Rigidbody and ForceMode (forces change velocities; nothing moves by itself)
namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (!isKinematic) velocity += Change(force, mode);
		}

		/** @brief The body's inertia is taken as its mass. */
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
			if (!isKinematic) angularVelocity += Change(torque, mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) {
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		Vector3 Change(Vector3 f, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
	}
}
