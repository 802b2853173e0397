// Stand-in for Unity 4's built-in physics, animation and particle components (engine not available here):
// Rigidbody, colliders, legacy Animation with clips and events, ParticleSystem.
using System.Collections.Generic;

namespace UnityEngine {

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

public static class Physics {
	public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
}

public class Rigidbody : Component {
	public Vector3 velocity { get; set; }
	public Vector3 angularVelocity { get; set; }
	public bool isKinematic { get; set; }
	public bool useGravity { get; set; } = true;
	public float mass { get; set; } = 1f;
	public float drag { get; set; }
	public float angularDrag { get; set; } = 0.05f;
	Vector3 accel;

	public Vector3 position { get { return transform.position; } set { transform.position = value; } }

	/// <summary>
	/// Impulse and VelocityChange change velocity at once even while isKinematic is set, unlike
	/// Unity, where forces have no effect on a kinematic body.
	/// </summary>
	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
		if (mode == ForceMode.Force) accel += force / mass;
		else if (mode == ForceMode.Acceleration) accel += force;
		else velocity += mode == ForceMode.Impulse ? force / mass : force;
	}

	/// <summary>
	/// Steps with Time.deltaTime once a frame and moves the body without any collisions, unlike
	/// Unity, which steps physics on a fixed timestep and resolves contacts.
	/// </summary>
	protected internal override void EngineUpdate() {
		float dt = Time.deltaTime;
		Vector3 a = accel;
		accel = Vector3.zero;
		if (isKinematic) return;
		velocity = (velocity + (useGravity ? a + Physics.gravity : a) * dt) * Mathf.Clamp01(1f - drag * dt);
		angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
		transform.position += velocity * dt;
		float w = angularVelocity.magnitude;
		if (w > 0f && dt > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
	}
}

public class Collider : Component {
	public bool enabled { get; set; } = true;
	public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

	// World-space box around a local box (center, size) of t.
	internal static Bounds Box(Transform t, Vector3 c, Vector3 s) {
		Bounds b = new Bounds(t.TransformPoint(c - s * 0.5f), Vector3.zero);
		for (int i = 1; i < 8; i++)
			b.Encapsulate(t.TransformPoint(c + new Vector3(((i & 1) - 0.5f) * s.x, (((i >> 1) & 1) - 0.5f) * s.y, (((i >> 2) & 1) - 0.5f) * s.z)));
		return b;
	}
}

public class BoxCollider : Collider {
	public Vector3 center { get; set; }
	public Vector3 size { get; set; } = Vector3.one;
	public override Bounds bounds { get { return Box(transform, center, size); } }
}

public class SphereCollider : Collider {
	public Vector3 center { get; set; }
	public float radius { get; set; } = 0.5f;
	public override Bounds bounds {
		get {
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
		}
	}
}

public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

public class AnimationEvent {
	public float time;
	public string functionName;
	public string stringParameter;
	public float floatParameter;
	public int intParameter;
	public Object objectReferenceParameter;
}

public class AnimationClip : Object {
	internal List<AnimationEvent> eventList = new List<AnimationEvent>();
	public float length { get; set; }
	public WrapMode wrapMode { get; set; }
	public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList = new List<AnimationEvent>(value); } }
	public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
}

public class AnimationState {
	public string name;
	public AnimationClip clip { get; internal set; }
	public bool enabled;
	public float time, speed = 1f, weight;
	public WrapMode wrapMode;
	public float length { get { return clip.length; } }
	public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
}

// Legacy animation: states advance on game time and send their clips' events; curves are not played.
public class Animation : Behaviour {
	List<AnimationState> states = new List<AnimationState>();
	AnimationClip defaultClip;
	int lastFrame = -2;
	public bool playAutomatically = true;
	public WrapMode wrapMode;

	public AnimationClip clip {
		get { return defaultClip; }
		set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
	}

	public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

	public bool isPlaying { get { return states.Exists(s => s.enabled); } }
	public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

