/*
 * Runs a round of the popcorn game. It pools kernels, popcorn and shake coins, launches shot
 * groups of kernels built from prefabs, counts down the round timer and ends the game once time is
 * up and the field is empty. Update does nothing while started is false; Reset clears that flag
 * and AddSecondsToGameTimer sets it. Update then chooses between frenzy transitions, frenzy
 * spawning and normal play. A tutorial state machine steps through tutorialMode, with paired Start
 * and End methods that freeze and restore the time scale and toggle labels. Bomb popping,
 * perfect-shot streaks and laser targeting of burnt kernels also run here.
 */
using UnityEngine;
using System.Collections;

public class KernelLauncherScript : MonoBehaviour {
	public MicrowaveTimerTextScript microwaveTimerText;

	public DirectorScript directorScript;

	/// <summary>
	/// Range for the upward launch speed of kernels spawned one at a time during frenzy; their
	/// sideways speed is random between -1 and 1.
	/// </summary>
	public float minFrenzyKernelLaunchVel;
	public float maxFrenzyKernelLaunchVel;

	public UILabel shotPrefabLabel;

	public PoppedCornScript regularPopcornPrefabActual;
	public PoppedCornScript regularPopcornPrefabIPhone;

	public KernelScript regularKernelPrefabActual;
	public KernelScript regularKernelPrefabIPhone;

	/// <summary>
	/// Filled in Start from the iPhone or regular value, depending on the director's IsIphone
	/// check.
	/// </summary>
	[HideInInspector]
	public float kernelColliderRaidus;
	
	public float kernelColliderRaidusIPhone;
	public float kernelColliderRadiusRegular;

	[HideInInspector]
	public float popcornColliderRadius;
	public float popcornColliderRadiusIPhone;
	public float popcornColliderRadiusRegular;

	public GameObject[] PoppedCornPrefabs;

	public GameObjectPool kernelPool;
	public GameObjectPool popcornPool;
	public GameObjectPool shakeCoinPool;

	public Transform laserOrigin1;
	public Transform laserOrigin2;

	/// <summary>
	/// Delay in seconds between the field being cleared and the next shot group. While a group is
	/// in play, countDownTillNextLaunch holds float.MaxValue.
	/// </summary>
	public float TimeBetweenLaunches;
	float countDownTillNextLaunch;

	private Object[] shotPrefabs;

	public GameObject shakeCoinPrefab;

	/// <summary>
	/// Start builds the popcorn pool from this choice, so the prefab is picked once, when the pool
	/// is created.
	/// </summary>
	public PoppedCornScript regularPopcornPrefab() {
		if ( directorScript.IsIphone() ) {
			return regularPopcornPrefabIPhone;
		} else {
			return regularPopcornPrefabActual;
		}
	}


	public KernelScript regularKernelPrefab() {
		if ( directorScript.IsIphone() ) {
			return regularKernelPrefabIPhone;
		} else {
			return regularKernelPrefabActual;
		}
	}

	// Use this for initialization
	void Start () {
		// Loads every shot group under Resources/Prefabs/ShotGroups; after the tutorial, each
		// launch picks one of them at random.
		shotPrefabs = Resources.LoadAll("Prefabs/ShotGroups");
		
		// The pools are created here with sizes 130, 30 and 5, replacing any pools assigned in the
		// inspector.
		kernelPool = new GameObjectPool(regularKernelPrefab().gameObject, 130);
		popcornPool = new GameObjectPool(regularPopcornPrefab().gameObject, 30);
		shakeCoinPool = new GameObjectPool(shakeCoinPrefab, 5);

		if ( directorScript.IsIphone() ) {
			kernelColliderRaidus = kernelColliderRaidusIPhone;
			popcornColliderRadius = popcornColliderRadiusIPhone;
		} else {
			kernelColliderRaidus = kernelColliderRadiusRegular;
			popcornColliderRadius = popcornColliderRadiusRegular;
		}

		// Reset must run after the pools exist, because it clears their active objects.
		Reset();
	}

