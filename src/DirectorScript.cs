using UnityEngine;
using System.Collections;

/// <summary>
/// The hub of the game scene: holds the scene's scripts, prefabs and clips, reads the player's touch
/// in a round (connecting and popping kernels, buttering popcorn) and ends the round.
/// </summary>
public class DirectorScript : MonoBehaviour 
{
	public static DirectorScript instance;
	
	// Shop upgrades; each name is the EncryptedPlayerPrefs key that is 1 once bought.
	public enum UPGRADES
	{
		TWO_COIN_SPINNER_COST,
		INCREASED_GAME_DURATION,
		INCREASED_BONUS_DURATION
	}
	
	// Kernels connected by one touch, with a target icon on each and a connecting plane between
	// neighbours (plane i joins kernel i and i+1).
	public class KernelQueue
	{
		public ArrayList kernels = new ArrayList();
		public ArrayList targetIcons = new ArrayList();
		public ArrayList connectingPlanes = new ArrayList();
		public bool fading;
	}
	
	// Scene scripts
	public KernelLauncherScript kernelLauncherScript;
	public ScorePanelScript scorePanelScript;
	public MicrowaveScript microwaveScript;
	public PausePanelScript pausePanelScript;
	public PauseButtonScript pauseButtonScript;
	public SettingsMusicButtonScript settingsMusicButtonScript;
	public SettingsSfxButtonScript settingsSfxButtonScript;
	public ObtainedPowerupsPanelScript obtainedPowerupsScript;
	public MainCameraScript mainCameraScript;
	public ActivateSpinnerButtonScript activateSpinnerButtonScript;
	public BonusCoinPanelScript bonusCoinPanelScript;
	public BonusSpinnerPanelScript bonusSpinnerPanelScript;
	public WallFlowerScript wallFlowerScript;
	public WallColorOverlayScript wallColorOverlay;
	public FrenzyPanelScript frenzyPanelScript;
	public PlayLabelScript playLabelScript;
	public PopupPanelScript popupPanelScript;
	public GameCenterManagerScript gameCenterManagerScript;
	public CameraFlashScript cameraFlashScript;
	public MousePointerScript mousePointerScript;
	
	public Camera nguiCamera;
	public Camera popcornCamera;
	public GameObject UIRoot2D;
	public GameObject Enviroment;
	public GameObject MenuButtonParent;
	
	// Prefabs
	public GameObject FlyingPopcornPrefab;
	public GameObject MedalFXParticles;
	public GameObject KernelAddToQueueParticles;
	public GameObject KernelPopParticles;
	public GameObject ButterParticles;
	public GameObject ButterSplashPrefab;
	public GameObject MultiplierScorePointsLabelPrefab;
	public GameObject PlusOneScorePointsPanelPrefab;
	public GameObject TargetConnectingPlanePrefab;
	public GameObject TargetIconPrefab;
	public GameObject TutorialFingerPrefab;
	
	public Texture popcornTexture;
	public Texture butterTexture;
	
	// Sounds
	public AudioClip[] popSoundEffects;
	public AudioClip[] comboClips;
	public AudioClip[] laserGunLaseSfx;
	public AudioClip laserGunPower;
	public AudioClip burntKernelSfx;
	public AudioClip shakeCoinSfx;
	public AudioClip pauseSfx;
	public AudioClip startFrenzyClip;
	public AudioClip newHighScoreClip;
	public AudioClip gameOverBonusClip;
	public AudioClip butterSfx;
	// The effects channel: the second AudioSource, whose volume the SFX setting sets (the first is music).
	[HideInInspector]
	public AudioSource sfxAudio;
	public AudioHighPassFilter mainMenuHighPassFilter;
	public float MenuCutoffFreq;
	public float menuMusicVolume;
	public float gameplayMusicVolume;
	
	public int PopKernelPoints;
	public int ButterPopcornPoints;
	
	[HideInInspector]
	public bool MenuButtonOpening;
	
	[HideInInspector]
	public GameObjectPool KernelAddToQueueParticlePool, KernelPopParticlePool, butterParticlePool, butterSplashPool,
		MultiplierScorePointsLabelPool, PlusOneScorePointsPanelPool, TargetConnectingPlanePool, TargetIconPool;
	
