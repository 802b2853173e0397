/*
 * Controls the settings column that turns music on and off. Init restores the saved choice,
 * forcing music on when the first-open flag is not yet set, and applies it through SetEnabled.
 * SetEnabled changes the label and volume, starts playback, saves the choice and logs an analytics
 * event. A click toggles the column's animated sprite, and the sprite's loop flag then decides the
 * new state.
 */
using UnityEngine;

public class SettingsMusicButtonScript : SettingsPanelColumScript 
{
	public SettingsPanelAnimatedSpriteScript settingsPanelAnimatedSpriteScript;
	
	public UILabel		musicButtonLabel;
	public AudioClip onClickSound;
		
	private AudioSource[] musicSources;
	
	public bool musicOn;
	
	public void Init()
	{
		// Only the first AudioSource on the director object counts as a music source.
		musicSources = new AudioSource[]{DirectorScript.instance.GetComponents<AudioSource>()[0]};
		
		musicOn = (EncryptedPlayerPrefs.GetInt("MUSIC", 0) > 0);
		
		// NotFirstAppOpen is read from plain PlayerPrefs, not the encrypted store, and while it is
		// below 1 the music defaults to on.
		if(PlayerPrefs.GetInt("NotFirstAppOpen", 0) < 1 )
		{
			musicOn = true;
									
		}
		
		this.SetEnabled(musicOn);
	}
	
	public override void BeingShown(	)
	{
		// The looping sprite mirrors the music state each time the settings panel shows this
		// column.
		this.settingsPanelAnimatedSpriteScript.loopAnimation = musicOn;
	}
	
	public void SetAllMusicSourcesVolume(float volume )
	{
		foreach(AudioSource musicSource in musicSources)
		{
			musicSource.volume = volume;
		}
	}
	
	public void SetEnabled(bool enable)
	{
		
		if(enable == true )
		{	
			musicButtonLabel.text = "MUSIC ON";
			// Volume comes from the main camera's target value rather than a fixed 1.
			this.SetAllMusicSourcesVolume(DirectorScript.instance.mainCameraScript.MusicTargetVolume());
			musicOn = true;
			foreach(AudioSource audioSource in musicSources)
			{
				// Only stopped sources are started, so turning music on again does not restart the
				// track. Turning it off only mutes the sources and leaves them playing.
				if(!audioSource.isPlaying)
					audioSource.Play();
			}				
			
			EncryptedPlayerPrefs.SetInt("MUSIC", 1);
			
			
			FlurryAndroid.logEvent("MusicTurnedOn" ,false);
		}
		else
		{	
			musicButtonLabel.text = "MUSIC OFF";
			SetAllMusicSourcesVolume(0.0f);
			musicOn = false;
			EncryptedPlayerPrefs.SetInt("MUSIC", 0);

			FlurryAndroid.logEvent("MusicTurnedOff" ,false);
		}	
	}

	void OnClick()
	{
		if(DirectorScript.instance.settingsSfxButtonScript.sfxEnabled)
			DirectorScript.instance.microwaveScript.audio.PlayOneShot(onClickSound);
	
		settingsPanelAnimatedSpriteScript.ToggleAnimation();
		// The sprite is toggled first, and its loop flag is then used as the new music state.
		if(settingsPanelAnimatedSpriteScript.loopAnimation)
		{
			SetEnabled(true);			
		}
		else
		{
			SetEnabled(false);
		}
	}
}