	// Resets all values to start a new game
	public void Reset ( ) {
		isFingerPowerupMode = directorScript.obtainedPowerupsScript.HasPowerup("game_powerup_finger");
		perfectShotPopCount = 0;
		TransitioningToNormalMode = false;
		TransitioningToFrenzyMode = false;
		WasFrenzyMode = false;
		started = false;
		// The first shot group waits GameStartPauseSeconds; later groups use TimeBetweenLaunches.
		countDownTillNextLaunch = GameStartPauseSeconds;

		numKernelsSpawned = 0;
		
		kernelBeingLased = null;
		
		gameTimeRemaining = roundLength;
		// Example: a roundLength of 60 with the duration upgrade owned gives an 80 second round.
		if ( EncryptedPlayerPrefs.GetInt( DirectorScript.UPGRADES.INCREASED_GAME_DURATION.ToString(), 0) > 0 ) {
			gameTimeRemaining += 20f;
		}
		microwaveTimerText.Reset();

		directorScript.frenzyPanelScript.MoveIntoPosition(false);

		// Until EndTutorialCompleteText stores TutorialShown as 1, each new game restarts the
		// tutorial from its first step.
		if ( EncryptedPlayerPrefs.GetInt("TutorialShown", 0) == 0 ) {
			tutorialMode = TutorialMode.Show2KernelsAnd1BurntTutorial;
			FlurryAndroid.logEvent("ShowingTutorial");
		} else {
			tutorialMode = TutorialMode.TutorialFinished;
		}

		if ( blurPlaneFadeInScript.gameObject.activeSelf ) {
			blurPlaneFadeInScript.FadeOut(null);
		}

		// Remove active kernels ad popcorns from the scene
		object[] activeKernels = kernelPool.activeObjects.ToArray();
		foreach ( GameObject kernel in activeKernels ) {
			kernel.GetComponent<KernelScript>().RemoveSelf();
		}
		
		object[] activePopcorns = popcornPool.activeObjects.ToArray();
		foreach ( GameObject popcorn in activePopcorns ) {
			popcorn.GetComponent<PoppedCornScript>().RemoveSelf();
		}
		
		object[] activeShakeCoins = shakeCoinPool.activeObjects.ToArray();
		foreach ( GameObject activeCoin in activeShakeCoins ) {
			activeCoin.GetComponent<ShakeCoinScript>().RemoveSelf();
		}
	}

	/// <summary>
	/// A shot counts as perfect when multiplier reaches the number of unburnt kernels in the last
	/// shot group, or reaches ScoreLabelScript.minMultiplier; if numKernelsSpawned is 0, any
	/// multiplier counts. A perfect shot extends perfectShotPopCount and, with sound on, plays
	/// combo clip 0, 1, 2 or 3 for streaks 1–2, 3–4, 5–6 and 7 or more. A miss resets the streak to
	/// 0.
	/// </summary>
	public int CheckAndUpdateNumPerfectBounsMul (int multiplier, out bool wasPerfect ) {
		if( multiplier >= numKernelsSpawned || multiplier >= ScoreLabelScript.minMultiplier ) {

			directorScript.wallFlowerScript.ScaleUpOnce();

			++perfectShotPopCount;
			wasPerfect = true;
			if( directorScript.settingsSfxButtonScript.sfxEnabled ) {
				if( perfectShotPopCount >= 1 && perfectShotPopCount <= 2 ) {
					directorScript.microwaveScript.audio.PlayOneShot(directorScript.comboClips[0]);
				}
				if( perfectShotPopCount >= 3 && perfectShotPopCount <= 4 ) {
					directorScript.microwaveScript.audio.PlayOneShot(directorScript.comboClips[1]);
				}
				if( perfectShotPopCount >= 5 && perfectShotPopCount <= 6 ) {
					directorScript.microwaveScript.audio.PlayOneShot(directorScript.comboClips[2]);
				}
				if( perfectShotPopCount >= 7 ) {
					directorScript.microwaveScript.audio.PlayOneShot(directorScript.comboClips[3]);
				}
			}
		} else {
			perfectShotPopCount = 0;
			wasPerfect = false;
		}

		// The bonus depends only on the streak length: 3 gives 15, 4 gives 0, 5 gives 20, 6 gives
		// 0, and 7 or more gives 30 on every further perfect shot.
		if( perfectShotPopCount == 3 ) {
			return 15;
		}
		if( perfectShotPopCount == 5 ) {
			return 20;
		}
		if( perfectShotPopCount >= 7 ) {
			return 30;
		}

		return 0;
	}

