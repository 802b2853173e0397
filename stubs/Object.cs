// Stand-in for Unity 4's engine core (Object, GameObject, Component, MonoBehaviour, Transform) and its player
// loop (UnityPlayer): the engine can't run here, so this keeps the scene, its lifecycle and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object {
	string objName;
	internal bool destroyed;

	public virtual string name { get { return objName; } set { objName = value; } }

	static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
	public static bool operator ==(Object a, Object b) {
		bool an = IsNull(a), bn = IsNull(b);
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return !IsNull(o); }
	public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
	public override int GetHashCode() { return base.GetHashCode(); }
	public override string ToString() { return name + " (" + GetType().Name + ")"; }

	public static Object Instantiate(Object original) {
		return Instantiate(original, null, Quaternion.identity);
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		return Instantiate(original, (Vector3?)position, rotation);
	}

	static Object Instantiate(Object original, Vector3? position, Quaternion rotation) {
		GameObject go = original as GameObject;
		Component c = original as Component;
		if (go == null && c == null) {
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}
		Dictionary<object, object> map = new Dictionary<object, object>();
		GameObject root = UnityPlayer.CloneHierarchy(go != null ? go : c.gameObject, map);
		if (position.HasValue) {
			root.transform.position = position.Value;
			root.transform.rotation = rotation;
		}
		UnityPlayer.Enter(root);
		return go != null ? (Object)root : (Object)map[c];
	}

	public static T[] FindObjectsOfType<T>() where T : Component {
		List<T> found = new List<T>();
		foreach (GameObject g in UnityPlayer.objects.ToArray()) if (g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
		return found.ToArray();
	}

	public static void Destroy(Object obj) { if (!IsNull(obj)) UnityPlayer.toDestroy.Add(obj); }
	public static void DestroyImmediate(Object obj) { UnityPlayer.DestroyNow(obj); }
	public static void DontDestroyOnLoad(Object target) {
		GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
		if (go != null) go.transform.root.gameObject.keep = true;
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool self = true, inScene, keep;
	internal Transform trans;
	/// <summary>
	/// Any string is kept here, while Unity rejects a tag that is not defined in the project.
	/// </summary>
	public string tag = "Untagged";
	public int layer;

	public GameObject() : this("New Game Object") {}
	public GameObject(string name) : this(name, true) {}
	internal GameObject(string name, bool register) {
		this.name = name;
		trans = new Transform();
		trans.go = this;
		components.Add(trans);
		if (register) UnityPlayer.Enter(this);
	}

	public Transform transform { get { return trans; } }
	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return self; } }
	public bool activeInHierarchy { get { return self && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

	public void SetActive(bool value) {
		if (self == value) return;
		bool before = activeInHierarchy;
		self = value;
		if (before && !activeInHierarchy) UnityPlayer.Disabled(this);
		UnityPlayer.Enter(this);
	}

	/// <summary>
	/// Only a whole-name match is found here, while Unity's Find also takes a path of names split
	/// by slashes.
	/// </summary>
	public static GameObject Find(string name) {
		foreach (GameObject g in UnityPlayer.objects)
			if (g.name == name && !g.destroyed && g.inScene && g.activeInHierarchy) return g;
		return null;
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type);
		c.go = this;
		components.Add(c);
		UnityPlayer.Enter(this);
		return c;
	}

	public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
	public Component GetComponent(Type type) {
		foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
		return null;
	}
	public T[] GetComponents<T>() where T : Component {
		List<T> list = new List<T>();
		foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)c);
		return list.ToArray();
	}
	public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
		List<T> list = new List<T>();
		if (!includeInactive && !activeInHierarchy) return list.ToArray();
		list.AddRange(GetComponents<T>());
		foreach (Transform child in trans) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
		return list.ToArray();
	}

	public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	public void SendMessage(string methodName, object value, SendMessageOptions options) {
		bool received = false;
		foreach (Component c in components.ToArray())
			if (c is MonoBehaviour && !c.destroyed) received |= ((MonoBehaviour)c).Call(methodName, value);
		if (!received && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
	}

	// Curves are not played here, so sampling a clip leaves every animated value as it is.
	public void SampleAnimation(AnimationClip clip, float time) {}

	public Animation animation { get { return GetComponent<Animation>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
}

public class Component : Object {
	internal GameObject go;

	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public string tag { get { return go.tag; } set { go.tag = value; } }

	public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	public Component GetComponent(Type type) { return go.GetComponent(type); }
	public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
	public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }

	public Animation animation { get { return go.animation; } }
	public AudioSource audio { get { return go.audio; } }
	public Renderer renderer { get { return go.renderer; } }
	public Rigidbody rigidbody { get { return go.rigidbody; } }
	public Collider collider { get { return go.collider; } }
	public Camera camera { get { return go.camera; } }
	public ParticleSystem particleSystem { get { return go.particleSystem; } }

	internal Component ShallowCopy() { return (Component)MemberwiseClone(); }
	protected internal virtual void EngineUpdate() {}
	protected internal virtual void OnCloned(Component original) {}
}

public class Behaviour : Component {
	bool on = true;
	public bool enabled {
		get { return on; }
		set {
			if (on == value) return;
			on = value;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null && mb.awoken && go.activeInHierarchy && go.inScene) mb.Call(value ? "OnEnable" : "OnDisable", null);
		}
	}
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

	internal bool Call(string methodName, object value) {
		MethodInfo m = Find(GetType(), methodName);
		if (m == null) return false;
		ParameterInfo[] ps = m.GetParameters();
		// Any IEnumerator the method returns is dropped here, so none of a coroutine method's body
		// runs, while Unity runs a Start written this way as a coroutine.
		m.Invoke(this, ps.Length == 0 ? null : new object[] { value });
		return true;
	}

	static MethodInfo Find(Type type, string methodName) {
		string key = type.FullName + "." + methodName;
		MethodInfo found;
		if (methods.TryGetValue(key, out found)) return found;
		for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName && m.GetParameters().Length <= 1) { found = m; break; }
		methods[key] = found;
		return found;
	}

	public void Invoke(string methodName, float time) { UnityPlayer.invokes.Add(new UnityPlayer.Pending { target = this, method = methodName, due = Time.time + time, rate = -1 }); }
	public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityPlayer.invokes.Add(new UnityPlayer.Pending { target = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
	public void CancelInvoke() { UnityPlayer.invokes.RemoveAll(p => p.target == (object)this); }
	public void CancelInvoke(string methodName) { UnityPlayer.invokes.RemoveAll(p => p.target == (object)this && p.method == methodName); }
}

public class Transform : Component, IEnumerable {
	internal Transform parentT;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	public Transform parent {
		get { return parentT; }
		set {
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool wasActive = go.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null) value.children.Add(this);
			position = p;
			rotation = r;
			Vector3 ps = value != null ? value.lossyScale : Vector3.one;
			localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			if (wasActive && !go.activeInHierarchy) UnityPlayer.Disabled(go);
			UnityPlayer.Enter(go);
		}
	}
	public Transform root { get { return parentT == null ? this : parentT.root; } }
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }
	public Transform FindChild(string name) { return Find(name); }
	/// <summary>
	/// Only direct children are searched here, by their whole name, while Unity's Transform.Find
	/// also follows a path such as "a/b" down the hierarchy.
	/// </summary>
	public Transform Find(string name) {
		foreach (Transform child in children) if (child.name == name) return child;
		return null;
	}
	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

	public Vector3 position {
		get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
		set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
		set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
	}
	public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

	public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

	public Vector3 TransformPoint(Vector3 p) {
		Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
		return parentT == null ? local : parentT.TransformPoint(local);
	}
	public Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
		Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
		return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
	}
}

