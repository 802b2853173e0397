// Stand-in for Unity 4's rendering types (engine not available here): Camera projection, renderers and
// materials with named properties, textures, TextMesh, TrailRenderer, QualitySettings. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {

// Looks along its transform's forward (+z); viewport (0,0)-(1,1) maps to rect on the screen, z is the distance.
public class Camera : Behaviour {
	public float fieldOfView = 60f, orthographicSize = 5f, depth;
	public bool orthographic;
	public Rect rect = new Rect(0f, 0f, 1f, 1f);

	public static Camera main {
		get { foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c; return null; }
	}

	public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
	public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

	float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

	public Vector3 WorldToViewportPoint(Vector3 position) {
		Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
		float h = HalfHeight(l.z);
		return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
	}

	public Vector3 ViewportToWorldPoint(Vector3 position) {
		float h = HalfHeight(position.z);
		return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
	}

	public Vector3 WorldToScreenPoint(Vector3 position) {
		Vector3 v = WorldToViewportPoint(position);
		Rect r = pixelRect;
		return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
	}

	public Vector3 ScreenToWorldPoint(Vector3 position) {
		Rect r = pixelRect;
		return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
	}
}

public class Shader : Object {
	/// <summary>
	/// Every name gives a new Shader in this stub, unlike Unity, where Shader.Find returns null for
	/// a shader it cannot find.
	/// </summary>
	public static Shader Find(string name) { return new Shader { name = name }; }
}

// A property exists once it has been given a value.
public class Material : Object {
	Dictionary<string, object> props = new Dictionary<string, object>();
	public Shader shader;

	public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
	public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }

	public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	public Texture mainTexture { get { object v; return props.TryGetValue("_MainTex", out v) ? (Texture)v : null; } set { props["_MainTex"] = value; } }
	public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }
	public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
	public float GetFloat(string propertyName) { object v; return props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
	public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
	public Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : default(Color); }
}

public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

// Bounds are those of a unit cube mesh through the transform.
public class Renderer : Component {
	Material mat;
	bool own;
	public bool enabled = true;

	public Material sharedMaterial { get { return mat; } set { mat = value; own = false; } }
	public Material material {
		get {
			if (!own && mat != null) { mat = new Material(mat); mat.name += " (Instance)"; own = true; }
			return mat;
		}
		set { mat = value; own = true; }
	}
	public Bounds bounds { get { return Collider.Box(transform, Vector3.zero, Vector3.one); } }

	protected internal override void OnCloned(Component original) { own = false; }
}

public class MeshRenderer : Renderer {}

public class TrailRenderer : Renderer {
	public float time = 5f;
}

public class TextMesh : Component {
	public string text;
}

public static class QualitySettings {
	/// <summary>
	/// Always level 2 in this stub, unlike Unity, which returns the quality level currently set.
	/// </summary>
	public static int GetQualityLevel() { return 2; }
}
}
