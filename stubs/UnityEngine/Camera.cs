// Stand-in for the Unity engine (UnityEngine): Camera, its screen/viewport/world conversions and Camera.main.
namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/** @brief The first enabled camera whose GameObject is tagged "MainCamera", or null. */
		public static Camera main {
			get {
				foreach (Object o in FindObjectsOfType(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// half width and height of the (orthographic) view
		Vector2 HalfSize() {
			return new Vector2(orthographicSize * aspect, orthographicSize);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector2 half = HalfSize();
			return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			Vector2 half = HalfSize();
			return new Vector3(l.x / half.x * 0.5f + 0.5f, l.y / half.y * 0.5f + 0.5f, l.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) {
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v) {
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }

		/** @brief A ray from the near plane through the screen point, along the view. */
		public Ray ScreenPointToRay(Vector3 s) {
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 p = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(p, transform.rotation * Vector3.forward);
		}
	}
}