public static class Time {
	/// <summary>
	/// These values change only in UnityPlayer.Step, by a fixed 1/60 s each frame, so
	/// realtimeSinceStartup moves in those steps, not with the wall clock as in Unity.
	/// </summary>
	public static float time, deltaTime, timeScale = 1f, realtimeSinceStartup, fixedDeltaTime = 0.02f, unscaledDeltaTime;
	public static int frameCount;
}

public static class Screen {
	/// <summary>
	/// The screen size is fixed until UnityPlayer.SetScreen changes it, while Unity reports the
	/// real display.
	/// </summary>
	public static int width = 480, height = 800;
}

public enum KeyCode { None, Escape }

public static class Input {
	internal static bool mouse, mouseLast;
	internal static KeyCode key, keyNow;
	public static Vector3 mousePosition;
	/// <summary>
	/// Only button 0 is simulated, so any other button always reads as up.
	/// </summary>
	public static bool GetMouseButton(int button) { return button == 0 && mouse; }
	public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseLast; }
	public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && keyNow == k; }
}

public class AsyncOperation {
	internal int level;
	public float progress;
	public bool isDone { get { return progress >= 1f; } }
}

public static class Application {
	public static int targetFrameRate = -1;
	public static bool isPlaying { get { return true; } }
	/// <summary>
	/// The level loads in the third Step after this call (progress goes 0.3, 0.6, then 0.9, which
	/// triggers the load and sets 1), so isDone turns true then, while Unity's timing depends on
	/// the level.
	/// </summary>
	public static AsyncOperation LoadLevelAsync(int index) {
		AsyncOperation op = new AsyncOperation { level = index };
		UnityPlayer.loading.Add(op);
		return op;
	}
}