	public void ShowConnectCornsTutorialText ( bool show ) {
		blurPlaneFadeInScript.UnregisterCallbackOnFinishFadeIn(ShowConnectCornsTutorialText);
		tutorialConnectText.gameObject.SetActive(show);
	}

	/// <summary>
	/// StartTwoKernelsAnd1BurntTutorial registers this as the blur plane's fade-in callback. It
	/// unregisters itself, shows the pop label and freezes time until
	/// TwoKernelsAnd1BurntTutorialFinished sets the time scale back to 1.
	/// </summary>
	public void ShowPopCornsTutorialText ( bool show ) {
		blurPlaneFadeInScript.UnregisterCallbackOnFinishFadeIn(ShowPopCornsTutorialText);
		tutorialPopLabel.gameObject.SetActive(show);
		directorScript.pausePanelScript.SetTimeScale(0f);
	}

	/// <summary>
	/// Acts only while the blur plane is inactive, so repeated calls while it is showing do
	/// nothing. It lowers the NGUI camera depth to 0.5 for the tutorial, and
	/// EndTutorialFadeOutComplete later sets it to 2.
	/// </summary>
	public void StartTwoKernelsAnd1BurntTutorial() {
		if( !blurPlaneFadeInScript.gameObject.activeSelf ) {
			bool skip = false;
			directorScript.RestartConnectionAnimation(ref skip);

			directorScript.nguiCamera.depth = 0.5f;

			blurPlaneFadeInScript.Reset(blurPlaneFadeInScript.transparentMaterial);
			blurPlaneFadeInScript.RegisterCallbackOnFinishFadeIn(ShowPopCornsTutorialText);
		}
	}
	
	public void TwoKernelsAnd1BurntTutorialFinished() {
		directorScript.pausePanelScript.SetTimeScale(1f);
		tutorialMode = TutorialMode.TransitioningToButterTutorial;
		tutorialPopLabel.gameObject.SetActive(false);
	}
	
	public void StartButterTutorial() {
		tutorialMode = TutorialMode.ShowButterTutorial;
		directorScript.pausePanelScript.SetTimeScale(0f);
		tutorialButterText.gameObject.SetActive(true);
	}

	public void EndButterTutorial() {
		directorScript.pausePanelScript.SetTimeScale(1f);
		tutorialMode = TutorialMode.ShowComboTutorial;
		tutorialButterText.gameObject.SetActive(false);
	}

	public void StartComboTutorial() {
		directorScript.pausePanelScript.SetTimeScale(0f);
		tutorialConnectText.gameObject.SetActive(true);
	}

	public void EndComboTutorial() {
		tutorialMode = TutorialMode.TransitioningToShakeCoinTutorial;
		// The timer is armed here but counts down in Update only after EndShakeCoinTutorial sets
		// TransitioningToTutorialComplete; when it runs out, Update starts the spinner tutorial
		// text.
		shakeCoinTutorialTransitionTime = ShakeCoinTutorialTransitionTime;		
		directorScript.pausePanelScript.SetTimeScale(1f);
		tutorialConnectText.gameObject.SetActive(false);
	}

	public void StartShakeCoinTutorial() {
		tutorialMode = TutorialMode.ShowShakeCoinTutorial;
		directorScript.pausePanelScript.SetTimeScale(0f);
		tutorialShakeCoinText.gameObject.SetActive(true);
	}

	public void EndShakeCoinTutorial() {
		tutorialMode = TutorialMode.TransitioningToTutorialComplete;
		directorScript.pausePanelScript.SetTimeScale(1f);
		tutorialShakeCoinText.gameObject.SetActive(false);
	}

	public void StartSpinnerTutorialText() {
		tutorialMode = TutorialMode.ShowSpinnerTutorialText;
		directorScript.pausePanelScript.SetTimeScale(0f);

		spinnerTutorialTextScript.ShowSpinnerTutorialText();
	}

