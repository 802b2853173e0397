/*
 * Runs the microwave that starts and ends a round. A tap or a call to StartGame closes the door,
 * and Update then moves through three stage flags, each waiting until no microwave animation is
 * playing: the door closes, then a short shake plays, then the hum starts, the camera zooms in,
 * the director's panels reset and the gameplay-started callback fires. OpenDoor reverses this by
 * playing the door-open clip and swapping the bag inside. A popped bag is moved into shake
 * position once that clip ends. An unpopped bag brings the play label back half a second later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MicrowaveScript : MonoBehaviour {
	public DirectorScript directorScript;
	public SettingsSfxButtonScript settingsSfxButtonScript;
	
	/// <summary>
	/// Seconds left until the play label moves back in, counted down every Update; float.MaxValue
	/// means nothing is scheduled.
	/// </summary>
	float timeTilTextFadeIn;
	
	/// <summary>
	/// Set when the popped bag is shown and cleared once the door-open clip has finished, which is
	/// when the bag is sent to its shake position.
	/// </summary>
	bool transitioningToShakeMode;
	/// <summary>
	/// Only one of these three stage flags is set at a time; each hands over to the next when no
	/// animation is playing.
	/// </summary>
	bool transitioningToGameplay;
	bool finalTransitioningToGameplay;
	bool finalFinalTransitioningToGameplay;
	public GameObject popcornBag;
	public GameObject popcornBagAfter;
	bool endSoundPlayed;
	/// <summary>
	/// The door-open clip's normalized time from the previous frame, used to notice when that time
	/// falls back.
	/// </summary>
	float oldDoorOpenTime;

	// Use this for initialization
	void Start () {
		timeTilTextFadeIn = float.MaxValue;
		transitioningToGameplay = false;
		finalTransitioningToGameplay = false;
	}
	
	/// <summary>
	/// The callback is combined with +=, so it stays registered after it fires and calling this
	/// twice adds it twice; a null argument adds nothing. Reset runs before the door closes so that
	/// any leftover popped bag is removed first.
	/// </summary>
	public void StartGame(Action<bool> gameplayStartedCallbackIn){
		gameplayStartedCallback += gameplayStartedCallbackIn;
	
		timeTilTextFadeIn = float.MaxValue;
		Reset();
		animation.Play("MicrowaveDoorClose");
		directorScript.playLabelScript.MoveIntoPosition(false);
		transitioningToGameplay = true;
		
		Dictionary<string, string> flurryEvent = new Dictionary<string, string>();
		flurryEvent.Add("NumCoins", directorScript.bonusCoinPanelScript.GetNumCoins().ToString());
		flurryEvent.Add("HighScore", PlayerPrefs.GetInt("HighScore", 0).ToString());
		FlurryAndroid.logEvent("GameStart", flurryEvent, true);
	}

	public void UnregisterGameplayStartedCallback(Action<bool> actionToUnregister){
		gameplayStartedCallback -= actionToUnregister;
	}
	
	public void OnMouseUp(){
		// Starts only from the idle menu state: no menu button opening, the launcher not running,
		// the microwave not animating, no popped bag in the scene and the camera at its menu
		// position.
		if(!directorScript.MenuButtonOpening && !directorScript.kernelLauncherScript.started && !transform.animation.isPlaying && GameObject.Find("popcornBag_after") == null && directorScript.mainCameraScript.transform.position == directorScript.mainCameraScript.menuPos){
			StartGame(null);
		}
	}
	
	public void PlayEndSound(){
		// Guarded so the hum stops and the end clip plays only once per round; Reset clears the
		// guard.
		if(!endSoundPlayed){

			endSoundPlayed = true;
			audio.Stop();
			
			if(directorScript.settingsSfxButtonScript.sfxEnabled){
				directorScript.sfxAudio.PlayOneShot(endGameSfx);
			}
		}
	}
	
	public void Reset(){
		audio.Stop();
		endSoundPlayed = false;
		GameObject bagAfter = GameObject.Find("popcornBag_after");
		if(bagAfter != null){
			bagAfter.GetComponent<PopcornShakeBagScript>().RemoveSelf();
		}
	}
	
	public void PlayPopAnim(){
		animation.Play("MicrowaveShortShakeAnim");
	}
	
	public void PlayComboAnim(){
		animation.Play("MicrowaveBigShakeAnim");
	}
	
	/// <summary>
	/// The play label is scheduled only for an unpopped bag with showPlayText set, e.g.
	/// OpenDoor(false) brings it in after 0.5 seconds.
	/// </summary>
	public void OpenDoor(bool showPuffedUpBag, bool showPlayText = true){

		animation.Play("MicrowaveDoorOpenAnim");
		if(!showPuffedUpBag && showPlayText){
			timeTilTextFadeIn = .5f;
		}
		
		SwitchPopcornBag(showPuffedUpBag);
	}
	
	/// <summary>
	/// The unpopped bag is destroyed and a fresh one loaded each time, while the popped bag is a
	/// scene object that is reused, never destroyed, and renamed so Find("popcornBag_after") can locate it.
	/// </summary>
	void SwitchPopcornBag(bool popped){
		// The reused popped bag is excluded so that it is never destroyed.
		if(popcornBag != null && popcornBag != popcornBagAfter){
			DestroyImmediate(popcornBag);
		}
		if(popped){
			popcornBagAfter.SetActive(true);
			popcornBag = popcornBagAfter;
			popcornBag.name = "popcornBag_after";
			transitioningToShakeMode = true;
		}else{
			GameObject bagBeforePrefab = (GameObject)Resources.Load("Prefabs/BagShakeMode/popcornBag_before");
			popcornBag = (GameObject)GameObject.Instantiate(bagBeforePrefab, bagBeforePrefab.transform.position, bagBeforePrefab.transform.localRotation);
			popcornBag.name = "popcornBag_before";
			popcornBag.transform.parent = transform;
			// Once the bag is parented, the prefab's world position is used as the offset from the
			// microwave.
			popcornBag.transform.localPosition = bagBeforePrefab.transform.position;
			popcornBag.transform.localScale = bagBeforePrefab.transform.localScale;
			popcornBag.transform.localRotation = bagBeforePrefab.transform.localRotation;
		}
	}
	
	public AudioClip doorCloseSfx;
	public AudioClip endGameSfx;
	
	void PlayDoorCloseSfx(){
		if(directorScript.settingsSfxButtonScript.sfxEnabled){
			directorScript.microwaveScript.audio.PlayOneShot(doorCloseSfx);
		}
	}
	
	System.Action<bool> gameplayStartedCallback;
	
	void Update(){
	
		if(!animation.isPlaying && transitioningToGameplay){
			animation.Play("MicrowaveShortShakeAnim");
			transitioningToGameplay = false;
			finalTransitioningToGameplay = true;
		}
		
		// Because these checks run in order within one Update, the frame that clears this stage
		// also passes the next check, so the hum and the zoom into gameplay start in the same
		// frame.
		if(!animation.isPlaying && finalTransitioningToGameplay){
			finalFinalTransitioningToGameplay = true;
			finalTransitioningToGameplay = false;
			
			if(settingsSfxButtonScript.sfxEnabled){
				audio.Play();
			}
		}
		
		if(!animation.isPlaying && finalFinalTransitioningToGameplay){
			directorScript.mainCameraScript.ZoomIntoGameplay();
			directorScript.kernelLauncherScript.Reset();
			directorScript.kernelLauncherScript.started = true;
			directorScript.Reset();		
			directorScript.bonusCoinPanelScript.Reset();		
			directorScript.scorePanelScript.Reset();		
			
			directorScript.bonusCoinPanelScript.MoveIntoPosition(true);
			directorScript.scorePanelScript.MoveIntoPosition(true);
			directorScript.pauseButtonScript.MoveIntoPosition(true);
	        directorScript.activateSpinnerButtonScript.gameObject.SetActive(true);
			
			// Always passes true, and subscribers stay registered until
			// UnregisterGameplayStartedCallback removes them.
			if(gameplayStartedCallback != null){
				gameplayStartedCallback(true);
			}
			
			finalFinalTransitioningToGameplay = false;
		}
		
		// The popped bag moves only after the door-open clip's normalized time drops below last
		// frame's value, as it does when the clip's time returns to 0.
		if((oldDoorOpenTime > animation["MicrowaveDoorOpenAnim"].normalizedTime) && transitioningToShakeMode){
			popcornBag.GetComponent<PopcornShakeBagScript>().MoveIntoPosition();
			transitioningToShakeMode = false;
		}

		oldDoorOpenTime = animation["MicrowaveDoorOpenAnim"].normalizedTime;
		
		// The countdown uses the pause panel's delta time. Subtracting from float.MaxValue leaves
		// it huge, so nothing fires until OpenDoor sets a real time.
		timeTilTextFadeIn -= directorScript.pausePanelScript.GetDeltaTime();
		
		if(timeTilTextFadeIn < 0){
			directorScript.playLabelScript.MoveIntoPosition(true);
			timeTilTextFadeIn = float.MaxValue;
		}
	}
}