// What Unity's player does for a game: loads levels built in code, runs frames, feeds input.
public static class UnityPlayer {
	internal class Pending { public MonoBehaviour target; public string method; public float due, rate; }
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Object> toDestroy = new List<Object>();
	internal static List<Pending> invokes = new List<Pending>();
	internal static List<AsyncOperation> loading = new List<AsyncOperation>();
	static Dictionary<int, Action> levels = new Dictionary<int, Action>();
	internal static int Building;
	public const float FrameTime = 1f / 60f;

	public static void Reset() {
		foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
		objects.Clear(); toDestroy.Clear(); invokes.Clear(); loading.Clear(); levels.Clear();
		Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.unscaledDeltaTime = 0f;
		Time.timeScale = 1f;
		Time.frameCount = 0;
		Input.mouse = Input.mouseLast = false;
		Input.key = Input.keyNow = KeyCode.None;
		Application.targetFrameRate = -1;
		Resources.Clear();
		PlayerPrefs.Clear();
	}

	public static void RegisterLevel(int index, Action build) { levels[index] = build; }

	public static void LoadLevel(int index) {
		foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.keep) DestroyNow(g);
		Build(levels[index]);
	}

	public static void Build(Action build) {
		Building++;
		try { build(); } finally { Building--; }
		foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) Enter(g);
	}

	public static void MakePrefab(GameObject go) {
		foreach (Transform t in Hierarchy(go.transform)) { t.go.inScene = false; objects.Remove(t.go); }
		if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); go.transform.parentT = null; }
	}

	static List<Transform> Hierarchy(Transform t) {
		List<Transform> list = new List<Transform> { t };
		foreach (Transform child in t.children) list.AddRange(Hierarchy(child));
		return list;
	}

	// An object joins the scene; its behaviours get Awake and OnEnable once it is active (not while a level is built).
	internal static void Enter(GameObject go) {
		if (go.destroyed) return;
		if (!go.inScene) {
			if (go.transform.parent != null && !go.transform.parent.go.inScene) return;
			go.inScene = true;
			objects.Add(go);
		}
		if (Building > 0 || !go.activeInHierarchy) return;
		foreach (Component c in go.components.ToArray()) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.awoken) continue;
			mb.awoken = true;
			mb.Call("Awake", null);
			if (mb.enabled && !mb.destroyed && go.activeInHierarchy) mb.Call("OnEnable", null);
		}
		foreach (Transform child in go.transform.children.ToArray()) Enter(child.go);
	}

	internal static void Disabled(GameObject go) {
		foreach (Transform t in Hierarchy(go.transform))
			foreach (Component c in t.go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled) ((MonoBehaviour)c).Call("OnDisable", null);
	}

	internal static void DestroyNow(Object obj) {
		if (ReferenceEquals(obj, null) || obj.destroyed) return;
		if (obj is Component) {
			Component c = (Component)obj;
			if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) ((MonoBehaviour)c).Call("OnDestroy", null);
			c.destroyed = true;
			c.go.components.Remove(c);
			invokes.RemoveAll(p => p.target == (object)c);
			return;
		}
		if (!(obj is GameObject)) { obj.destroyed = true; return; }
		GameObject go = (GameObject)obj;
		if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		foreach (Transform t in Hierarchy(go.transform)) {
			foreach (Component c in t.go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) ((MonoBehaviour)c).Call("OnDestroy", null);
			foreach (Component c in t.go.components) { c.destroyed = true; invokes.RemoveAll(p => p.target == (object)c); }
			t.go.destroyed = true;
			objects.Remove(t.go);
		}
	}

	internal static GameObject CloneHierarchy(GameObject original, Dictionary<object, object> map) {
		List<Transform> all = Hierarchy(original.transform);
		foreach (Transform t in all) {
			GameObject copy = new GameObject(t.go.name, false) { tag = t.go.tag, layer = t.go.layer };
			copy.self = t.go.self;
			copy.components.Clear();
			map[t.go] = copy;
			foreach (Component c in t.go.components) {
				Component cc = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.ShallowCopy();
				cc.go = copy;
				copy.components.Add(cc);
				if (cc is Transform) copy.trans = (Transform)cc;
				map[c] = cc;
			}
		}
		foreach (Transform t in all)
			foreach (Component c in t.go.components) {
				Component cc = (Component)map[c];
				for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c is MonoBehaviour ? f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false) : true)
							f.SetValue(cc, Remap(f.GetValue(c), map));
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).enabled = ((MonoBehaviour)c).enabled;
				cc.OnCloned(c);
			}
		GameObject root = (GameObject)map[original];
		root.transform.parentT = null;
		root.name = original.name + "(Clone)";
		return root;
	}

	static object Remap(object value, Dictionary<object, object> map) {
		object mapped;
		if (value == null) return null;
		if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
		if (value is Array) {
			Array a = (Array)((Array)value).Clone();
			if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}
		if (value is IList && value.GetType().IsGenericType) {
			IList list = (IList)Activator.CreateInstance(value.GetType());
			foreach (object item in (IList)value) list.Add(Remap(item, map));
			return list;
		}
		return value;
	}

	public static void SetMouse(Vector3 screenPos, bool down) { Input.mousePosition = screenPos; Input.mouse = down; }
	public static void PressKey(KeyCode key) { Input.key = key; }
	public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

	// The Start pass for scripts newly active; the engine runs it before input events and Update.
	public static void RunStarts() {
		foreach (GameObject g in objects.ToArray())
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.started && mb.enabled && !mb.destroyed && g.activeInHierarchy) { mb.started = true; mb.Call("Start", null); }
			}
	}

	/// <summary>
	/// One frame runs Start, Update, due Invokes, engine components, LateUpdate and queued Destroys
	/// in that order, with no FixedUpdate, physics or rendering pass as Unity has.
	/// </summary>
	public static void Step() {
		Time.frameCount++;
		Time.unscaledDeltaTime = FrameTime;
		Time.realtimeSinceStartup += FrameTime;
		Time.deltaTime = FrameTime * Time.timeScale;
		Time.time += Time.deltaTime;
		Input.keyNow = Input.key;
		Input.key = KeyCode.None;

		GameObject[] scene = objects.ToArray();
		RunStarts();
		Send(scene, "Update");
		foreach (Pending p in invokes.ToArray()) {
			if (p.due > Time.time || !invokes.Contains(p)) continue;
			if (p.rate < 0) invokes.Remove(p); else p.due += Mathf.Max(p.rate, 0.0001f);
			if (!p.target.destroyed) p.target.Call(p.method, null);
		}
		foreach (GameObject g in scene)
			foreach (Component c in g.components.ToArray())
				if (!(c is MonoBehaviour) && !c.destroyed && g.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.EngineUpdate();
		Send(scene, "LateUpdate");
		foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
		toDestroy.Clear();
		foreach (AsyncOperation op in loading.ToArray()) {
			op.progress = Mathf.Min(op.progress + 0.3f, 0.9f);
			if (op.progress < 0.9f) continue;
			loading.Remove(op);
			LoadLevel(op.level);
			op.progress = 1f;
		}
		Input.mouseLast = Input.mouse;
	}

	static void Send(GameObject[] scene, string message) {
		foreach (GameObject g in scene)
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.started && mb.enabled && !mb.destroyed && g.activeInHierarchy && g.inScene) mb.Call(message, null);
			}
	}
}
}