	/// <summary>
	/// ActivateSpinnerButtonScript calls this after a spin starts during the spinner tutorial. The
	/// completion text follows 3.5 seconds later through Invoke.
	/// </summary>
	public void EndSpinnerTutorialText() {
		directorScript.pausePanelScript.SetTimeScale(1f);
		spinnerTutorialTextScript.gameObject.SetActive(false);
		Invoke("StartTutorialCompleteText", 3.5f);
		directorScript.RemoveTutorialFinger();
	}

	public void StartTutorialCompleteText ( ) {
		Vector3 pos = directorScript.activateSpinnerButtonScript.transform.parent.localPosition;
		pos.z = 0f;
		directorScript.activateSpinnerButtonScript.transform.parent.localPosition = pos;

		tutorialMode = TutorialMode.ShowTutorialFinishedText;
		directorScript.pausePanelScript.SetTimeScale(0f);
		tutorialFinishedTextScript.ShowTutorialFinishedText();
	}

	/// <summary>
	/// Marks the tutorial as shown so Reset skips it next game, and reports TUTORIAL_MASTER at the
	/// default progress of 100. The blur plane fades out only if it is active, with
	/// EndTutorialFadeOutComplete as the callback.
	/// </summary>
	public void EndTutorialCompleteText () {
		EncryptedPlayerPrefs.SetInt("TutorialShown", 1);

		directorScript.gameCenterManagerScript.ReportAchievement(GameCenterManagerScript.Achievements.TUTORIAL_MASTER);

		tutorialMode = TutorialMode.TutorialFinished;
		directorScript.pausePanelScript.SetTimeScale(1f);

		if ( blurPlaneFadeInScript.gameObject.activeSelf ) {
			blurPlaneFadeInScript.FadeOut(EndTutorialFadeOutComplete);
		}
	}

	public void EndTutorialFadeOutComplete ( bool unused ) {
		directorScript.nguiCamera.depth = 2f;
		blurPlaneFadeInScript.RemoveSelf();
	}

	public float MinFrenzyKernelLaunchTime;
	public float MaxFrenzyKernelLaunchTime;
	float frenzyNextKernelLaunchTime;

	public float shakeCoinLaunchProbability;

	bool TransitioningToNormalMode;
	bool TransitioningToFrenzyMode;
	bool WasFrenzyMode;

	/// <summary>
	/// Passing true begins the move into frenzy: it adds the frenzy powerup, shows the frenzy
	/// panel, pauses the timer display and swaps in the frenzy decals. Passing false only swaps the
	/// decals back, because Update handles the return to normal play once frenzyPowerup is gone.
	/// </summary>
	public void StartFrenzyMode ( bool enterFrenzyMode ) {
		if ( enterFrenzyMode ) {
			TransitioningToFrenzyMode = true;
			directorScript.obtainedPowerupsScript.AddPowerup("game_powerup_frenzy", BonusSpinnerPanelScript.Powerups.FRENZY);
			directorScript.frenzyPanelScript.MoveIntoPosition(true);
			microwaveTimerText.PauseCountdown(true);
			directorScript.wallFlowerScript.SwapInFrenzyDecals(true);
		} else {
			directorScript.wallFlowerScript.SwapInFrenzyDecals(false);
		}
	}

	/// <summary>
	/// Frenzy counts as active while the powerup exists, while frenzy spawning runs
	/// (WasFrenzyMode), and while kernels left from frenzy are still clearing
	/// (TransitioningToNormalMode).
	/// </summary>
	public bool IsFrenzyMode() {
		return directorScript.obtainedPowerupsScript.frenzyPowerup != null || WasFrenzyMode || TransitioningToNormalMode;
	}

	/// <summary>
	/// Setting started here is what lets Update run the round.
	/// </summary>
	public void AddSecondsToGameTimer ( int numSeconds ) {
		PlayParticleTimerAddSecondsParticleEffect();

		microwaveTimerText.DisplayPlusSeconds(numSeconds);
		gameTimeRemaining += numSeconds;
		started = true;
	}

