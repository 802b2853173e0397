// Stand-in for NGUI (the 2D interface library, outside code): the types and members the game's scripts use.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	// Size in the widget's own units (its localScale gives the pixels), centred on its position.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
}

public class UILabel : UIWidget {
	public string text = "";
	// No font metrics here: each glyph is taken as half an em wide, one em per line.
	public override Vector2 relativeSize {
		get {
			string[] lines = (text ?? "").Split('\n');
			int w = 0;
			foreach (string l in lines) w = Mathf.Max(w, l.Length);
			return new Vector2(Mathf.Max(1f, w * 0.5f), lines.Length);
		}
	}
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
	public UIAtlas.Sprite sprite { get { return atlas != null ? atlas.GetSprite(spriteName) : null; } }
}

public class UISlider : MonoBehaviour {
	public Transform foreground;
	float mValue = 1f;
	Vector3 mFullScale;
	bool mHaveFull;
	public float sliderValue {
		get { return mValue; }
		// Only the foreground's x scale follows the value here, and no change message is sent;
		// NGUI's slider also handles vertical direction, a thumb and an event receiver on each
		// change.
		set {
			mValue = Mathf.Clamp01(value);
			if (foreground == null) return;
			if (!mHaveFull) { mFullScale = foreground.localScale; mHaveFull = true; }
			Vector3 s = mFullScale;
			s.x *= mValue;
			foreground.localScale = s;
		}
	}
}

public class UIPanel : MonoBehaviour {
	public Vector4 clipRange;
	// The active, enabled widgets drawn by this panel (those under it with no nearer panel).
	public List<UIWidget> widgets {
		get { List<UIWidget> list = new List<UIWidget>(); NGUIMath.Collect(transform, list, this); return list; }
	}
}

public class UIAtlas : MonoBehaviour {
	[System.Serializable]
	public class Sprite {
		public string name = "Unity Bug";
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}
	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();
	public UIAtlas replacement;
	public Texture2D texture {
		get { return replacement != null ? replacement.texture : (spriteMaterial != null ? spriteMaterial.mainTexture as Texture2D : null); }
	}
	public Sprite GetSprite(string name) {
		if (replacement != null) return replacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UIFont : MonoBehaviour {
	public UIFont replacement;
}

// Scales the UI so that the screen height is 2 world units (the 2D camera's orthographic size 1).
public class UIRoot : MonoBehaviour {
	public bool automatic = true;
	public int manualHeight = 800;
	void Awake() { UpdateScale(); }
	void Update() { UpdateScale(); }
	void UpdateScale() {
		manualHeight = Mathf.Max(2, automatic ? Screen.height : manualHeight);
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}

public class UIButtonMessage : MonoBehaviour {
	/// <summary>
	/// Only click, press and release are handled here, while NGUI's version also has hover (mouse
	/// over and out) and double-click triggers.
	/// </summary>
	public enum Trigger { OnClick, OnPress, OnRelease }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	void OnPress(bool isPressed) {
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void Send() {
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Here the spring just stops on arrival, with no finish callback, event receiver or world-space
/// option as NGUI's SpringPosition has.
/// </summary>
public class SpringPosition : MonoBehaviour {
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool ignoreTimeScale = false;
	float mThreshold = 0f;
	Vector3 mLastTarget;
	float mLastReal = -1f;
	void OnEnable() { mThreshold = 0f; mLastReal = Time.realtimeSinceStartup; }
	void Update() {
		float delta = ignoreTimeScale ? NGUIMath.RealDelta(ref mLastReal) : Time.deltaTime;
		Transform t = transform;
		if (target != mLastTarget) { mThreshold = 0f; mLastTarget = target; }
		if (mThreshold == 0f) mThreshold = (target - t.localPosition).magnitude * 0.001f;
		t.localPosition = NGUIMath.SpringLerp(t.localPosition, target, strength, delta);
		if (mThreshold >= (target - t.localPosition).magnitude) {
			t.localPosition = target;
			enabled = false;
		}
	}
}

public class SpringPanel : MonoBehaviour {
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	float mThreshold = 0f;
	Vector3 mLastTarget;
	float mLastReal = -1f;
	void OnEnable() { mThreshold = 0f; mLastReal = Time.realtimeSinceStartup; }
	void Update() {
		float delta = NGUIMath.RealDelta(ref mLastReal);
		Transform t = transform;
		if (target != mLastTarget) { mThreshold = 0f; mLastTarget = target; }
		if (mThreshold == 0f) mThreshold = (target - t.localPosition).magnitude * 0.005f;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
		bool done = mThreshold >= (after - target).magnitude;
		if (done) after = target;
		t.localPosition = after;
		// The clip area moves the other way, so the panel's content scrolls under a still window.
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
		if (done) enabled = false;
	}
}

namespace AnimationOrTween {
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

/// <summary>
/// Here the tween plays once, linearly and with no start delay, whereas NGUI's tweens also offer
/// loop and ping-pong styles and easing methods.
/// </summary>
public class TweenScale : MonoBehaviour {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float mAmountPerDelta = 1f;
	float mFactor = 0f;
	float mLastReal = -1f;
	float amountPerDelta { get { float a = duration > 0f ? 1f / duration : 1000f; return mAmountPerDelta < 0f ? -a : a; } }
	public AnimationOrTween.Direction direction { get { return mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }
	void OnEnable() { mLastReal = Time.realtimeSinceStartup; }
	public void Play(bool forward) {
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}
	public void Toggle() {
		mAmountPerDelta = mFactor > 0f ? -amountPerDelta : Mathf.Abs(amountPerDelta);
		enabled = true;
	}
	void Update() {
		float delta = ignoreTimeScale ? NGUIMath.RealDelta(ref mLastReal) : Time.deltaTime;
		mFactor += amountPerDelta * delta;
		if (mFactor > 1f || mFactor < 0f) {
			mFactor = Mathf.Clamp01(mFactor);
			transform.localScale = Vector3.Lerp(from, to, mFactor);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			// Stays on if the message turned it around.
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
		}
		else transform.localScale = Vector3.Lerp(from, to, mFactor);
	}
}

public static class NGUIMath {
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) {
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child) {
		List<UIWidget> widgets = new List<UIWidget>();
		Collect(child, widgets, null);
		if (widgets.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets) {
			Vector2 half = w.relativeSize * 0.5f;
			for (int i = 0; i < 4; ++i) {
				Vector3 v = new Vector3(i < 2 ? -half.x : half.x, (i & 1) == 0 ? -half.y : half.y, 0f);
				v = root.InverseTransformPoint(w.transform.TransformPoint(v));
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
		}
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}

	// Active, enabled widgets under t; with a panel given, stops at other panels.
	internal static void Collect(Transform t, List<UIWidget> list, UIPanel panel) {
		if (!t.gameObject.activeInHierarchy) return;
		if (panel != null && t != panel.transform && t.GetComponent<UIPanel>() != null) return;
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && w.enabled) list.Add(w);
		for (int i = 0; i < t.childCount; ++i) Collect(t.GetChild(i), list, panel);
	}

	// NGUI's spring: 1 ms steps of Lerp(x, 1, strength/1000), in closed form.
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) {
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float f = 1f - (float)System.Math.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		return Vector3.Lerp(from, to, f);
	}

	// Real time since the last call (0 on the first), as NGUI's IgnoreTimeScale gives it.
	internal static float RealDelta(ref float last) {
		float now = Time.realtimeSinceStartup;
		float d = last < 0f ? 0f : Mathf.Max(0f, now - last);
		last = now;
		return d;
	}
}

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
