/*
 * Drives a TextMesh that shows the microwave countdown as "0:SS" and plays a countdown cue at 4
 * seconds and again at 2. DisplayPlusSeconds arms a timer that Update drains with the pause
 * panel's delta time, and SetTime leaves the text alone until that timer runs out. LateUpdate runs
 * after every Update, so while a frenzy powerup exists its blinking label overwrites whatever text
 * was set that frame. Reset must be called before a new countdown so the cues can play again.
 */
using UnityEngine;

public class MicrowaveTimerTextScript : MonoBehaviour
{
	TextMesh thisText;
	
	Vector3 thisTextOrigScale;
	
	/// <summary>
	/// One-shot latches: each cue plays once per countdown until Reset clears them.
	/// </summary>
	bool hasPlayedCountdown1 = false, hasPlayedCountdown2 = false, hasFinishedCountdown = false;
	
	public SettingsSfxButtonScript settingsSfxButtonScript;
	
	public float plusSecondsDisplayTime;
	private float plusSecondsDisplayTimeRemaining;
	
	public float frenzyLabelBlinkTimesPerSecond;
	
	DirectorScript director;
	
	// Use this for initialization
	void Start () 
	{
		thisText = this.gameObject.GetComponent<TextMesh>();
		
		thisTextOrigScale = thisText.transform.localScale;
		
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	public void Reset () 
	{
		hasPlayedCountdown1 = hasPlayedCountdown2 = hasFinishedCountdown = false;
	}
	
	public void DisplayPlusSeconds(int numSeconds)
	{
		thisText.text = "+" + numSeconds;
		plusSecondsDisplayTimeRemaining = plusSecondsDisplayTime;
	}
	
	/// <summary>
	/// Resuming restarts the cue only if a cue was started this countdown, the countdown has not
	/// reached zero, and sound effects are on.
	/// </summary>
	public void PauseCountdown(bool pause)
	{
		if(pause)
		{
			this.audio.Pause();
		}
		else if(!this.audio.isPlaying)
		{
			// ok play it only if it was playing before
			if(hasPlayedCountdown1 || hasPlayedCountdown2)
			{
				if(!hasFinishedCountdown && settingsSfxButtonScript.sfxEnabled)
				{
					this.audio.Play();
				}
			}
		}
	}
	
	public void SetTime(int time)
	{
		// only display time, not plus time xx seconds
		if(plusSecondsDisplayTimeRemaining <= 0)
		{
			// Pads single digits, so 7 shows as "0:07" and 12 as "0:12"; alpha is set back to 1 in
			// case the frenzy blink left it hidden.
			thisText.text = "0:" + (time <= 9 ? "0" + time : time.ToString());
			thisText.transform.localScale = thisTextOrigScale;
			Color color = thisText.renderer.material.GetColor("_MainTexColor");
			color.a = 1.0f;
			thisText.renderer.material.SetColor("_MainTexColor", color);
		}
		
		// play aud file
		if(time <= 4 && !hasPlayedCountdown1)
		{
			this.audio.time = 0;
			if(settingsSfxButtonScript.sfxEnabled)
			{
				this.audio.Play();
			}
			hasPlayedCountdown1 = true;
		}
		
		// play aud file
		if(time <= 2 && !hasPlayedCountdown2)
		{
			this.audio.time = 0;
			if(settingsSfxButtonScript.sfxEnabled)
			{
				this.audio.Play();
			}
			hasPlayedCountdown2 = true;
		}
		
		if(time < 0.0001f && !hasFinishedCountdown)
		{
			hasFinishedCountdown = true;
		}
	}
	
	void Update()
	{
		plusSecondsDisplayTimeRemaining -= director.pausePanelScript.GetDeltaTime();
	}
	
	void LateUpdate()
	{
		// dirty - hack - feature for showing frenzy timer
		if(director.obtainedPowerupsScript.frenzyPowerup != null)
		{
			thisText.text = "FRZY";
			thisText.transform.localScale = thisTextOrigScale * 1.0f;
			
			// do blink stuff
			float time = director.pausePanelScript.GetTime();
			
			// With 2 blinks per second, time 1.3 gives 2, which is even, so the label is hidden;
			// time 1.6 gives 3, which is odd, so it is shown. Each phase lasts 1/rate seconds.
			int whichSecond = (int)(time * frenzyLabelBlinkTimesPerSecond);
			int blinkOnOrOffThisSecond = whichSecond % 2; 
			
			Color color = thisText.renderer.material.GetColor("_MainTexColor");
			if(blinkOnOrOffThisSecond > 0)
			{
				color.a = 1;
			}
			else
			{
				color.a = 0;
			}
			
			thisText.renderer.material.SetColor("_MainTexColor", color);
		}
	}
}