	private void PlayParticleTimerAddSecondsParticleEffect () {
		GameObject medalFXParticles = directorScript.MedalFXParticles;
		// Instantiates a new particle object on each call, offset by (1, 0, -1) from the timer
		// text.
		Instantiate(medalFXParticles, microwaveTimerText.transform.position + new Vector3(1f, 0f, -1f), medalFXParticles.transform.localRotation);
	}

	/// <summary>
	/// Kernels still waiting to be popped by the bomb. A non-empty list means a bomb is in
	/// progress.
	/// </summary>
	ArrayList kernelsToBePopped = new ArrayList();

	/// <summary>
	/// Returns false if a bomb is already running. Otherwise it queues every active kernel, pops
	/// the first one at once, and leaves Update to pop the rest, one every PopBombPopcornInterval.
	/// </summary>
	public bool BlowUpAllPopcorns () {

		// already popping, ignore request
		if ( kernelsToBePopped.Count > 0 ){
			return false;
		}

		foreach ( GameObject kernel in kernelPool.activeObjects ) {
			kernelsToBePopped.Add(kernel);
		}
		
		// The bomb is later scored against the unburnt kernel count of the last shot group.
		numBombPopcornsToPopForPerfect = numKernelsSpawned;
		numBombPopcornsPopped = 0;

		PopBombPopcorn();
		bombLastPopTime = directorScript.pausePanelScript.GetTime();

		if ( IsFrenzyMode() ) {
			directorScript.scorePanelScript.usedBombInFrenzyMode = true;
		}

		return true;
	}

	/// <summary>
	/// Pops the first queued kernel that is still active and not burnt, dropping skipped entries,
	/// so each call pops at most one. When the queue empties with a target pending, the bomb is
	/// scored once. Example: 5 kernels popped against numKernelsSpawned of 5 counts as perfect.
	/// Resetting the target to 0 stops later calls from Update from scoring again, and a target of
	/// 0 at the start means no score is spawned.
	/// </summary>
	private void PopBombPopcorn () {
		while ( kernelsToBePopped.Count > 0 ) {
			GameObject kernelToPop = (GameObject)kernelsToBePopped[0];
			if ( kernelToPop != null && kernelToPop.activeSelf && !kernelToPop.GetComponent<KernelScript>().isBurnt ) {
				kernelToPop.GetComponent<KernelScript>().Pop();
				directorScript.mainCameraScript.PlayBombPopAnim();
				kernelsToBePopped.RemoveAt(0);
				
				++numBombPopcornsPopped;
				lastBombPoppedKernelPosition = kernelToPop.transform.position;
				
				return;
			} else {
				kernelsToBePopped.RemoveAt(0);
			}
		}
		
		// The last kernel has popped
		if ( kernelsToBePopped.Count <= 0 && numBombPopcornsToPopForPerfect > 0 ) {
			bool wasPerfect;
			int bonusMulForPercfect = CheckAndUpdateNumPerfectBounsMul(numBombPopcornsPopped, out wasPerfect);
			
			GameObject multiplierScorePointsLabelObject = directorScript.MultiplierScorePointsLabelPool.GetObject();
			directorScript.SpawnScoreItem ( multiplierScorePointsLabelObject , numBombPopcornsPopped, lastBombPoppedKernelPosition, numBombPopcornsPopped, bonusMulForPercfect);
			
			numBombPopcornsToPopForPerfect = 0;
		}
	}

	float bombLastPopTime;
	Vector3 lastBombPoppedKernelPosition;
	public float PopBombPopcornInterval;
	int numBombPopcornsToPopForPerfect;
	int numBombPopcornsPopped;

	/// <summary>
	/// Reset sets this from whether game_powerup_finger is among the obtained powerups;
	/// FingerPowerupStart and FingerPowerupOut change it during play.
	/// </summary>
	[HideInInspector]
	public bool isFingerPowerupMode;

	public float FingerPowerupColliderMagnification;

	public void FingerPowerupStart() {
		isFingerPowerupMode = true;
	}

	public void FingerPowerupOut() {
		isFingerPowerupMode = false;
	}

	void PreformFingerPowerupColliderEnlarge(GameObject[] kernelsInScene, GameObject[] poppedCornsInScene ) {
	}

