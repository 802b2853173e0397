// Stand-in for Unity 4's audio (engine not available here): sources keep playback time (real time, not
// game time) against their clips' lengths; no sound is made.
using System.Collections.Generic;

namespace UnityEngine {

public class AudioClip : Object {
	public float length { get; set; }
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1f, pitch = 1f, time;
	public bool loop, playOnAwake = true;
	bool playing, paused;
	int lastFrame = -2;
	List<float> shots = new List<float>(); // seconds left of each one-shot

	public bool isPlaying { get { return playing || !paused && shots.Count > 0; } }

	public void Play() {
		if (!paused) time = 0f;
		paused = false;
		playing = clip != null;
	}
	public void Stop() { playing = paused = false; time = 0f; shots.Clear(); }
	public void Pause() { paused = playing || shots.Count > 0; playing = false; }
	/// <summary>
	/// volumeScale is ignored in this stub, unlike Unity, which plays the one-shot at the source's
	/// volume times it; only the clip's length is kept, to count down.
	/// </summary>
	public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) shots.Add(clip.length); }

	protected internal override void EngineUpdate() {
		if (lastFrame != Time.frameCount - 1 && playOnAwake && !isPlaying && clip != null) { time = 0f; playing = true; }
		lastFrame = Time.frameCount;
		if (paused) return;
		float dt = Time.unscaledDeltaTime * pitch;
		for (int i = shots.Count - 1; i >= 0; i--) if ((shots[i] -= dt) <= 0f) shots.RemoveAt(i);
		if (!playing) return;
		time += dt;
		if (clip == null || time < clip.length) return;
		if (loop && clip.length > 0f) time %= clip.length;
		else { playing = false; time = 0f; }
	}

	protected internal override void OnCloned(Component original) { shots = new List<float>(); lastFrame = -2; }
}

public class AudioHighPassFilter : Behaviour {
	public float cutoffFrequency = 5000f;
}
}
