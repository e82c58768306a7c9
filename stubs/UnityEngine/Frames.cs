// Stand-in for the Unity engine (UnityEngine): the player loop and the scene that it runs.
// Entry points for the start and the tests:
//   Frames.Step(float deltaTime): one frame: Time advances, the input set since the last step is
//     latched (GetKeyDown/Up, GetMouseButtonDown/Up, inputString), then Start for components not yet
//     started, FixedUpdate (as many fixed steps as the time allows), Update, coroutines, LateUpdate,
//     GUI.BeginFrame() and OnGUI, and last the Destroy calls that are due.
//   Frames.Reset(): every object destroyed at once without callbacks; Time, Input, Screen and the
//     Application flags back to their defaults, so a test starts clean.
//   Input.SetMousePosition(Vector3), Input.SetMouseButton(int, bool), Input.SetKey(KeyCode, bool),
//     Input.AddInputString(string), Input.SetAxis(string, float), Input.touches: fed before a Step.
// Awake runs at AddComponent, or when an inactive GameObject becomes active (SetActive/active).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Frames {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static float fixedTimeLeft;

		public static void Step(float deltaTime) {
			Time.Advance(deltaTime);
			Input.Latch();
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started || !Live(mb)) continue;
				mb.started = true;
				if (Invoke(mb, "Start", null, false) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			fixedTimeLeft += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedTimeLeft >= Time.fixedDeltaTime) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try { CallAll("FixedUpdate"); } finally { Time.inFixedStep = false; }
			}
			CallAll("Update");
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.destroyed || !mb.go.activeInHierarchy) continue;
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && c.lastFrame < Time.frameCount && c.Ready()) c.MoveNext();
			}
			CallAll("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once a frame here, with the one event GUI.BeginFrame sets. Unity calls it
			// at least twice a frame, for layout and repaint, and again for each input event.
			CallAll("OnGUI");
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray()) {
				if (d.Value > Time.time) continue;
				pendingDestroy.Remove(d);
				if (d.Key) d.Key.DestroyNow();
			}
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			foreach (MonoBehaviour mb in behaviours) mb.coroutines.Clear();
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			fixedTimeLeft = 0f;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			GUI.focusedControl = -1;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy; }

		static void CallAll(string method) {
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Invoke(mb, method, null, false);
		}

		internal static void Activate(Component c) {
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Invoke(c, "Awake", null, false);
		}

		/** @brief After a change of activeSelf or parent: Awake what became active, stop coroutines of what did not. */
		internal static void RefreshActive(Transform t) {
			GameObject go = t.gameObject;
			bool now = go.activeInHierarchy;
			if (now != go.wasActive) {
				go.wasActive = now;
				foreach (Component c in go.components.ToArray()) {
					// Only Awake and the stopping of coroutines happen here. Unlike Unity, no
					// OnEnable or OnDisable is called when a GameObject turns active or inactive.
					if (now) Activate(c);
					else if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in t.children.ToArray()) RefreshActive(child);
		}

		internal static void DestroyTree(GameObject root) {
			List<GameObject> tree = new List<GameObject>();
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) tree.Add(t.gameObject);
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) DestroyComponent(c);
			foreach (GameObject go in tree) {
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
		}

		internal static void DestroyComponent(Component c) {
			if (c is MonoBehaviour mb) {
				mb.StopAllCoroutines();
				if (mb.awoken) Invoke(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		// ---- calls by name, whatever the access -----------------------------------------
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name) {
			if (!methodCache.TryGetValue(type, out Dictionary<string, MethodInfo[]> byName))
				methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			if (!byName.TryGetValue(name, out MethodInfo[] found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters
							&& !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		/** @brief Calls the method of that name on c (with value when it takes one); exceptions are logged as the engine does. */
		internal static object Invoke(Component c, string name, object value, bool hasValue) {
			return Invoke(c, name, value, hasValue, out bool found);
		}
		static object Invoke(Component c, string name, object value, bool hasValue, out bool found) {
			MethodInfo[] ms = Methods(c.GetType(), name);
			MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? (ms.Length > 0 ? ms[0] : null);
			found = m != null;
			if (m == null) return null;
			try {
				return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return null;
		}

		/** @brief SendMessage: every MonoBehaviour of the GameObject with a method of that name. */
		internal static bool Deliver(GameObject go, string name, object value) {
			bool any = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				Invoke(c, name, value, value != null, out bool found);
				any |= found;
			}
			return any;
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		/** @brief The component type of that name among the loaded assemblies (AddComponent("Name")). */
		internal static Type FindType(string name) {
			if (typeCache.TryGetValue(name, out Type found)) return found;
			found = typeof(Object).Assembly.GetType("UnityEngine." + name);
			if (found == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
					found = Array.Find(types, t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
					if (found != null) break;
				}
			if (found != null) typeCache[name] = found;
			return found;
		}

		// ---- what Unity's serializer does -------------------------------------------------
		static bool Serialized(FieldInfo f) {
			return !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}
		static bool SerializableClass(Type t) {
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
		static IEnumerable<FieldInfo> Fields(Type type, Type stop) {
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/** @brief Public or [SerializeField] fields left null: empty List/array, "", a new [Serializable] instance. */
		internal static void ApplySerializerDefaults(Component c) {
			if (c is MonoBehaviour) FillDefaults(c, typeof(MonoBehaviour), 0);
		}
		static void FillDefaults(object o, Type stop, int depth) {
			foreach (FieldInfo f in Fields(o.GetType(), stop)) {
				if (!Serialized(f)) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(o);
				if (v == null) {
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (SerializableClass(ft)) v = Activator.CreateInstance(ft, true);
					if (v != null) f.SetValue(o, v);
				}
				if (v != null && depth < 7 && SerializableClass(v.GetType())) FillDefaults(v, null, depth + 1);
			}
		}

		// ---- Instantiate ------------------------------------------------------------------
		/** @brief Clones a hierarchy: serialized fields copied, references into it remapped, Awake on the clones. */
		internal static GameObject CloneTree(GameObject original, Action<Transform> place) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneNode(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>>(map))
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			if (place != null) place(root.transform);
			RefreshActive(root.transform);
			return root;
		}
		static GameObject CloneNode(GameObject s, Transform parent, Dictionary<Object, Object> map) {
			GameObject d = new GameObject(s.name, false);
			d.wasActive = false;
			d.tag = s.tag;
			d.layer = s.layer;
			d.activeSelfField = s.activeSelf;
			Transform st = s.transform, dt = d.transform;
			map[s] = d;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null) dt.Attach(parent);
			foreach (Component c in s.components) {
				if (c is Transform || !c) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.components.Add(n);
				if (n is MonoBehaviour mb) behaviours.Add(mb);
				map[c] = n;
			}
			foreach (Transform child in st.children.ToArray()) CloneNode(child.gameObject, dt, map);
			return d;
		}
		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			bool engine = from.GetType().Namespace == "UnityEngine";
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			foreach (FieldInfo f in Fields(from.GetType(), typeof(MonoBehaviour))) {
				if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Object)) continue;
				if (f.IsInitOnly || f.IsLiteral || (!engine && !Serialized(f))) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map, engine, 0));
			}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth) {
			if (v == null) return null;
			if (v is Object o) {
				if (map.TryGetValue(o, out Object m)) return m;
				if (engine && (o is Material || o is Mesh) && o) return map[o] = o.CloneObject(null);
				return o;
			}
			if (v is Array a && a.Rank == 1) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, engine, depth), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(CopyValue(e, map, engine, depth));
				return copy;
			}
			if (!engine && depth < 7 && SerializableClass(t)) {
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t, null))
					if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, engine, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