	public void AddClip(AnimationClip clip, string newName) {
		states.RemoveAll(s => s.name == newName);
		states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
	}

	public bool Play() { return defaultClip != null && Play(defaultClip.name); }

	// Stops the other states; the state keeps its time (0 unless set), and starts from the end when played backward from 0.
	public bool Play(string animation) {
		AnimationState st = this[animation];
		if (st == null) return false;
		foreach (AnimationState s in states) if (s != st && s.enabled) { s.enabled = false; s.time = 0f; }
		if (st.speed < 0f && st.time == 0f) st.time = st.length;
		st.enabled = true;
		st.weight = 1f;
		return true;
	}

	/// <summary>
	/// Empty in this stub, unlike Unity, where it applies the current state of every enabled
	/// animation to the object at once.
	/// </summary>
	public void Sample() {}

	protected internal override void EngineUpdate() {
		if (lastFrame != Time.frameCount - 1 && playAutomatically && defaultClip != null && !isPlaying) { this[defaultClip.name].time = 0f; Play(); }
		lastFrame = Time.frameCount;
		float dt = Time.deltaTime;
		List<AnimationEvent> fired = new List<AnimationEvent>();
		foreach (AnimationState s in states) {
			if (!s.enabled || s.speed == 0f || dt == 0f) continue;
			float len = s.length, t = s.time + dt * s.speed;
			bool fwd = s.speed > 0f;
			float end = fwd ? len : 0f;
			if (s.wrapMode == WrapMode.Loop && len > 0f) {
				while (fwd ? t >= len : t < 0f) { Pass(s, s.time, end, false, fired); s.time = fwd ? 0f : len; t += fwd ? -len : len; }
				Pass(s, s.time, t, false, fired);
				s.time = t;
			} else if (fwd ? t >= len : t <= 0f) {
				// A PingPong state also lands here and is stopped at its end as with Once, unlike
				// Unity, where it plays back and forth.
				if (s.time != end || s.wrapMode != WrapMode.ClampForever) Pass(s, s.time, end, true, fired);
				if (s.wrapMode == WrapMode.ClampForever) s.time = end;
				else { s.enabled = false; s.time = 0f; }
			} else {
				Pass(s, s.time, t, false, fired);
				s.time = t;
			}
		}
		foreach (AnimationEvent e in fired) {
			object arg = e.stringParameter != null ? e.stringParameter : e.objectReferenceParameter != null ? e.objectReferenceParameter
				: e.intParameter != 0 ? e.intParameter : e.floatParameter != 0f ? (object)e.floatParameter : null;
			if (!destroyed) gameObject.SendMessage(e.functionName, arg);
		}
	}

	// Events passed going from a to b: forward [a, b), or [a, b] at the clip's end; backward [b, a).
	static void Pass(AnimationState s, float a, float b, bool toEnd, List<AnimationEvent> fired) {
		foreach (AnimationEvent e in s.clip.eventList)
			if (b >= a ? e.time >= a && (e.time < b || toEnd && e.time == b) : e.time < a && e.time >= b) fired.Add(e);
	}

	protected internal override void OnCloned(Component original) {
		states = ((Animation)original).states.ConvertAll(s => s.Copy());
		lastFrame = -2;
	}
}

public class ParticleSystem : Component {
	public float duration = 5f;
	public bool loop = true, playOnAwake = true;
	bool playing;
	float elapsed;
	int lastFrame = -2;

	public bool isPlaying { get { return playing; } }

	public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (!p.playing) { p.playing = true; p.elapsed = 0f; } }
	public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = false; }
	public void Clear() {} // no particles are simulated, so there are none to remove

	protected internal override void EngineUpdate() {
		if (lastFrame != Time.frameCount - 1 && playOnAwake && !playing) { playing = true; elapsed = 0f; }
		lastFrame = Time.frameCount;
		if (!playing) return;
		elapsed += Time.deltaTime;
		if (!loop && elapsed >= duration) playing = false;
	}

	protected internal override void OnCloned(Component original) { lastFrame = -2; }
}
}