	public GameObject kernelBeingLased;

	/// <summary>
	/// Targets at most one kernel at a time. When no kernel is being lased, the first burnt kernel
	/// in the list is lased and stored in kernelBeingLased. Reset clears that field.
	/// </summary>
	private void PreformLasing(ArrayList kernelsIn ) {
		if ( kernelBeingLased == null ) {
			foreach (GameObject kernelObject in kernelsIn ) {
				KernelScript kernelScript = kernelObject.GetComponent<KernelScript>();				
				if ( kernelScript.isBurnt ) {
					kernelBeingLased = kernelObject;
					kernelScript.Lase();

					break;
				}
			}
		}
	}

	/// <summary>
	/// The declaration order differs from the order the methods step through. The actual sequence
	/// is Show2KernelsAnd1Burnt, TransitioningToButter, ShowButter, ShowCombo,
	/// TransitioningToShakeCoin, ShowShakeCoin, TransitioningToTutorialComplete,
	/// ShowSpinnerTutorialText, ShowTutorialFinishedText, then TutorialFinished.
	/// </summary>
	public enum TutorialMode {
		TutorialFinished,
		Show2KernelsAnd1BurntTutorial,
		TransitioningToButterTutorial,
		ShowButterTutorial,
		TransitioningToShakeCoinTutorial,
		ShowShakeCoinTutorial,
		ShowComboTutorial,
		ShowSpinnerTutorialText,
		TransitioningToTutorialComplete,
		ShowTutorialFinishedText
	};

	public TutorialMode tutorialMode;
	public UILabel tutorialPopLabel;
	public UILabel tutorialConnectText;
	public UILabel tutorialButterText;
	public UILabel tutorialShakeCoinText;
	public SpinnerTutorialTextScript spinnerTutorialTextScript;
	public TutorialFinishedTextScript tutorialFinishedTextScript;
	public BlurPlaneFadeInScript blurPlaneFadeInScript;

	public float GameStartPauseSeconds;

	public bool started = false;
	public float roundLength;
	/// <summary>
	/// Seconds left in the round, reduced by the pause panel's delta time so it stops while the
	/// game is paused.
	/// </summary>
	float gameTimeRemaining;
	
	/// <summary>
	/// Counts only the unburnt kernels of the most recent shot group; burnt kernels are launched
	/// but not counted.
	/// </summary>
	public int numKernelsSpawned = 0;

	public int perfectShotPopCount = 0;

	public float ShakeCoinTutorialTransitionTime;
	float shakeCoinTutorialTransitionTime;