	KernelQueue currentQueue;
	ArrayList kernelQueues = new ArrayList();
	ButterSplashScript currentButterSplash;
	GameObject tutorialFinger;
	
	void Awake()
	{
		instance = this;
		Application.targetFrameRate = 60;
		sfxAudio = GetComponents<AudioSource>()[1];
		
		KernelAddToQueueParticlePool = new GameObjectPool(KernelAddToQueueParticles, 10);
		KernelPopParticlePool = new GameObjectPool(KernelPopParticles, 20);
		butterParticlePool = new GameObjectPool(ButterParticles, 10);
		butterSplashPool = new GameObjectPool(ButterSplashPrefab, 3);
		MultiplierScorePointsLabelPool = new GameObjectPool(MultiplierScorePointsLabelPrefab, 5);
		PlusOneScorePointsPanelPool = new GameObjectPool(PlusOneScorePointsPanelPrefab, 10);
		TargetConnectingPlanePool = new GameObjectPool(TargetConnectingPlanePrefab, 20);
		TargetIconPool = new GameObjectPool(TargetIconPrefab, 20);
	}
	
	void Start()
	{
		settingsMusicButtonScript.Init();
		settingsSfxButtonScript.Init();
		// Both Inits read this flag, so it is set only after them.
		PlayerPrefs.SetInt("NotFirstAppOpen", 1);
		PlayerPrefs.Save();
	}
	
	void Update()
	{
		if (pausePanelScript.isPaused())
			return;
		
		if (kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowShakeCoinTutorial)
		{
			foreach (GameObject coin in kernelLauncherScript.shakeCoinPool.activeObjects)
			{
				if (coin.GetComponent<ShakeCoinScript>().HasBeenClicked())
				{
					kernelLauncherScript.EndShakeCoinTutorial();
					break;
				}
			}
		}
		
		// Nothing here uses game time, so touches work while the tutorial holds timeScale at 0.
		if (Input.GetMouseButton(0))
		{
			Vector3 touch = Input.mousePosition;
			touch.z = popcornCamera.WorldToScreenPoint(kernelLauncherScript.transform.position).z;
			mousePointerScript.MoveToPos(popcornCamera.ScreenToWorldPoint(touch));
			if (Input.GetMouseButtonDown(0))
				mousePointerScript.PlayClickParticles();
			if (kernelLauncherScript.started)
				TouchKernelsAndPopcorn(Input.mousePosition);
		}
		else
		{
			if (mousePointerScript.gameObject.activeSelf)
				mousePointerScript.Disable();
			if (currentQueue != null)
				ResolveQueue(currentQueue);
		}
		
		foreach (KernelQueue queue in kernelQueues)
			PlaceTargets(queue);
	}
	
	// True when the screen point, taken at the object's depth in the popcorn camera, is within radius.
	bool IsTouching(Vector3 screenPos, Vector3 worldPos, float radius)
	{
		screenPos.z = popcornCamera.WorldToScreenPoint(worldPos).z;
		return Vector3.Distance(popcornCamera.ScreenToWorldPoint(screenPos), worldPos) < radius;
	}
	
	void TouchKernelsAndPopcorn(Vector3 screenPos)
	{
		// In the first tutorial step kernels wait for the pop text, which freezes time.
		bool waitForPopText = kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.Show2KernelsAnd1BurntTutorial
			&& !kernelLauncherScript.tutorialPopLabel.gameObject.activeSelf;
		float kernelRadius = kernelLauncherScript.kernelColliderRaidus;
		if (kernelLauncherScript.isFingerPowerupMode)
			kernelRadius *= kernelLauncherScript.FingerPowerupColliderMagnification;
		
		foreach (GameObject kernelObject in kernelLauncherScript.kernelPool.activeObjects)
		{
			KernelScript kernel = kernelObject.GetComponent<KernelScript>();
			if (!waitForPopText && kernel.queueAddedTo == null && !kernel.HasBeenScored() && IsTouching(screenPos, kernel.transform.position, kernelRadius))
				AddToQueue(kernel);
		}
		
		foreach (GameObject popcornObject in kernelLauncherScript.popcornPool.activeObjects)
		{
			if (IsTouching(screenPos, popcornObject.transform.position, kernelLauncherScript.popcornColliderRadius))
			{
				popcornObject.GetComponent<PoppedCornScript>().Butter();
				if (kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowButterTutorial)
					kernelLauncherScript.EndButterTutorial();
			}
		}
	}
	
