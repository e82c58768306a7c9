// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }

		internal override void DestroyNow() {
			if (destroyed) return;
			if (this is Transform) { go.DestroyNow(); return; }
			Frames.DestroyComponent(this);
		}
		internal override Object CloneObject(Action<Transform> place) {
			GameObject clone = (GameObject)go.CloneObject(place);
			return clone.components[go.components.IndexOf(this)];
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain flag: changing it calls no OnEnable or OnDisable, unlike Unity on an active
		/// object.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Unity refuses with an error when the GameObject is inactive; this stub starts the
		/// routine anyway.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.MoveNext();
			return c;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}
	}
}
