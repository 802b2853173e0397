/*
 * Runs the end-of-round popcorn bag. After the director calls MoveIntoPosition and the intro
 * animation ends, the player drags the bag up and down for five seconds, and each down-then-up
 * swing adds points to a ShakePopcornIndicatorScript. When shaking time runs out, the bag eases
 * back to rest, flips, and hands the indicator its total; the indicator later calls
 * BeginShowAchievements, which starts a timed flip sequence revealing up to three achievement
 * spinners. Their points are then drained into the score panel, a high score is recorded, and a
 * tap sends the bag away through RemoveSelf. Update drives every stage from flags and timestamps,
 * and Reset restores them so the object can be shown again.
 */
using UnityEngine;
using System.Collections;

//The shake game thing
public class PopcornShakeBagScript : MonoBehaviour {
	private Vector3 origPosition;
	private Quaternion origRotation;
	
	public HighScoreLabelScript highScoreLabelScript;
	public TextMesh finalScoreText;
	public SpinnerSpriteScript[] SpinnerSprites;
	
	/// <summary>
	/// Filled by BeginShowAchievements and null before that; the reveal timeline reads entries 0 to
	/// 2 only after checking Count, casting each to ScorePanelScript.Achievement.
	/// </summary>
	private ArrayList awardedBonuses;
	
	private bool mousePressed;
	private Vector2 startMousePos;
	/// <summary>
	/// Set to Time.time on every held frame in shake mode, so after release it is the time of the
	/// last held frame, from which ReturnBagToNeutralPosition times the ease back.
	/// </summary>
	private float mouseLiftedTime;
	
	public int ShakePoints;//How many points for each shake?
	
	/// <summary>
	/// Rest pose for shaking, taken from the last frame of the intro clip; every drag offset and
	/// the ease back are applied relative to this pose and origRot.
	/// </summary>
	private Vector3 origPos;
	private Quaternion origRot;
	[HideInInspector]
	public DirectorScript directorScript;
	
	private float shakeModeDuration;//Seconds to shake for.
	/// <summary>
	/// Pixel offset from the previous held frame; each frame's dirY is measured against it.
	/// </summary>
	private float oldOffY;
	/// <summary>
	/// Last per-frame movement that was not negligible; its sign says whether the bag was last
	/// moving up or down.
	/// </summary>
	private float oldDirY;
	/// <summary>
	/// Offset where the bag last turned from moving up to moving down; an upward turn counts as a
	/// shake only if it is far enough from here.
	/// </summary>
	private float downOffY;
	
	/// <summary>
	/// float.MaxValue means no achievement reveal is running: Time.time minus it is negative, so
	/// Update skips the timeline.
	/// </summary>
	private float bagFlipStartTime;
	
	private Vector3 bagFlipCenterOffset;//This is the point that the bag will flip around.
	private Vector3 bagFlipCenterPos;//This is the point that the bag will flip around.
	
	public BlurPlaneFadeInScript blurPlaneFadeInScript;
	
	private bool introAnimationNotYetPlayed;
	private bool pointsNotFinishedTotaling = false;
	private float scoreAdditionDelay = 1.0f;//This many seconds until we will add points
	private bool transitioningToFinalDisplay = false;
	private bool transitioningToRemoval = false;
	private bool inShakeMode = false;
	
	/// <summary>
	/// Fraction of screen height: 0.1 on an 800-pixel screen means a swing must cover more than 80
	/// pixels to score.
	/// </summary>
	public float minShakeDistance;
	
	public int origDecreasePointsPerFrame;
	/// <summary>
	/// Points drained from each spinner per frame; starts at origDecreasePointsPerFrame and is
	/// doubled by a tap during totaling.
	/// </summary>
	private int decreasePointsPerFrame;
	
	private bool waitingForShakeIndicatorToComplete = false;
	private ShakePopcornIndicatorScript shakePopcornIndicatorScript;
	
	private bool bagDoneReturning = false;
	/// <summary>
	/// Seconds accumulated since the bag settled after shaking; this drives PreformBagInitialFlip.
	/// </summary>
	private float initialFlipTime = 0.0f;//How long since we spawned?
	
