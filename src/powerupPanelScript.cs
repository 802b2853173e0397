/*
 * A powerup icon panel that, once given a powerup name, sizes its sprite to the atlas's pixel
 * space, starts that powerup's side effects and counts down its time bar. SetPowerupName relies on
 * the child slider, the icon sprite and the Director reference that Awake looks up. Each frame,
 * Update recomputes the bar from the pause panel's clock and reapplies ongoing effects (half time
 * scale for slow motion, frenzy rotation). When the bar reaches zero, Update ends the effect once
 * and plays the removal animation. Bomb and spinner panels are used by pressing them, and are
 * removed through the parent's ObtainedPowerupsPanelScript only when the action reports success.
 */
using UnityEngine;

public class PowerupPanelScript : MonoBehaviour {
	private UISprite		powerupIcon;
	private UISlider		slider;
	private float			startTime;
	private float			endTime;
	private bool			removeSelf = false;
	private bool			transitioningToRemoval = false;
	private DirectorScript	directorScript;
	// Use this for initialization
	void Awake() {
		slider = transform.FindChild( "PowerupIconTimeBar" ).GetComponent<UISlider>();
		powerupIcon = transform.FindChild( "PowerupIconSprite" ).GetComponent<UISprite>();
		startTime = Time.time;
		directorScript = GameObject.Find( "Director" ).GetComponent<DirectorScript>();	
	}
	
	public string GetPowerupName() {
		return powerupIcon.spriteName;
	}
	
	public void SetPowerupName( string name ) {
		powerupIcon.spriteName = name;
		int resMultX = powerupIcon.atlas.texture.width;
		int resMultY = powerupIcon.atlas.texture.height;
		// With an "SD" replacement atlas both multipliers double, so a 512 by 512 texture scales
		// the sprite as if it were 1024 by 1024.
		if ( powerupIcon.atlas.replacement.name.Contains( "SD" ) ) {
			resMultX *= 2;
			resMultY *= 2;
		}
		
		// Determine the x and y scale based on the sprite usage in the atlas texture's pixel space.  
		powerupIcon.transform.localScale = new Vector3( powerupIcon.sprite.inner.width * resMultX, 
													    powerupIcon.sprite.inner.height * resMultY, 
													    powerupIcon.transform.localScale.z );
		// The start is the Time.time captured in Awake, not the pause panel clock. For example, a
		// start of 20 for x2 gives an end of 30, or 33 with the duration upgrade.
		endTime = startTime + getPowerupDuration( name );
		// These four powerups hide the time bar. Their countdown still runs, but the bar is never
		// shown.
		switch ( name ) {
		case "game_powerup_bomb":
			slider.gameObject.SetActive( false );
			break;
		case "game_powerup_10sec":
			slider.gameObject.SetActive( false );
			break;
		case "game_powerup_+100":
			slider.gameObject.SetActive( false );
			break;
		case "game_powerup_activateSpinner":
			slider.gameObject.SetActive( false );
			break;
		case "game_powerup_laser":
			AudioClip laserZapSound = (AudioClip)Resources.Load( "Audio/sfx_menu_powerup_lazergun" );
			if ( directorScript.settingsSfxButtonScript.sfxEnabled ) {
				directorScript.sfxAudio.PlayOneShot( laserZapSound );
			}
			break;			
		case "game_powerup_finger":
			directorScript.kernelLauncherScript.FingerPowerupStart();
			break;
		case "game_powerup_x2":
			directorScript.scorePanelScript.Enablex2Score();
			AudioClip x2Sound = (AudioClip)Resources.Load( "Audio/sfx_menu_powerup_2x" );
			if ( directorScript.settingsSfxButtonScript.sfxEnabled ) {
				directorScript.sfxAudio.PlayOneShot( x2Sound );
			}
			break;			
		case "game_powerup_slowmotion":
			directorScript.cameraFlashScript.CameraFlashIn();
			directorScript.wallFlowerScript.StartSlomotionWallpaper();
			break;			
		}
	}
	
	public void RestartPowerupCountdown() {
		// This restarts from the same pause panel clock that Update uses, so the bar refills to 1
		// on the next frame.
		startTime = directorScript.pausePanelScript.GetTime();
		endTime = startTime + getPowerupDuration( powerupIcon.spriteName );
	}
	