	// Update is called once per frame
	void Update () {
		if ( started ) {

			// Paces the bomb by pause-panel time. When no bomb is queued, the call does nothing.
			if ( directorScript.pausePanelScript.GetTime() - bombLastPopTime > PopBombPopcornInterval ) {
				PopBombPopcorn();
				bombLastPopTime = directorScript.pausePanelScript.GetTime();
			}

			// confirm that we're actually ready to perform tthis animation
			if ( perfectShotPopCount >= 3 && QualitySettings.GetQualityLevel() >= 1 ) {
				directorScript.wallFlowerScript.PreformPerfectShotMultiplierRotation();
			}


			if( directorScript.obtainedPowerupsScript.laserPowerup != null ) {
				PreformLasing(kernelPool.activeObjects);
			}

			// While kernels remain during a move into or out of frenzy, nothing spawns and the
			// round timer does not run.
			if ( TransitioningToFrenzyMode && kernelPool.activeObjects.Count > 0 ) {
				// slow lingering fade frenzy transition
			} else if ( TransitioningToNormalMode && kernelPool.activeObjects.Count > 0 ) {
				// regular transition
			} else if ( directorScript.obtainedPowerupsScript.frenzyPowerup ) {
				frenzyNextKernelLaunchTime -= directorScript.pausePanelScript.GetDeltaTime();
				if ( frenzyNextKernelLaunchTime < 0f ) {
					// Example: with Min 0.2 and Max 0.5, a new kernel appears every 0.2 to 0.5
					// seconds, up to 2.5 units either side of the launcher.
					frenzyNextKernelLaunchTime = Random.Range(MinFrenzyKernelLaunchTime, MaxFrenzyKernelLaunchTime);
					GameObject spawnedKernelObject = kernelPool.GetObject();
					spawnedKernelObject.transform.position = transform.position + Vector3.right * Random.Range(-2.5f, 2.5f);
					KernelScript kernelScript = spawnedKernelObject.GetComponent<KernelScript>();
					kernelScript.isBurnt = false;
					kernelScript.launchDelayTime = 0f;
					kernelScript.launchVel = new Vector3 ( Random.Range(-1f, 1f), Random.Range(minFrenzyKernelLaunchVel, maxFrenzyKernelLaunchVel), 0f);
					kernelScript.Reset();
				}
				// The first frenzy tick ends the move into frenzy and sets WasFrenzyMode, which
				// the else branch uses to detect the end of frenzy.
				TransitioningToFrenzyMode = false;
				WasFrenzyMode = true;
			} else {

				// We just transitioned
				if ( WasFrenzyMode ) {
					// Runs for one frame after frenzy ends. TransitioningToNormalMode then holds
					// the timer until the leftover kernels are gone, and the next pass clears it.
					WasFrenzyMode = false;
					TransitioningToFrenzyMode = false;
					TransitioningToNormalMode = true;
					directorScript.frenzyPanelScript.MoveIntoPosition(false);
				} else {
					TransitioningToNormalMode = false;

					gameTimeRemaining -= directorScript.pausePanelScript.GetDeltaTime();
					// Once time runs out, the end sound is called on every frame, and new launches
					// are skipped by the return. GameOver fires only when no kernels or popcorn
					// remain, so the round ends after the field clears.
					if ( gameTimeRemaining < 0 ) {
						directorScript.microwaveScript.PlayEndSound();
						// all kernels and popcorns have been popped, end the game
						if ( kernelPool.activeObjects.Count < 1 && popcornPool.activeObjects.Count < 1 ) {
							directorScript.GameOver();
							started = false;
						}
						microwaveTimerText.SetTime(0);
						return;
					}
					// Rounds up for display, so 0.2 seconds left shows as 1.
					microwaveTimerText.SetTime((int)Mathf.Ceil(gameTimeRemaining));

					microwaveTimerText.PauseCountdown(false);

					// && binds tighter than ||. After the tutorial, a coin is rolled on each frame
					// with shakeCoinLaunchProbability; during the shake-coin transition, a coin is
					// forced once the field is empty. Either way, at most one coin is active at a
					// time, and none spawns during a bonus roll or a pause.
					if ( Random.Range ( 0.0f, 1.0f ) < shakeCoinLaunchProbability
					     && tutorialMode == KernelLauncherScript.TutorialMode.TutorialFinished ||
					    (tutorialMode == KernelLauncherScript.TutorialMode.TransitioningToShakeCoinTutorial 
					    && popcornPool.activeObjects.Count < 1 && kernelPool.activeObjects.Count < 1)) {
						if ( shakeCoinPool.activeObjects.Count < 1 && ! directorScript.bonusSpinnerPanelScript.BonusRollStarted() && ! directorScript.pausePanelScript.isPaused() ) {
							Vector3 spawnPositionMin = directorScript.popcornCamera.ViewportToWorldPoint(new Vector3(0.2f, 1f, 1.5f));
							Vector3 spawnPositionMax = directorScript.popcornCamera.ViewportToWorldPoint(new Vector3(0.7f, 1f, 1.5f));
							float minWeight = Random.Range(0f, 1f);
							// Picks a random point between 20% and 70% of the viewport width along
							// its top edge. For example, minWeight 0.25 gives 0.25*0.2 + 0.75*0.7
							// = 0.575.
							Vector3 spawnPosition = spawnPositionMin * minWeight + spawnPositionMax * (1f - minWeight);

							GameObject spawnedShakeCoin = shakeCoinPool.GetObject();
							spawnedShakeCoin.transform.position = spawnPosition;
							spawnedShakeCoin.GetComponent<ShakeCoinScript>().Reset();
							directorScript.scorePanelScript.numCoinsSpawned++;
						}
					}

					// remove countdown penalty if the user swiped all the kernels before finishing the last
					// shot group
					if ( kernelPool.activeObjects.Count < 1
					     && countDownTillNextLaunch > TimeBetweenLaunches
					     && popcornPool.activeObjects.Count < 1
					     && numKernelsSpawned > 0) {
						// After a launch the countdown sits at float.MaxValue, so the next group
						// comes TimeBetweenLaunches seconds after the field clears. The
						// numKernelsSpawned check keeps this from shortening the
						// GameStartPauseSeconds wait at the start of a game.
						countDownTillNextLaunch = TimeBetweenLaunches;
					}

					// we're transitioning, wait for the previous force popcorn to travel away
					// then we'll display the text down there
					if ( tutorialMode == TutorialMode.TransitioningToTutorialComplete) {
						shakeCoinTutorialTransitionTime -= directorScript.pausePanelScript.GetDeltaTime();

						if ( shakeCoinTutorialTransitionTime < 0f ) {

							StartSpinnerTutorialText();
						}
					}

					countDownTillNextLaunch -= directorScript.pausePanelScript.GetDeltaTime();
					if ( countDownTillNextLaunch < 0 ) {

						// In tutorial modes with no shot group, shotPrefab stays null and nothing
						// spawns. The countdown stays below zero, so a launch is attempted on each
						// frame until the mode changes.
						GameObject shotPrefab = null;
						
						if ( tutorialMode == TutorialMode.Show2KernelsAnd1BurntTutorial ) {
							shotPrefab = (GameObject)(Resources.Load("Prefabs/Tutorial/TutorialShotGroup2KernelsAnd1Burnt"));
						} else if ( tutorialMode == TutorialMode.ShowComboTutorial ) {
							shotPrefab = (GameObject)(Resources.Load("Prefabs/Tutorial/TutorialShotGroupCombo"));
						} else if ( tutorialMode == TutorialMode.TutorialFinished ) {
							// Random.Range with integers excludes the upper bound, so the index
							// runs from 0 to Length - 1.
							int randomIndex = Random.Range ( 0, shotPrefabs.Length );
							shotPrefab = (GameObject)shotPrefabs[randomIndex];
						}
						
						if ( shotPrefab != null ) {
							shotPrefabLabel.text = shotPrefab.name;

							// adjust for ipad
							float currAspect = directorScript.mainCameraScript.camera.aspect;
							float aspectFor4by3 = 4f/3f;
							// Scales the whole world x, launcher position plus offset. Example: a
							// 16:9 aspect of 1.778 divided by 1.333 gives 1.333, widening spread
							// by a third, while 4:3 gives 1 and leaves it unchanged.
							float differenceFromIdealXCoodinate = currAspect/aspectFor4by3;

							directorScript.DisassociateCurrentButterSplash();

							numKernelsSpawned = 0;
							// Each child of the shot prefab is a template. Its burnt flag, launch
							// velocity, angular velocity and delay are copied onto a pooled kernel
							// before Reset starts it.
							for ( int i = 0 ; i < shotPrefab.transform.childCount ; ++i ) {
								KernelScript kernelScript = shotPrefab.transform.GetChild(i).GetComponent<KernelScript>();

								KernelScript spawnedScript = kernelPool.GetObject().GetComponent<KernelScript>();

								Vector3 spawnPosition = transform.position + kernelScript.transform.localPosition;
								spawnPosition.x *= differenceFromIdealXCoodinate;

								spawnedScript.transform.position = spawnPosition;
								spawnedScript.isBurnt = kernelScript.isBurnt;
								spawnedScript.launchVel = kernelScript.launchVel;
								spawnedScript.launchAngVel = kernelScript.launchAngVel;
								spawnedScript.launchDelayTime = kernelScript.launchDelayTime;
								spawnedScript.Reset();

								if ( ! kernelScript.isBurnt ) {
									++numKernelsSpawned;
								}
							}

							directorScript.scorePanelScript.totalNumKernelsSpawned += numKernelsSpawned;

							// wait until all the kernels and the popcorn they popped have been destroyed
							countDownTillNextLaunch = float.MaxValue;
						}
					}
				}
			}
		}
	}
}