	public float ShakeFingerAppearTime;//How long should we wait before showing an indicator telling people how to play the game?
	private float timeNotShaking;
	private GameObject shakeFingerGameObject;
	
	public AudioClip shakeUpClip;
	public AudioClip shakeDownClip;
	public AudioClip addScoreClip;
	
	private int lastPrevValue;
	/// <summary>
	/// Two-slot ring buffer that DirYToRotOff averages to damp frame-to-frame jitter in the tilt.
	/// </summary>
	private float[] prevValues = new float[2];
	
	void Awake() {
		origPosition = transform.position;
		origRotation = transform.localRotation;
	}
	
    // Use this for initialization
    void Start() {
        // Start reuses Reset so the first appearance and every later one begin from the same
        // state.
        Reset();
    }
	
	//Similar to start but performs any neccessary resetting of instances variable so this object can appear again.
	void Reset()
	{
		highScoreLabelScript.Reset();
		introAnimationNotYetPlayed = true;
		decreasePointsPerFrame = origDecreasePointsPerFrame;
		
		// Keeps the achievement timeline idle until BeginShowAchievements sets a real start time.
		bagFlipStartTime = float.MaxValue;
		
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		// Shake mode ends when this count, reduced by Time.deltaTime in Update, reaches zero.
		shakeModeDuration = 5.0f;//Seconds to shake for.
		scoreAdditionDelay = 1.0f;
		timeNotShaking = 0;
		
				
		pointsNotFinishedTotaling = false;
		transitioningToFinalDisplay = false;
		transitioningToRemoval = false;
		inShakeMode = false;
		waitingForShakeIndicatorToComplete = false;
		bagDoneReturning = false;
		initialFlipTime = 0.0f;
		
		// Spinners are hidden and their bonusShown guards cleared, so the next round can show new
		// achievements.
		foreach (SpinnerSpriteScript spinnerSpriteScript in SpinnerSprites)
		{
			spinnerSpriteScript.Reset();
		}
	}
	
	//Take an Y offset dimension in pixels and convert it to a world position offset
	Vector3 OffYToPosOff(float offY) {
		// Half a world unit per full screen height: dragging 400 pixels on an 800-pixel screen
		// lifts the bag 0.25 units.
		return Vector3.up * offY * 0.5f / Screen.height;
	}
	
	//Take a Y delta dimension in pixels and convert it to a world rotation offset
	Quaternion DirYToRotOff(float dirY) {
		// Add the new data to the queue
	    lastPrevValue = (lastPrevValue + 1) % prevValues.Length;
	    // Overwrites the oldest slot; because this method changes the buffer, every call,
	    // including those from ReturnBagToNeutralPosition, shifts the average.
	    prevValues[lastPrevValue] = dirY;
		float newDir = 0;
		foreach (float theDir in prevValues) {
			newDir += theDir;
		}
		// Mean of the last two values: dirY values of 40 and 20 give 30.
		newDir = newDir / (float)prevValues.Length;
		
		// The average 30 gives Euler angles of (-0.3, -1.5, -1.5) degrees, so fast drags tilt the
		// bag against the motion.
		return Quaternion.Euler(new Vector3(0.2f, 1, 1) * newDir * -0.05f);
	}
		
		//Called by the DirectorScript when the bag should flyup and be used
	
	public void MoveIntoPosition()
	{
		// Playing the default clip brings the bag in; Update ignores shaking until it stops,
		// because introAnimationNotYetPlayed is now false but animation.isPlaying is true.
		animation.Play();
		inShakeMode = true;
		introAnimationNotYetPlayed = false;
		
		if (DirectorScript.AdvertisementsEnabled()) {
			// The int overload of Random.Range excludes its upper bound, so this yields 0 or 1 and
			// the request is made on about half the calls.
			int randomNum = Random.Range(0,2);//Admob advertisments should be used 50% of the time.
			if (randomNum >= 1)
			{
				AdMob.requestInterstital ("ADMOB_INTERSTITIAL_ID_1","ADMOB_INTERSTITIAL_ID_2");
			}
		}
    }

