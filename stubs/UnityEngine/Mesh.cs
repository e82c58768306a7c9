// Stand-in for the Unity engine (UnityEngine): Mesh, MeshFilter, Renderer and MeshRenderer (geometry kept; nothing is drawn)
using System;

namespace UnityEngine {
	public sealed class Mesh : Object {
		Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0], _uv1 = new Vector2[0], _uv2 = new Vector2[0];
		int[] _triangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Vector2[] uv1 { get { return (Vector2[])_uv1.Clone(); } set { _uv1 = (Vector2[])value.Clone(); } }
		public Vector2[] uv2 { get { return (Vector2[])_uv2.Clone(); } set { _uv2 = (Vector2[])value.Clone(); } }
		/** @brief Setting the triangles recalculates the bounds, as in the engine. */
		public int[] triangles {
			get { return (int[])_triangles.Clone(); }
			set {
				foreach (int i in value)
					if (i < 0 || i >= _vertices.Length) throw new ArgumentException("Mesh.triangles is out of bounds.");
				_triangles = (int[])value.Clone();
				RecalculateBounds();
			}
		}
		public Bounds bounds { get; set; }

		public void Clear() {
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = _uv1 = _uv2 = new Vector2[0];
			_triangles = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds() {
			if (_vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices) {
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/** @brief Each vertex normal is the normalized sum of its triangles' face normals. */
		public void RecalculateNormals() {
			Vector3[] n = new Vector3[_vertices.Length];
			for (int t = 0; t + 2 < _triangles.Length; t += 3) {
				int a = _triangles[t], b = _triangles[t + 1], c = _triangles[t + 2];
				Vector3 face = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			_normals = n;
		}
	}

	public sealed class MeshFilter : Component {
		Mesh _mesh;
		/** @brief A new empty mesh when none is set yet. */
		public Mesh mesh {
			get {
				if (!_mesh) _mesh = new Mesh { name = name + " Instance" };
				return _mesh;
			}
			set { _mesh = value; }
		}
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }
	}

	public class Renderer : Component {
		Material[] shared = new Material[0];
		bool[] owned = new bool[0];

		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public Material[] sharedMaterials {
			get { return (Material[])shared.Clone(); }
			set {
				shared = (Material[])value.Clone();
				owned = new bool[shared.Length];
			}
		}
		/** @brief This renderer's own copy of the material: the shared or assigned one is cloned on first use. */
		public Material material {
			get { return Own(0); }
			set { SetSlot(0, value, false); }
		}
		public Material[] materials {
			get {
				for (int i = 0; i < shared.Length; i++) Own(i);
				return (Material[])shared.Clone();
			}
			set {
				sharedMaterials = value;
				for (int i = 0; i < owned.Length; i++) owned[i] = true;
			}
		}

		Material Own(int i) {
			// A renderer with no material draws with the engine's default one, which reads back here.
			if (i == 0 && (shared.Length == 0 || !shared[0])) SetSlot(0, new Material((Shader)null) { name = "Default-Material" }, true);
			if (i >= shared.Length) return null;
			if (!owned[i] && shared[i]) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
			owned[i] = true;
			return shared[i];
		}
		void SetSlot(int i, Material m, bool own) {
			if (shared.Length <= i) {
				Array.Resize(ref shared, i + 1);
				Array.Resize(ref owned, i + 1);
			}
			shared[i] = m;
			owned[i] = own;
		}

		/** @brief The world box around the GameObject's mesh. */
		public Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || !f.sharedMesh) return new Bounds(transform.position, Vector3.zero);
				Bounds local = f.sharedMesh.bounds;
				Bounds b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int c = 0; c < 8; c++) {
					Vector3 p = new Vector3((c & 1) == 0 ? local.min.x : local.max.x, (c & 2) == 0 ? local.min.y : local.max.y, (c & 4) == 0 ? local.min.z : local.max.z);
					b.Encapsulate(transform.TransformPoint(p));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer {
	}
}
