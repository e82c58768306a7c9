// Stand-in for the Unity engine (UnityEngine): coroutines (YieldInstruction, Coroutine, AsyncOperation)
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction {
	}

	/** @brief A running StartCoroutine; resumed by Frames.Step once a frame when what it waits for is done. */
	public sealed class Coroutine : YieldInstruction {
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal int lastFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		/** @brief null or anything else waits one frame; a Coroutine waits for its end; an object with a bool isDone (AsyncOperation, WWW) until it is true. */
		internal bool Ready() {
			object w = routine.Current;
			if (w is Coroutine c) return c.done;
			if (w == null) return true;
			PropertyInfo p = w.GetType().GetProperty("isDone");
			if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(w);
			FieldInfo f = w.GetType().GetField("isDone");
			return f == null || f.FieldType != typeof(bool) || (bool)f.GetValue(w);
		}

		internal void MoveNext() {
			lastFrame = Time.frameCount;
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) Stop();
		}

		internal void Stop() {
			done = true;
			owner.coroutines.Remove(this);
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}
}