    void OnMouseUp()
	{
		// A tap during totaling doubles the drain, for example from 20 to 40 per frame; it is
		// computed from the original value, so repeated taps do not compound.
		if (transitioningToFinalDisplay && pointsNotFinishedTotaling)
		{
			decreasePointsPerFrame = origDecreasePointsPerFrame * 2;//When you touch the final score show point totaling you should speed up the point totaling
		}	

        // Once totaling has finished, a tap shows an ad if enabled, logs the shake count and score
        // as an analytics event, and starts removal.
        if (transitioningToFinalDisplay && !pointsNotFinishedTotaling)
		{
            Debug.Log ("Bag remove show advert");
            if ( DirectorScript.AdvertisementsEnabled() )
            {
                if (AdMob.isInterstitalReady())
                {
                    AdMob.displayInterstital();
                    Debug.Log("showing admob advert");
                }
                else
                {
                    Debug.Log("showing AdColony v4vc");
                    AdColony.OfferV4VC(false, "ADCOLONY_ZONE_ID");
                }
            }
            System.Collections.Generic.Dictionary<string,string> flurryHighscoreParam = new System.Collections.Generic.Dictionary<string,string>();
            flurryHighscoreParam.Add("ShakeBagScore", directorScript.scorePanelScript.numPopcornsShaken + "");
            flurryHighscoreParam.Add("Score", directorScript.scorePanelScript.GetCurrentPoints() + "");
            FlurryAndroid.logEvent("BagShaken", flurryHighscoreParam, false);

            RemoveSelf();
		}		
	}
		
	/// <summary>
	/// Switches the flags so the score addition and further taps stop, and Update waits for
	/// BagFlyOutAnim to end before calling Reset and deactivating the object.
	/// </summary>
	public void RemoveSelf()
	{
		transitioningToRemoval = true;
		transitioningToFinalDisplay = false;
		animation.Play("BagFlyOutAnim");
		if (blurPlaneFadeInScript.gameObject.activeSelf)
		{
			blurPlaneFadeInScript.RemoveSelf();
		}
		// Restores the scene objects, environment and banner that were hidden while the bag was on
		// screen.
		directorScript.mainCameraScript.EnableSceneObjects(true);
		
		if (shakePopcornIndicatorScript != null)
		{
			shakePopcornIndicatorScript.RemoveSelf();
		}
		if (shakeFingerGameObject != null)
		{
			GameObject.Destroy (shakeFingerGameObject);
		}
		directorScript.Enviroment.SetActive(true);
		directorScript.ShowAdMobBanner(true);
	}
	
	/// <summary>
	/// Fades the blur plane in from its opaque material; when the fade finishes,
	/// BlurPlaneFullyFadedIn hides the environment behind it, and RemoveSelf turns it back on.
	/// </summary>
	void DeployBlurPlane()
	{
		blurPlaneFadeInScript.Reset(blurPlaneFadeInScript.opaqueMaterial);
		blurPlaneFadeInScript.RegisterCallbackOnFinishFadeIn(BlurPlaneFullyFadedIn);
	}
	
	public void BlurPlaneFullyFadedIn(bool fadedIn)
	{
		directorScript.Enviroment.SetActive(false);
	}
	
	void ShakeSceneOnHit()
	{
		// Plays the pop animations on the camera and the microwave together.
		directorScript.mainCameraScript.PlayPopAnim();
		directorScript.microwaveScript.PlayPopAnim();
	}
	