	void AddToQueue(KernelScript kernel)
	{
		if (currentQueue == null)
		{
			currentQueue = new KernelQueue();
			kernelQueues.Add(currentQueue);
		}
		kernel.AddToQueue(currentQueue);
		currentQueue.kernels.Add(kernel);
		
		GameObject icon = TargetIconPool.GetObject();
		icon.GetComponent<TargetIconScript>().Reset();
		currentQueue.targetIcons.Add(icon);
		if (currentQueue.kernels.Count > 1)
		{
			GameObject plane = TargetConnectingPlanePool.GetObject();
			plane.GetComponent<TargetConnectingPlaneScript>().Reset();
			currentQueue.connectingPlanes.Add(plane);
		}
		PlaceTargets(currentQueue);
	}
	
	// Icons sit on their kernels; each plane spans two neighbours along its local x axis.
	void PlaceTargets(KernelQueue queue)
	{
		for (int i = 0; i < queue.targetIcons.Count; i++)
		{
			Vector3 position = ((KernelScript)queue.kernels[i]).transform.position;
			((GameObject)queue.targetIcons[i]).transform.position = position;
			if (i > 0)
			{
				Vector3 previous = ((KernelScript)queue.kernels[i-1]).transform.position;
				Vector3 delta = position - previous;
				Transform plane = ((GameObject)queue.connectingPlanes[i-1]).transform;
				plane.position = (position + previous)/2;
				plane.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(delta.y, delta.x)*Mathf.Rad2Deg);
				plane.localScale = new Vector3(delta.magnitude, TargetConnectingPlanePrefab.transform.localScale.y, TargetConnectingPlanePrefab.transform.localScale.z);
			}
		}
	}
	
	static bool IsInQueue(KernelScript kernel, KernelQueue queue)
	{
		return kernel.gameObject.activeSelf && kernel.queueAddedTo == queue;
	}
	
	// The finger lifted: a burnt kernel in the queue spoils it, otherwise every kernel pops.
	void ResolveQueue(KernelQueue queue)
	{
		currentQueue = null;
		KernelScript burntKernel = null;
		int numKernels = 0;
		Vector3 lastPosition = Vector3.zero;
		foreach (KernelScript kernel in queue.kernels)
		{
			if (IsInQueue(kernel, queue))
			{
				numKernels++;
				lastPosition = kernel.transform.position;
				if (kernel.isBurnt)
					burntKernel = kernel;
			}
		}
		
		if (burntKernel != null)
		{
			burntKernel.Pop();
			scorePanelScript.numBurntPopcornsHit++;
			// The fade animation does not run in frozen tutorial time, so the queue goes at once.
			if (pausePanelScript.GetTimeScale() > 0)
			{
				queue.fading = true;
				foreach (GameObject icon in queue.targetIcons)
					icon.GetComponent<TargetIconScript>().PlayFadeToRedAnimation(queue);
				foreach (GameObject plane in queue.connectingPlanes)
					plane.GetComponent<TargetConnectingPlaneScript>().PlayFadeToRedAnimation(queue);
			}
			else
			{
				BreakQueue(queue, burntKernel);
			}
			return;
		}
		
		foreach (KernelScript kernel in queue.kernels)
		{
			if (IsInQueue(kernel, queue))
				kernel.Pop();
		}
		BreakQueue(queue, null);
		if (numKernels < 1)
			return;
		
		scorePanelScript.numPopped += numKernels;
		bool wasPerfect;
		int bonus = kernelLauncherScript.CheckAndUpdateNumPerfectBounsMul(numKernels, out wasPerfect);
		if (wasPerfect)
			microwaveScript.PlayComboAnim();
		// A pop this big earns the Combo Master bonus and the POPTASTIC achievement.
		if (numKernels >= ScoreLabelScript.minMultiplier)
		{
			scorePanelScript.poptasticAchieved = true;
			gameCenterManagerScript.ReportAchievement(GameCenterManagerScript.Achievements.POPTASTIC);
		}
		SpawnScoreItem(MultiplierScorePointsLabelPool.GetObject(), numKernels, lastPosition, numKernels, bonus);
		
		// A tutorial step goes on once its group has no kernel left to pop.
		foreach (GameObject kernelObject in kernelLauncherScript.kernelPool.activeObjects)
		{
			if (!kernelObject.GetComponent<KernelScript>().isBurnt)
				return;
		}
		if (kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.Show2KernelsAnd1BurntTutorial && kernelLauncherScript.tutorialPopLabel.gameObject.activeSelf)
			kernelLauncherScript.TwoKernelsAnd1BurntTutorialFinished();
		else if (kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowComboTutorial && kernelLauncherScript.tutorialConnectText.gameObject.activeSelf)
			kernelLauncherScript.EndComboTutorial();
	}
	
	/// <summary>
	/// Takes a queue apart without popping. A fading queue's icons and planes finish their animation
	/// and go back to their pools themselves.
	/// </summary>
	public void BreakQueue(KernelQueue queue, KernelScript kernel)
	{
		RemoveBurntKernelQueue(queue);
		if (queue.fading)
			return;
		foreach (GameObject icon in queue.targetIcons)
			TargetIconPool.ReturnObject(icon);
		foreach (GameObject plane in queue.connectingPlanes)
			TargetConnectingPlanePool.ReturnObject(plane);
		queue.targetIcons.Clear();
		queue.connectingPlanes.Clear();
	}
	
	// Every icon and plane of a faded queue calls this, so only the first call does anything.
	public void RemoveBurntKernelQueue(KernelQueue queue)
	{
		if (queue == null || !kernelQueues.Contains(queue))
			return;
		foreach (KernelScript kernel in queue.kernels)
		{
			if (kernel.queueAddedTo == queue)
				kernel.RemoveFromQueue();
		}
		kernelQueues.Remove(queue);
		if (currentQueue == queue)
			currentQueue = null;
	}
	
	Vector3 PopcornToNGUIPosition(Vector3 position)
	{
		return nguiCamera.ViewportToWorldPoint(popcornCamera.WorldToViewportPoint(position));
	}
	
	/// <summary>
	/// Shows a pooled score label at a popcorn-camera position. With a multiplier above 1 or a bonus,
	/// a flying popcorn also carries points x multiplier + bonus to the score star.
	/// </summary>
	public void SpawnScoreItem(GameObject item, int points, Vector3 position, int multiplier, int bonus)
	{
		if (item.transform.parent == null)
		{
			Vector3 scale = item.transform.localScale;
			item.transform.parent = UIRoot2D.transform;
			item.transform.localScale = scale;
		}
		item.transform.position = PopcornToNGUIPosition(position);
		Vector3 localPosition = item.transform.localPosition;
		localPosition.z = 0;
		item.transform.localPosition = localPosition;
		
		ScoreLabelScript scoreLabel = item.GetComponent<ScoreLabelScript>();
		if (scoreLabel != null)
			scoreLabel.SetPoints(points, multiplier, bonus);
		else
			item.GetComponent<ScorePlusPointsLabelScript>().SetPoints(points);
		
		if (multiplier > 1 || bonus > 0)
		{
			PoppedCornScript flyingPopcorn = ((GameObject)Instantiate(FlyingPopcornPrefab, position, Quaternion.identity)).GetComponent<PoppedCornScript>();
			flyingPopcorn.SetFlyingPoints(points*multiplier + bonus);
		}
	}
	
	// A splash that has started fading pays out on its own, so a new one takes over.
	public void AddButterSplash(Vector3 position)
	{
		if (currentButterSplash == null || !currentButterSplash.gameObject.activeSelf || currentButterSplash.timeToLive < 0)
		{
			currentButterSplash = butterSplashPool.GetObject().GetComponent<ButterSplashScript>();
			currentButterSplash.transform.position = PopcornToNGUIPosition(position);
			currentButterSplash.Reset();
		}
		currentButterSplash.AddButterSplash();
	}
	
	public void DisassociateCurrentButterSplash()
	{
		currentButterSplash = null;
	}
	
	public void PlayButterSfx()
	{
		if (settingsSfxButtonScript.sfxEnabled)
			sfxAudio.PlayOneShot(butterSfx);
	}
	
	// Below or beside the popcorn camera's view and moving away from it.
	public bool IsOutsideGameplayArea(Vector3 position, Vector3 velocity)
	{
		Vector3 viewportPos = popcornCamera.WorldToViewportPoint(position);
		return (viewportPos.y < 0 && velocity.y <= 0) || (viewportPos.x < 0 && velocity.x < 0) || (viewportPos.x > 1 && velocity.x > 0);
	}
	
	// A new round: queues, butter splash, powerups and spinner cleared.
	public void Reset()
	{
		foreach (KernelQueue queue in kernelQueues.ToArray())
			BreakQueue(queue, null);
		DisassociateCurrentButterSplash();
		obtainedPowerupsScript.Reset();
		bonusSpinnerPanelScript.Reset();
	}
	
	// Time is up and the field is empty: the panels go and the camera turns to the bag.
	public void GameOver()
	{
		scorePanelScript.MoveIntoPosition(false);
		bonusCoinPanelScript.MoveIntoPosition(false);
		activateSpinnerButtonScript.gameObject.SetActive(false);
		obtainedPowerupsScript.Reset();
		mainCameraScript.ZoomToBagShake();
	}
	
	// Called once the bag has counted its bonuses into the score, so the final score is known here.
	public void AskForReview(bool madeNewHighScore)
	{
		gameCenterManagerScript.postScoreToLeaderboard(scorePanelScript.GetCurrentPoints());
		if (madeNewHighScore)
			Debug.Log("Asking the player to review the app");
	}
	
	// Replays the pointing finger's gesture from its start, unless skip is set.
	public void RestartConnectionAnimation(ref bool skip)
	{
		if (!skip && tutorialFinger != null && tutorialFinger.animation != null)
		{
			tutorialFinger.animation[tutorialFinger.animation.clip.name].time = 0;
			tutorialFinger.animation.Play();
		}
	}
	
	// Called every frame while the finger points: it is made once and then only moved.
	public void SpawnButterFinger(Vector3 position)
	{
		if (tutorialFinger == null)
			tutorialFinger = (GameObject)Instantiate(TutorialFingerPrefab, position, TutorialFingerPrefab.transform.localRotation);
		tutorialFinger.transform.position = position;
	}
	
	public void RemoveTutorialFinger()
	{
		if (tutorialFinger != null)
			Destroy(tutorialFinger);
		tutorialFinger = null;
	}
	
	// NGUI's root scales the screen height to 2 units, so its scale gives the screen in NGUI units.
	public Vector2 GetEffectiveNGUIScreenSize()
	{
		float height = 2f/UIRoot2D.transform.localScale.y;
		return new Vector2(height*Screen.width/Screen.height, height);
	}
	
	public bool IsIphone()
	{
		return false;
	}
	
	public static bool AdvertisementsEnabled()
	{
		return true;
	}
	
	public void ShowAdMobBanner(bool show)
	{
		if (AdvertisementsEnabled())
			AdMob.showBanner(show);
	}
	
	// The pause panel's resume button (UIButtonMessage).
	public void ResumeGame()
	{
		pausePanelScript.MoveIntoPosition(false);
		pauseButtonScript.MoveIntoPosition(true);
	}
	
	// The pause panel's menu button (UIButtonMessage): the iris closes, the round is dropped behind it.
	public void BackToMenu()
	{
		pausePanelScript.irisScript.OpenIris(false, DropRoundBehindIris);
	}
	
	void DropRoundBehindIris(bool irisOpen)
	{
		pausePanelScript.irisScript.UnregisterMotionDoneCallback(DropRoundBehindIris);
		pausePanelScript.MoveIntoPosition(false);
		microwaveScript.Reset();
		kernelLauncherScript.Reset();
		Reset();
		scorePanelScript.Reset();
		activateSpinnerButtonScript.gameObject.SetActive(false);
		microwaveScript.OpenDoor(false);
		ShowAdMobBanner(true);
		mainCameraScript.ZoomBackToMainMenu(OpenIrisInMenu);
	}
	
	void OpenIrisInMenu(bool inGameplay)
	{
		mainCameraScript.UnregisterMotionDoneCallback(OpenIrisInMenu);
		pausePanelScript.irisScript.OpenIris(true, null);
	}
}
