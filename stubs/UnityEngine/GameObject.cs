// Stand-in for the Unity engine (UnityEngine): GameObject, a scene node holding components
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool activeSelfField = true;
		internal bool wasActive;
		Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset) {
			this.name = name;
			isAsset = asset;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			if (!asset) Frames.objects.Add(this);
			wasActive = !asset;
		}

		public Transform transform { get { return _transform; } }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy {
			get { return !isAsset && !destroyed && activeSelfField && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			activeSelfField = value;
			Frames.RefreshActive(_transform);
		}
		public void SetActiveRecursively(bool state) {
			foreach (Transform t in GetComponentsInChildren<Transform>(true)) t.gameObject.activeSelfField = state;
			Frames.RefreshActive(_transform);
		}

		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			c.name = name;
			components.Add(c);
			Frames.ApplySerializerDefaults(c);
			if (c is MonoBehaviour mb) Frames.behaviours.Add(mb);
			if (activeInHierarchy) Frames.Activate(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) {
			Type t = Frames.FindType(className);
			if (t == null) {
				Debug.LogError("AddComponent asking for \"" + className + "\" but no type of that name was found");
				return null;
			}
			return AddComponent(t);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && c) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type type) {
			return components.FindAll(c => type.IsInstanceOfType(c) && c).ToArray();
		}
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type) {
			if (!activeInHierarchy && !isAsset) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in _transform.children.ToArray()) {
				if (!child.gameObject.activeSelf) continue;
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		void CollectInChildren(Type type, bool includeInactive, List<Component> found) {
			if (!includeInactive && !activeSelfField) return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in _transform.children.ToArray()) child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = Frames.Deliver(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			for (Transform t = _transform; t != null; t = t.parent) received |= Frames.Deliver(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/** @brief The active GameObject of that name, or the one at that path ("a/b/c", "/a" a root). */
		public static GameObject Find(string name) {
			if (name.Contains('/')) {
				string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
				bool rooted = name.StartsWith("/");
				foreach (GameObject go in Frames.objects) {
					if (go.destroyed || go.name != parts[0] || (rooted && go._transform.parent != null)) continue;
					Transform t = go._transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Frames.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		internal override void DestroyNow() {
			if (destroyed) return;
			if (_transform.parent != null) _transform.parent.children.Remove(_transform);
			Frames.DestroyTree(this);
		}

		internal override Object CloneObject(Action<Transform> place) { return Frames.CloneTree(this, place); }
	}
}
