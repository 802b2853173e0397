// Stand-in for Unity 4's services (engine not available here): PlayerPrefs kept in a file, the Resources
// registry (filled by host/), Debug printing to the console, and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

// File: one "i <tab> key <tab> value" line per (whole number) pref, key and value escaped.
public static class PlayerPrefs {
	public static string FilePath;
	static Dictionary<string, int> prefs;

	static Dictionary<string, int> Prefs {
		get {
			if (prefs != null) return prefs;
			prefs = new Dictionary<string, int>();
			if (FilePath != null && File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath)) {
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					string key = Uri.UnescapeDataString(f[1]), value = Uri.UnescapeDataString(f[2]);
					int i;
					if (f[0] == "i" && int.TryParse(value, out i)) prefs[key] = i;
				}
			return prefs;
		}
	}

	public static int GetInt(string key, int defaultValue = 0) { int v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
	public static void SetInt(string key, int value) { Prefs[key] = value; }

	public static void Save() {
		if (FilePath == null) return;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, int> p in Prefs)
			lines.Add("i\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.ToString()));
		File.WriteAllLines(FilePath, lines);
	}

	// Forgets the values in memory; the next use reads FilePath again.
	public static void Clear() { prefs = null; }
}

public static class Resources {
	static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

	public static void Register(string path, Object obj) { assets.Add(new KeyValuePair<string, Object>(path, obj)); }
	public static void Clear() { assets.Clear(); }

	public static Object Load(string path) { return Load(path, typeof(Object)); }
	public static Object Load(string path, Type systemTypeInstance) {
		foreach (KeyValuePair<string, Object> a in assets) if (a.Key == path && systemTypeInstance.IsInstanceOfType(a.Value)) return a.Value;
		return null;
	}
	public static Object[] LoadAll(string path) {
		List<Object> found = new List<Object>();
		foreach (KeyValuePair<string, Object> a in assets) if (a.Key == path || a.Key.StartsWith(path.TrimEnd('/') + "/")) found.Add(a.Value);
		return found.ToArray();
	}
}

public static class Debug {
	static void Print(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
	public static void Log(object message) { Print(message); }
	public static void LogError(object message) { Print(message); }
}

public class HideInInspector : Attribute {}
public class SerializeField : Attribute {}
public class ExecuteInEditMode : Attribute {}
public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
public class RequireComponent : Attribute {
	public Type m_Type0;
	public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}
}