	/// <summary>
	/// Swings the bag around bagFlipCenterPos: the rotated bagFlipCenterOffset keeps it at a fixed
	/// distance from that pivot, so it sweeps an arc instead of spinning in place.
	/// </summary>
	void PreformBagInitialFlip(float flipTime)
	{
		float halfTransionTime = 0.5f;
		float totalFlip = 1080;
		
		if (flipTime < halfTransionTime)
		{
			// SmoothStep eases the half-second swing: at 0.25 s the factor is 0.5 and the X angle
			// is 180.
			float swingFactor = Mathf.SmoothStep(0.0f, 1.0f, flipTime / halfTransionTime);

			transform.localRotation = Quaternion.Euler(new Vector3(90.0f + 180.0f * swingFactor, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
		}
		else
		{
			// 990 degrees is the same orientation as 270, where the swing ended, and as -90, where
			// the achievement timeline starts, so neither handover jumps.
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + totalFlip * 1.0f, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
			finalScoreText.text = "" + (directorScript.scorePanelScript.GetCurrentPoints());
		}
	}

	/// <summary>
	/// Timeline from BeginShowAchievements: score shown until 1 s, three full turns over 1–2 s,
	/// first bonus held until 2.5 s, turns over 2.5–3.5 s, second bonus until 4 s, turns over 4–5
	/// s, third bonus until 5.5 s, then totaling begins.
	/// </summary>
	void PreformAchievementDisplayAnimation(float flipTime)
	{
		float halfTransitonTime = 1.0f;
		float totalFlip = 1080;
		float transitonStart1 = 1.0f;
		float transitonStart2 = 2.5f;
		float transitonStart3 = 4.0f;
		float transitonStart4 = 5.5f;
		
		float inverseTotalFlip = 1080;
		
		if (flipTime < transitonStart1)
		{
			finalScoreText.text = "" + (directorScript.scorePanelScript.GetCurrentPoints());
		}
		else if (flipTime < transitonStart1 + halfTransitonTime)
		{
			// halfTransitonTime is 1, so the elapsed time within the phase is already the 0–1
			// input SmoothStep needs.
			float swingFactor = Mathf.SmoothStep(0.0f, 1.0f, flipTime - transitonStart1);
			
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + totalFlip * swingFactor, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
		}
		else if (flipTime < transitonStart2)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + totalFlip * 1.0f, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
			// ShowBonus is called on every frame of this window; the spinner's bonusShown flag
			// lets only the first call take effect.
			if (awardedBonuses.Count >= 1)
			{
				SpinnerSprites[0].ShowBonus((ScorePanelScript.Achievement)awardedBonuses[0]);
			}
		}
		else if (flipTime < transitonStart2 + halfTransitonTime)
		{
			float swingFactor = Mathf.SmoothStep(0.0f, 1.0f, flipTime - transitonStart2);
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + totalFlip * swingFactor, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
		}
		else if (flipTime < transitonStart3)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + totalFlip * 1.0f, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
			if (awardedBonuses.Count >= 2)
			{
				SpinnerSprites[1].ShowBonus((ScorePanelScript.Achievement)awardedBonuses[1]);
			}
		}
		else if (flipTime < transitonStart3 + halfTransitonTime)
		{
			float swingFactor = Mathf.SmoothStep(0.0f, 1.0f, flipTime - transitonStart3);
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + inverseTotalFlip * swingFactor, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
		}
		else if (flipTime < transitonStart4)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(-90.0f + totalFlip * 1.0f, 0.0f, 180.0f));
			transform.localPosition = bagFlipCenterPos + transform.localRotation * bagFlipCenterOffset;
			if (awardedBonuses.Count >= 3)
			{
				SpinnerSprites[2].ShowBonus((ScorePanelScript.Achievement)awardedBonuses[2]);
			}
		}
		else
		{
			// Returning the start time to float.MaxValue stops the timeline, and the two flags
			// hand control to PrefromAchievementScoreAddition.
			bagFlipStartTime = float.MaxValue;
			transitioningToFinalDisplay = true;
			pointsNotFinishedTotaling = true;
		}
	}

	
	private void PrefromAchievementScoreAddition()
	{
		// Uses the pause panel's delta, so the one-second wait before adding points is measured on
		// that clock.
		scoreAdditionDelay -= directorScript.pausePanelScript.GetDeltaTime();
		if (scoreAdditionDelay < 0.0f)
		{
			int pointsAquired = 0;
			// Each frame, every spinner gives up to decreasePointsPerFrame: a spinner with 250
			// points drained by 20 empties in 13 frames, the last giving 10.
			for (int i = 0;i < SpinnerSprites.Length;i++)
			{
				SpinnerSpriteScript spinnerSpriteScript = SpinnerSprites[i];
				pointsAquired += spinnerSpriteScript.DecreasePoints(decreasePointsPerFrame);
			}
			directorScript.scorePanelScript.AddPoints(pointsAquired);
			finalScoreText.text = "" + (directorScript.scorePanelScript.GetCurrentPoints());
			if (directorScript.settingsSfxButtonScript.sfxEnabled)
			{
				directorScript.microwaveScript.audio.PlayOneShot(addScoreClip);
			}
			
			// A frame that collects nothing means every spinner is empty, so the round is
			// finished; pointsNotFinishedTotaling going false stops further calls.
			if (pointsAquired <= 0)
			{
				FlurryAndroid.endTimedEvent("GameStart");
				pointsNotFinishedTotaling = false;
				// RecordHighScore's result decides both the review prompt and whether the
				// high-score label, sound and medal effect appear.
				bool madeNewHighscore = directorScript.playLabelScript.RecordHighScore();
				directorScript.AskForReview(madeNewHighscore);
				animation.Play("ShakeBagFinishedVertMoveAnim");
				if (madeNewHighscore)
				{
					highScoreLabelScript.Show();
					directorScript.microwaveScript.audio.PlayOneShot(directorScript.newHighScoreClip);
					// Places the medal effect 0.4 below the bag and moves it in z by 80% of the
					// bag mesh's vertical half-extent.
					Vector3 effectPosition = transform.localPosition + new Vector3(0.0f, -0.4f,
					                                                               -transform.FindChild("PopcornBagMesh").renderer.bounds.extents.y * 0.8f);
					GameObject prefabMedalFX =  (GameObject)Resources.Load("Prefabs/Particles/MedalFx");
					Instantiate (prefabMedalFX, effectPosition, Quaternion.identity);
				}
			}
		}
	}

	/// <summary>
	/// Called through the indicator's callback with null after its pop-out animation, so the string
	/// argument carries nothing.
	/// </summary>
	public void BeginShowAchievements(string unused)
	{		
		// Sets the start time that Update subtracts from Time.time to produce the timeline
		// position passed to PreformAchievementDisplayAnimation.
		bagFlipStartTime = Time.time;
		awardedBonuses = directorScript.scorePanelScript.ReturnThreeBestAchievements(directorScript.scorePanelScript.GetAchievements());
        System.Collections.Generic.Dictionary<string, string> flurryParam = new System.Collections.Generic.Dictionary<string, string>();
        if (awardedBonuses.Count > 0)
            flurryParam.Add("Achivement0", ((ScorePanelScript.Achievement)awardedBonuses[0]).displayName);
        if (awardedBonuses.Count > 1)
            flurryParam.Add("Achivement1", ((ScorePanelScript.Achievement)awardedBonuses[1]).displayName);
        if (awardedBonuses.Count > 2)
            flurryParam.Add("Achivement2", ((ScorePanelScript.Achievement)awardedBonuses[2]).displayName);
        FlurryAndroid.logEvent("AchievementsReceived", flurryParam, false);
		directorScript.microwaveScript.popcornBag = null;
		directorScript.microwaveScript.OpenDoor(false, false);
		
		waitingForShakeIndicatorToComplete = false;
		inShakeMode = false;
		// Once destroyed, the indicator reference compares equal to null under Unity's object
		// equality, which ends the settled-bag branch at the end of Update and so stops the
		// initial flip.
		Destroy(shakePopcornIndicatorScript.gameObject);
		
		directorScript.pauseButtonScript.MoveIntoPosition(false);
	}
	
	/// <summary>
	/// Eases the bag from its last dragged pose back to origPos and origRot; returns true while it
	/// moves and on the frame it snaps into place, then false once it has stayed there.
	/// </summary>
	private bool ReturnBagToNeutralPosition() {
		// Factor 5 makes the return take 0.2 s: 0.1 s after release gives 0.5, and SmoothStep
		// keeps the result within 0 to 1.
		float factor = (Time.time - mouseLiftedTime) * 5.0f;
		factor = Mathf.SmoothStep(0.0f, 1.0f, factor);
		bool poseUpdated;
		
		if (factor < 1.0f)
		{
			transform.position = factor * origPos + (1 - factor) * (origPos + OffYToPosOff(oldOffY));
			// Passing oldDirY also refills the averaging buffer with it, so the start pose of the
			// blend settles on that tilt.
			transform.localRotation = Quaternion.Slerp(origRot * DirYToRotOff(oldDirY), origRot, factor);
			bagDoneReturning = false;
			poseUpdated = true;
		}
		else
		{
			// The snap happens once and is reported as an update, so the caller treats the bag as
			// settled only from the following frame.
			if (!bagDoneReturning)
			{
				transform.position = origPos;
				transform.localRotation = origRot;
				bagDoneReturning = true;
				poseUpdated = true;
			}
			else
			{
				poseUpdated = false;
			}
		}
		return poseUpdated;
	}
	
    void Update() {
		// Returning here freezes the timeline, the score draining, the removal check and the input
		// handling while the game is paused.
		if (directorScript.pausePanelScript.isPaused()) return;//Don't do anything if we're paused

		
		// Negative while bagFlipStartTime is float.MaxValue, so the achievement timeline only runs
		// after BeginShowAchievements.
		float flipTime = Time.time - bagFlipStartTime;
		if (flipTime > 0)
		{
			PreformAchievementDisplayAnimation(flipTime);
		}
		
		if (transitioningToFinalDisplay && pointsNotFinishedTotaling)
		{
			PrefromAchievementScoreAddition ();
		}
		
		// The removal flag is set by RemoveSelf, and Reset clears it, so this cleanup runs once
		// after the fly-out clip ends.
		if (!animation.isPlaying && transitioningToRemoval)
		{//Full remove animation complete, remove from the scene.
			Reset ();
			directorScript.playLabelScript.MoveIntoPosition(true);
			gameObject.SetActive(false);
			directorScript.mainCameraScript.MoveMainMenuButtonsIntoPosition(true);
			// Offers the free-coins popup when the player has fewer coins than a bonus spin needs.
			if (directorScript.bonusCoinPanelScript.GetNumCoins() < directorScript.bonusCoinPanelScript.NumCoinsRequiredForBonusSpin())
			{
				directorScript.popupPanelScript.ShowPopup("Free Coins","You are running low on coins. Would you like to earn some free coins?","Earn Coins","No",PopupPanelScript.freeCoinsAcceptedCallback);
			}
		}
		
		// Input is read before the animation check below, so a release is still handled, through
		// OnMouseUp, while a clip is playing.
		if (Input.GetMouseButton(0))
		{
			if (Input.GetMouseButtonDown(0))
			{
	            // A new press makes offsets relative to this point and clears the previous swing's
	            // direction and turn point.
	            startMousePos = Input.mousePosition;
				mousePressed = true;
				oldOffY = 0;
				oldDirY = 0;
				downOffY = 0;
			}
		} else {
			// Calls OnMouseUp once on the frame the button is released after a press anywhere on
			// screen.
			if (mousePressed) {
				OnMouseUp();
			}
			mousePressed = false;
			downOffY = 0;
		}
		
		// Shaking, settling and the initial flip wait until the intro (or any) clip has stopped.
		if (animation.isPlaying || introAnimationNotYetPlayed)
		{
			return;
		}
		
		if (inShakeMode)
		{
			// The point totaller does not move into position on its own during shaking, so it is
			// moved in manually every frame.
			directorScript.scorePanelScript.MoveIntoPosition(false);//Point totaller doesn't move into position automatically, move it into position manually
			timeNotShaking += Time.deltaTime;
			// The help finger appears once the player has gone ShakeFingerAppearTime seconds
			// without a counted shake; a shake destroys it and resets the timer.
			if (timeNotShaking > ShakeFingerAppearTime && shakeFingerGameObject == null)
			{
				GameObject shakeTutorialFingerPrefab = (GameObject)Resources.Load("Prefabs/BagShakeMode/BagShakeHelpFinger");

				GameObject guiShakeFinger = NGUITools.AddChild(GameObject.Find("Anchor"), shakeTutorialFingerPrefab);
				guiShakeFinger.transform.localPosition = shakeTutorialFingerPrefab.transform.localPosition;
				shakeFingerGameObject = guiShakeFinger;
			}
			
			// The indicator is created the first time shake mode runs with no indicator, and is
			// reused until BeginShowAchievements destroys it.
			if (shakePopcornIndicatorScript == null)
			{
				GameObject shakePointTotalerPrefab = (GameObject)Resources.Load("Prefabs/BagShakeMode/ShakePopcornIndicator");
				GameObject shakePopcornIndicator = (GameObject)Instantiate(shakePointTotalerPrefab, directorScript.nguiCamera.transform.position + new Vector3(-1, 0, 0.1f), shakePointTotalerPrefab.transform.localRotation);
				shakePopcornIndicatorScript = shakePopcornIndicator.GetComponent<ShakePopcornIndicatorScript>();
			}
			
			// origPos.x being zero marks the rest pose as not yet captured; sampling the clip at
			// its full length gives the pose the intro ends on, even on the first shake frame.
			if (origPos.x == 0) {
				gameObject.SampleAnimation(animation.clip, animation.clip.length);
				origPos = transform.position;
				origRot = transform.localRotation;
			}
			
			shakeModeDuration -= Time.deltaTime;
			if (shakeModeDuration <= 0.0f)
			{
				inShakeMode = false;
				if (shakeFingerGameObject != null)
				{
					GameObject.Destroy(shakeFingerGameObject);
				}
			}
			
			if (mousePressed) {
				// offY is the total pixel drag since the press, and dirY is this frame's change;
				// positive means upward.
				float offY = (Input.mousePosition.y - startMousePos.y);
				float dirY = offY - oldOffY;
				transform.position = origPos + OffYToPosOff(offY);
				transform.localRotation = origRot * DirYToRotOff(dirY);
				
							// Are we shaking it at the moment?
				if (oldDirY < 0 && dirY > 0 && Mathf.Abs(offY - downOffY) > minShakeDistance * Screen.height) {
					shakePopcornIndicatorScript.AddPoints(ShakePoints);
					directorScript.scorePanelScript.numPopcornsShaken += 1;
					timeNotShaking = 0;
					
					if (shakeFingerGameObject != null)
					{
						GameObject.Destroy(shakeFingerGameObject);
					}
					if (directorScript.settingsSfxButtonScript.sfxEnabled)
					{
						directorScript.microwaveScript.audio.PlayOneShot(shakeUpClip);
						directorScript.microwaveScript.audio.PlayOneShot(directorScript.popSoundEffects[Random.Range(0,directorScript.popSoundEffects.Length)]);
					}
				}
				// Marks the top of a swing; the next upward turn is measured from this offset.
				if (oldDirY > 0 && dirY < 0) {
					if (directorScript.settingsSfxButtonScript.sfxEnabled)
					{
						directorScript.microwaveScript.audio.PlayOneShot(shakeDownClip);
					}
					downOffY = offY;
				}
				
				oldOffY = offY;
				// A still frame does not overwrite the last direction, so pausing mid-swing and
				// then reversing still counts as a turn.
				if (Mathf.Abs(dirY) > 0.001)
				{
				    oldDirY = dirY;
				}
				mouseLiftedTime = Time.time;
			} else {
				ReturnBagToNeutralPosition();
			}
		}
		else
		{
			// After shake time ends, nothing happens until the bag has fully settled, when
			// ReturnBagToNeutralPosition returns false; then the initial flip plays while the
			// indicator totals its points.
			if (shakePopcornIndicatorScript != null && !ReturnBagToNeutralPosition())
			{
				// Only on the first settled frame: the indicator starts totaling and the flip
				// pivot is fixed relative to the rest position.
				if (!waitingForShakeIndicatorToComplete)
				{
					shakePopcornIndicatorScript.TotalPoints(this);
					// The pivot lies 1.4 units in z in front of the bag, and the offset is rotated
					// with the bag, so it orbits that point.
					bagFlipCenterOffset = new Vector3(0.0f, -1.4f, 0.0f);
					bagFlipCenterPos = transform.position + new Vector3(0.0f, 0.0f, -1.4f);
				}
				
				waitingForShakeIndicatorToComplete = true;
				initialFlipTime += Time.deltaTime;
				PreformBagInitialFlip(initialFlipTime);
			}
		}
    }
}
