/*
 * Drives the game from typed lines. Start resets UnityPlayer, fixes a 480x800 screen, the prefs
 * file and the random seed, registers the levels and loads level 0. Main then hands each console
 * line to Execute until input ends or quit is typed, and saves the prefs afterwards. Execute turns
 * a command into mouse or key state followed by UnityPlayer.Step, or into press and click messages
 * sent straight to a named object; look prints the visible labels, texts, sprites, kernels,
 * popcorn and coins.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The start: loads the levels, runs frames and takes the player's taps as typed commands.
public static class GameHost {
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Start(string prefsFile, int seed) {
		UnityPlayer.Reset();
		UnityPlayer.SetScreen(480, 800);
		PlayerPrefs.FilePath = prefsFile;
		UnityEngine.Random.seed = seed;
		// Register must come before LoadLevel(0), since it is Register that binds level 0 to
		// Scene.Loading.
		Scene.Register();
		UnityPlayer.LoadLevel(0);
	}

	// Runs one command line; false when it asks to quit.
	public static bool Execute(string line, TextWriter output) {
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0]) {
		case "wait":
			float elapsed = 0f, seconds = float.Parse(w[1], inv);
			// The 0.0001 margin stops float rounding from adding a frame: five 0.02 second steps
			// sum to roughly 0.1, and a sum just under 0.1 does not trigger a sixth step. With
			// time scale 0, deltaTime adds nothing, so FrameTime is counted instead and the wait
			// still ends.
			while (elapsed < seconds - 0.0001f) {
				UnityPlayer.Step();
				elapsed += Time.timeScale > 0f ? Time.deltaTime : UnityPlayer.FrameTime;
			}
			break;
		case "touch":
		case "drag":
			UnityPlayer.SetMouse(new Vector3(float.Parse(w[1], inv), float.Parse(w[2], inv), 0f), true);
			UnityPlayer.Step();
			break;
		case "release":
			UnityPlayer.SetMouse(Input.mousePosition, false);
			UnityPlayer.Step();
			break;
		case "click":
			// Substring(6) drops the word click and its space, so a name may contain spaces;
			// GameObject.Find returns only active objects.
			GameObject target = GameObject.Find(line.Trim().Substring(6));
			if (target == null) { output.WriteLine("no active object named " + line.Trim().Substring(6)); break; }
			UnityPlayer.RunStarts();
			target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "key":
			if (w.Length > 1 && w[1] == "escape") UnityPlayer.PressKey(KeyCode.Escape);
			UnityPlayer.Step();
			break;
		case "look":
			Look(output);
			break;
		case "quit":
			PlayerPrefs.Save(); // Unity writes the prefs to disk when the player quits
			return false;
		default:
			output.WriteLine("commands: wait SECONDS, touch X Y, drag X Y, release, click NAME, key escape, look, quit");
			break;
		}
		return true;
	}

	static void Look(TextWriter output) {
		output.WriteLine("time " + Time.time.ToString("0.00", inv) + (Time.timeScale != 1f ? " (time scale " + Time.timeScale.ToString(inv) + ")" : ""));
		Camera ui = null, world = Camera.main;
		foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>()) if (cam.orthographic) ui = cam;
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.enabled && label.alpha > 0f && OnScreen(ui, label)) output.WriteLine("label " + label.name + ": " + label.text);
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (OnScreen(world, text)) output.WriteLine("text " + text.name + ": " + text.text);
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
			if (sprite.enabled && sprite.alpha > 0f && OnScreen(ui, sprite)) output.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
		foreach (KernelScript kernel in UnityEngine.Object.FindObjectsOfType<KernelScript>()) Place(output, kernel.isBurnt ? "burnt kernel" : "kernel", kernel, world);
		foreach (PoppedCornScript popcorn in UnityEngine.Object.FindObjectsOfType<PoppedCornScript>()) Place(output, "popcorn", popcorn, world);
		foreach (ShakeCoinScript coin in UnityEngine.Object.FindObjectsOfType<ShakeCoinScript>()) Place(output, "coin", coin, world);
	}

	static bool OnScreen(Camera cam, Component item) {
		Vector3 p = cam.WorldToViewportPoint(item.transform.position);
		// Viewport coordinates run from 0 to 1 across the camera's view; a perspective camera also
		// needs z above 0, which rejects points behind it.
		return (cam.orthographic || p.z > 0f) && p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f;
	}

	static void Place(TextWriter output, string kind, Component item, Camera cam) {
		Vector3 p = cam.WorldToScreenPoint(item.transform.position);
		output.WriteLine(kind + " " + item.name + " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y));
	}

	public static void Main(string[] args) {
		string prefs = "game.prefs";
		int seed = Environment.TickCount;
		// Requiring i + 1 < args.Length keeps each flag paired with a value; without --seed, the
		// seed comes from Environment.TickCount.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--prefs") prefs = args[++i];
			else if (args[i] == "--seed") seed = int.Parse(args[++i], inv);
		}
		Start(prefs, seed);
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) {}
		PlayerPrefs.Save();
	}
}