	private float getPowerupDuration( string powerupName ) {
		float duration = 0.0f;
		switch ( powerupName ) {
		case "game_powerup_magnet": 
			duration = 15.0f;
			break;
		case "game_powerup_frenzy":
			duration = 10.0f;
			break;
		case "game_powerup_finger":
			duration = 10.0f;  // the finger powerup only lasts for 10 seconds, otherwise kernels will explode randomely during 
							   // the game.
			break;
		case "game_powerup_activateSpinner":
			// The very long spans keep the bar near full: after 100 seconds the spinner bar is
			// still 1 - 100/100000 = 0.999.
			duration = 100000.0f;
			break;
		case "game_powerup_bomb":
			duration = 10000.0f;
			break;
		case "game_powerup_x2":
			duration = 10.0f;
			break;
		case "game_powerup_slowmotion":
			duration = 5.0f;
			break;
		case "game_powerup_laser":
			duration = 10.0f;
			break;
		case "game_powerup_10sec":
			duration = 1.0f;
			break;
		case "game_powerup_+100":
			duration = 1.0f;
			break;
		}
		// The upgrade scales every listed duration by 1.3, so 10 s becomes 13 s. A name not listed
		// keeps 0 either way, so its end equals its start and the expiry branch in Update never
		// runs.
		if ( EncryptedPlayerPrefs.GetInt( DirectorScript.UPGRADES.INCREASED_BONUS_DURATION.ToString( ), 0 ) > 0 ) {
			duration *= 1.3f;
		}
		return duration;
	}

	void OnPress() {
		if ( powerupIcon.spriteName.CompareTo( "game_powerup_bomb" ) == 0 ) {
		    if ( directorScript.kernelLauncherScript.BlowUpAllPopcorns() ) {
			    transform.parent.GetComponent<ObtainedPowerupsPanelScript>().RemovePowerup( this );			
			}
		}
		if ( powerupIcon.spriteName.CompareTo( "game_powerup_activateSpinner" ) == 0 ) {
		    if ( directorScript.bonusSpinnerPanelScript.ActivateSpinner() ) {
			    transform.parent.GetComponent<ObtainedPowerupsPanelScript>().RemovePowerup( this );				
			}
		}
	}
	
	public void TimeoutSelf() {
		// This gives a one-second span that ends now, so the check end > start in Update still
		// holds. The bar falls to zero once the clock reaches the current time.
		endTime = Time.time;
		startTime = endTime - 1.0f;
	}
	
	private void RemoveSelf() {
		removeSelf = true;
	}
	
	void Update () {
		// Removal is done here in Update rather than at the moment the flag is set. A slow-motion
		// panel restores normal time scale on the way out.
		if ( removeSelf ) {
			transform.parent.GetComponent<ObtainedPowerupsPanelScript>().RemovePowerup( this );
			// Remove any special set conditions
			if ( powerupIcon.spriteName.CompareTo( "game_powerup_slowmotion" ) == 0 ) {
				Time.timeScale = 1.0f;
			}
			return;
		}
		// For example, with a start of 20, an end of 30 and a clock of 25, the bar shows 1 - 5/10
		// = 0.5.
		slider.sliderValue = 1.0f - ( ( ( directorScript.pausePanelScript.GetTime() - startTime ) ) / ( endTime - startTime ) );
		if ( powerupIcon.spriteName.CompareTo( "game_powerup_slowmotion" ) == 0 ) {
			Time.timeScale = 0.5f;
		}
		if ( powerupIcon.spriteName.CompareTo( "game_powerup_frenzy" ) == 0 ) {
			directorScript.wallFlowerScript.PreformFrenzyRotation();
		}
		if ( endTime > startTime )	 {
			// The flag makes the effect-ending calls and the animation run only once, even though
			// the bar stays at or below zero on later frames.
			if ( ( slider.sliderValue <= 0.0f ) &&
				 !transitioningToRemoval ) {
				if ( powerupIcon.spriteName.CompareTo( "game_powerup_frenzy" ) == 0 ) {
					directorScript.kernelLauncherScript.StartFrenzyMode( false );
				}
				if ( powerupIcon.spriteName.CompareTo( "game_powerup_x2" ) == 0 ) {
					directorScript.scorePanelScript.Endx2Score();
				}
				if ( powerupIcon.spriteName.CompareTo( "game_powerup_slowmotion" ) == 0 ) {
					directorScript.cameraFlashScript.CameraFlashOut();
					directorScript.wallFlowerScript.EndSlowmotionWallpaper();
				}
				if ( powerupIcon.spriteName.CompareTo( "game_powerup_finger" ) == 0 ) {
					directorScript.kernelLauncherScript.FingerPowerupOut();
				}
				animation.Play();
				transitioningToRemoval = true;
			}
		}
	}
}
