// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return this == (other as Object); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/** @brief Destroys at the end of the frame, or t seconds from now. */
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Frames.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) {
			if (!IsNull(obj)) obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static Object Instantiate(Object original) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return original.CloneObject(null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return original.CloneObject(t => { t.position = position; t.rotation = rotation; });
		}

		/** @brief A copy of this object; GameObject and Component clone their hierarchy. */
		internal virtual Object CloneObject(Action<Transform> place) {
			// MemberwiseClone copies every field as it stands, so an array or list field stays
			// shared with the original, unlike Unity, whose Instantiate copies the serialized data
			// and gives the copy its own arrays.
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			o.name = name + "(Clone)";
			return o;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		/** @brief Objects of the type on active GameObjects of the scene. */
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Frames.objects.ToArray()) {
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && c) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
