// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider, SphereCollider and Collision (ray tests only)
using System;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		/** @brief The Rigidbody on this object or the nearest parent. */
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// a ray (unit direction) entering from outside; the hit's distance is along the ray
		internal virtual bool Intersect(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			// A collider type that does not override this is never hit by a ray in this stub,
			// whereas in Unity every enabled collider shape takes part in raycasts.
			hit = new RaycastHit();
			return false;
		}

		internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Intersect(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit();
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 s = transform.lossyScale;
			Vector3 inverseScale = new Vector3(1f / s.x, 1f / s.y, 1f / s.z);
			Vector3 o = Mul(inv * (origin - transform.position), inverseScale) - center;
			Vector3 d = Mul(inv * direction, inverseScale);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float half = Math.Abs(size[i]) * 0.5f;
				if (Math.Abs(d[i]) < 1e-12f) {
					if (Math.Abs(o[i]) > half) return false;
					continue;
				}
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0f) return false;
			hit.distance = tmin;
			hit.point = origin + direction * tmin;
			hit.collider = this;
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Intersect(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + transform.rotation * Mul(center, s);
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, direction), q = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - q;
			if (q <= 0f || b > 0f || disc < 0f) return false;
			hit.distance = -b - (float)Math.Sqrt(disc);
			hit.point = origin + direction * hit.distance;
			hit.collider = this;
			return true;
		}
	}

	/** @brief Collision details; nothing here raises collisions. */
	public class Collision {
	}
}
