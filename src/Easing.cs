/*
 * One ease of a float, a Vector3, a position or a rotation from a start to an end value over a
 * time, shaped by an EasingType. Made by the static makers, set up by the chained setters and
 * advanced once a frame by EasingManager.
 */
using UnityEngine;

public delegate void EasingProgressFloat(Easing es, float val);
public delegate void EasingProgressVector3(Easing es, Vector3 val);
public delegate void EasingEvent();

public class Easing {

	internal string group;
	internal bool removed, waiting;
	EasingType type = EasingType.Linear;
	EasingLoopType loop = EasingLoopType.None;
	float time, elapsed;
	Vector3 from, to;
	Quaternion fromRot, toRot;
	Transform target;
	bool rotation, fromAtStart, align, paused, started, backwards;
	Easing next;
	EasingProgressFloat onProgressFloat;
	EasingProgressVector3 onProgressVector3;
	EasingEvent onStart, onComplete;

	/** @brief An ease of no time: it completes at the next frame. */
	public Easing() {
		EasingManager.add(this);
	}

	public static Easing easeFloat(float from, float to, float time, EasingType type) {
		return easeVector3(new Vector3(from, 0, 0), new Vector3(to, 0, 0), time, type);
	}

	public static Easing easeFloat(float from, float to, float time, EasingType type, string groupName) {
		Easing e = easeFloat(from, to, time, type);
		e.group = groupName;
		return e;
	}

	public static Easing easeVector3(Vector3 from, Vector3 to, float time, EasingType type) {
		Easing e = new Easing();
		e.from = from;
		e.to = to;
		e.time = time;
		e.type = type;
		return e;
	}

	public static Easing easeToPosition(Transform transform, Vector3 from, Vector3 to, float time, EasingType type) {
		Easing e = easeVector3(from, to, time, type);
		e.target = transform;
		return e;
	}

	/** @brief Moves from wherever the transform is when the ease starts. */
	public static Easing moveTo(Transform transform, Vector3 to, float time, EasingType type) {
		Easing e = easeToPosition(transform, Vector3.zero, to, time, type);
		e.fromAtStart = true;
		return e;
	}

	public static Easing rotateTo(Transform transform, Quaternion to, float time, EasingType type) {
		Easing e = easeToPosition(transform, Vector3.zero, Vector3.zero, time, type);
		e.fromAtStart = e.rotation = true;
		e.toRot = to;
		return e;
	}

	public Easing setOnEasingProgressFloat(EasingProgressFloat cb) { onProgressFloat += cb; return this; }
	public Easing setOnEasingProgressVector3(EasingProgressVector3 cb) { onProgressVector3 += cb; return this; }
	public Easing setOnEasingStart(EasingEvent cb) { onStart += cb; return this; }
	public Easing setOnEasingComplete(EasingEvent cb) { onComplete += cb; return this; }
	public Easing setDelay(float seconds) { elapsed = -seconds; return this; }
	public Easing loopMe(EasingLoopType loopType) { loop = loopType; return this; }
	public Easing alignPathWithSpeed(bool doAlign) { align = doAlign; return this; }
	public void pause() { paused = true; }
	public void play() { paused = false; }

	/** @brief other waits until the last easing queued here completes, then starts (its delay then counts). */
	public Easing queueEasing(Easing other) {
		Easing last = this;
		while (last.next != null) last = last.next;
		last.next = other;
		other.waiting = true;
		return this;
	}

	/** @brief The curve: 0 at t = 0 and 1 at t = 1. */
	static float ease(EasingType type, float t) {
		switch (type) {
		case EasingType.InQuadratic: return t * t;
		case EasingType.InCubic: return t * t * t;
		case EasingType.InQuartic: return t * t * t * t;
		case EasingType.InQuintic: return t * t * t * t * t;
		case EasingType.OutCubic: return 1 - ease(EasingType.InCubic, 1 - t);
		case EasingType.OutQuartic: return 1 - ease(EasingType.InQuartic, 1 - t);
		case EasingType.OutQuintic: return 1 - ease(EasingType.InQuintic, 1 - t);
		case EasingType.InOutCubic: return t < .5f ? ease(EasingType.InCubic, 2 * t) / 2 : 1 - ease(EasingType.InCubic, 2 - 2 * t) / 2;
		case EasingType.InOutQuintic: return t < .5f ? ease(EasingType.InQuintic, 2 * t) / 2 : 1 - ease(EasingType.InQuintic, 2 - 2 * t) / 2;
		case EasingType.OutInCubic: return t < .5f ? ease(EasingType.OutCubic, 2 * t) / 2 : .5f + ease(EasingType.InCubic, 2 * t - 1) / 2;
		case EasingType.OutInQuartic: return t < .5f ? ease(EasingType.OutQuartic, 2 * t) / 2 : .5f + ease(EasingType.InQuartic, 2 * t - 1) / 2;
		// back: pulls below 0 before going to 1
		case EasingType.BackInCubic: return t * t * (2.70158f * t - 1.70158f);
		case EasingType.BackInQuartic: return t * t * t * (2.70158f * t - 1.70158f);
		case EasingType.OutBackCubic: return 1 - ease(EasingType.BackInCubic, 1 - t);
		case EasingType.OutBackQuartic: return 1 - ease(EasingType.BackInQuartic, 1 - t);
		// elastic: a decaying swing around 1 whose cosine is 0 at t = 1
		case EasingType.OutElasticSmall: return 1 - Mathf.Pow(2, -10 * t) * Mathf.Cos(4.5f * Mathf.PI * t);
		case EasingType.OutElasticBig: return 1 - Mathf.Pow(2, -6 * t) * Mathf.Cos(4.5f * Mathf.PI * t);
		case EasingType.InElasticSmall: return 1 - ease(EasingType.OutElasticSmall, 1 - t);
		case EasingType.InElasticBig: return 1 - ease(EasingType.OutElasticBig, 1 - t);
		}
		return t;
	}

	/** @brief One frame: counts down the delay, starts, reports the value, completes or loops. */
	internal void step(float dt) {
		if (paused || waiting) return;
		elapsed += dt;
		if (elapsed < 0) return;
		if (!started) {
			started = true;
			if (fromAtStart) {
				fromRot = target.rotation;
				from = target.position;
			}
			if (onStart != null) onStart();
		}
		bool end = elapsed >= time;
		float u = end ? 1 : elapsed / time;
		if (backwards) u = 1 - u;
		float f = end ? u : ease(type, u);
		Vector3 val = from + (to - from) * f;
		if (rotation) {
			Quaternion d = toRot * Quaternion.Inverse(fromRot);
			float s = d.w < 0 ? -1 : 1;
			target.rotation = f == 1 ? toRot : Quaternion.AngleAxis(Quaternion.Angle(fromRot, toRot) * f, new Vector3(d.x * s, d.y * s, d.z * s)) * fromRot;
		} else if (target != null) {
			if (align && val != target.position) target.LookAt(val + (val - target.position));
			target.position = val;
		}
		if (onProgressFloat != null) onProgressFloat(this, val.x);
		if (onProgressVector3 != null) onProgressVector3(this, val);
		if (!end) return;
		if (loop == EasingLoopType.None) {
			EasingManager.remove(this);
			if (next != null) next.waiting = false;
		} else {
			elapsed -= time;
			if (loop == EasingLoopType.PingPong) backwards = !backwards;
		}
		if (onComplete != null) onComplete();
	}
}
