/*
 * Builds level 1 by creating its objects and wiring nearly all of them into one DirectorScript.
 * That covers the audio and clips, the prefabs from Assets, the popcorn camera, the NGUI root,
 * camera and anchor, the kitchen, the settings panel, the microwave and shake bag, the launcher,
 * the HUD and spinner panels, pause, the popup, the shop and menu buttons, and the tutorial
 * labels. Build order follows what is shared: the settings sfx button script is handed to the
 * microwave, its timer and the spinner panel, and the coin shop reuses the settings panel's scroll
 * panel and store popup. The helpers at the end make blur planes, animated settings icons, shop
 * panels and rows, screen-anchored button groups and menu buttons.
 */
using UnityEngine;

// Level 1, the game scene. World: kernels fly in the plane z = 0 before the wall (z = 5); the popcorn
// camera looks along +z from gameplayPos (0,0,-10) in a round and from menuPos at the microwave in the
// menu. NGUI: UIRoot2D at the origin, its camera orthographic, widgets in pixels of the 480x800 screen.
public static partial class Scene {
	static void Game() {
		DirectorScript d = Make<DirectorScript>("Director", null);
		GameObject dg = d.gameObject;
		// The director gets two audio sources: the first loops the 120 second music clip and plays
		// on awake, and the second starts without a clip.
		Src(dg, S("music_loop", 120f), true, true);
		Src(dg);
		d.mainMenuHighPassFilter = dg.AddComponent<AudioHighPassFilter>();
		d.MenuCutoffFreq = 1200f; d.menuMusicVolume = 0.6f; d.gameplayMusicVolume = 1f;
		d.PopKernelPoints = 1; d.ButterPopcornPoints = 1;
		d.popSoundEffects = new[] { S("pop1", 0.3f), S("pop2", 0.3f), S("pop3", 0.3f) };
		d.comboClips = new[] { S("combo1"), S("combo2"), S("combo3"), S("combo4") };
		d.laserGunLaseSfx = new[] { S("laser_lase1"), S("laser_lase2") };
		d.laserGunPower = S("laser_power"); d.burntKernelSfx = S("burnt_kernel"); d.shakeCoinSfx = S("shake_coin");
		d.pauseSfx = S("pause"); d.startFrenzyClip = S("start_frenzy", 1f); d.newHighScoreClip = S("new_high_score", 1.5f);
		d.gameOverBonusClip = S("game_over_bonus"); d.butterSfx = S("butter");
		d.FlyingPopcornPrefab = flyingP; d.MedalFXParticles = medalP; d.KernelAddToQueueParticles = connectP;
		d.KernelPopParticles = popP; d.ButterParticles = butterP; d.ButterSplashPrefab = splashP;
		d.MultiplierScorePointsLabelPrefab = scoreLabelP; d.PlusOneScorePointsPanelPrefab = plusP;
		d.TargetConnectingPlanePrefab = planeP; d.TargetIconPrefab = iconP; d.TutorialFingerPrefab = fingerP;
		d.popcornTexture = popcornTex; d.butterTexture = butterTex;

		// --- the popcorn camera ---
		Camera cam = Make<Camera>("Main Camera", null, 0f, -1.5f, -5f);
		cam.tag = "MainCamera";
		cam.fieldOfView = 60f;
		cam.depth = 1f;
		d.popcornCamera = cam;
		MainCameraScript mcs = d.mainCameraScript = cam.gameObject.AddComponent<MainCameraScript>();
		// The camera was created at (0, -1.5, -5), the same point as menuPos, so the first frame
		// shows the menu view.
		mcs.menuPos = V(0f, -1.5f, -5f); mcs.gameplayPos = V(0f, 0f, -10f);
		Anim(cam.gameObject, "RotateCameraClip 0.2; RotateCameraClipBomb 0.3");

		// --- NGUI root, camera and anchor ---
		GameObject ui = Sc(Go("UI Root (2D)", null), 0.0025f, 0.0025f, 0.0025f);
		// This uses the same scale as the loading root: 0.0025 per pixel makes the 800 pixel
		// screen height 2 world units, the full view of the orthographic size 1 camera below.
		ui.AddComponent<UIRoot>();
		d.UIRoot2D = ui;
		Camera ncam = d.nguiCamera = Make<Camera>("NGUICamera", ui);
		// Depth 2 renders after the popcorn camera's depth 1, so the NGUI widgets draw over the
		// world.
		ncam.orthographic = true; ncam.orthographicSize = 1f; ncam.depth = 2f;
		// The HUD, pause, popup, shop, menu and tutorial widgets below all hang from this anchor.
		GameObject a = Go("Anchor", ncam.gameObject);

		// --- the kitchen: wall (stays in the menu), counter and cabinets that fly out in a round ---
		GameObject env = d.Enviroment = Go("Enviroment", null);
		GameObject wall = Go("Wall", env, 0f, 0f, 5f);
		wall.AddComponent<BoxCollider>().size = V(7f, 12f, 0.2f);
		WallFlowerScript wf = d.wallFlowerScript = wall.AddComponent<WallFlowerScript>();
		wf.flowerPrefab = flowerP; wf.xDivs = 4; wf.yDivs = 6;
		wf.textures = new Texture[] { new Texture2D(64, 64) { name = "flower" }, new Texture2D(64, 64) { name = "flower_frenzy" } };
		// Both wallpapers sit 0.2 further along +z, just behind the wall's origin as the camera
		// sees it.
		wf.walls = new[] { Mesh("WallpaperHigh", wall, 1f, 0f, 0f, 0.2f), Mesh("WallpaperLow", wall, 1f, 0f, 0f, 0.2f) };
		wf.wallFlowerScale = 1f; wf.PerfectShotMultiplierRotSpeed = 90f; wf.FrenzyFlowerRotSpeed = 180f; wf.OnceRotationTime = 1f;
		wf.wallpaperTranslationSpeed = new Vector2(0.01f, 0.005f); wf.updateRate = 0.05f;
		// SwapDecal fires halfway through the 0.5 second SwapInDecal clip.
		Anim(wall, "WallFlowerScaleUp 0.3; SwapInDecal 0.5 SwapDecal@0.25");
		// The spiral starts inactive, 0.2 in front of the wall, with a material alpha of 0.
		WallSpiralOverlayScript spiral = wf.spiral = Make<WallSpiralOverlayScript>("WallSpiral", wall, 0f, 0f, -0.2f, false);
		Rend(spiral.gameObject, null).sharedMaterial.color = new Color(1f, 1f, 1f, 0f);
		// The counter sits 4.5 below the origin, and the cabinets sit 3.5 above it and 2 further
		// along z; each has a one second fly-out clip.
		Anim(Mesh("Counter", env, 1f, 0f, -4.5f, 0f), "CounterFlyOut 1");
		Anim(Mesh("Cabinets", env, 1f, 0f, 3.5f, 2f), "CabinetsFlyOut 1");
		// At z 4.5 the overlay sits half a unit in front of the wall at z 5.
		GameObject overlay = Mesh("WallColorOverlay", null, 1f, 0f, 0f, 4.5f);
		d.wallColorOverlay = overlay.AddComponent<WallColorOverlayScript>();
		Anim(overlay, "RedFadeInAnimation 0.4");

		// --- settings (in the settings panel); built early: many scripts take the sfx switch ---
		GameObject settings = ShopPanel(d, a, "SettingsPanel", "shop_title_settings");
		ShopPanelScript settingsShop = settings.GetComponent<ShopPanelScript>();
		// The settings panel is built with a single scroll panel, so both settings buttons go into
		// it.
		GameObject scroll = settingsShop.settingsScrollPanel.gameObject;
		SettingsMusicButtonScript music = d.settingsMusicButtonScript = Button(scroll, "MusicButton", 0f, 80f, "button").AddComponent<SettingsMusicButtonScript>();
		music.musicButtonLabel = Label(music.gameObject, "MusicLabel", 40f, 0f, "MUSIC ON");
		music.settingsPanelAnimatedSpriteScript = AnimatedSprite(music.gameObject, "MusicIcon", "settings_music_");
		music.onClickSound = S("click", 0.2f);
		SettingsSfxButtonScript sfx = d.settingsSfxButtonScript = Button(scroll, "SfxButton", 0f, -20f, "button").AddComponent<SettingsSfxButtonScript>();
		sfx.sfxLabel = Label(sfx.gameObject, "SfxLabel", 40f, 0f, "SFX ON");
		sfx.settingsPanelAnimatedSpriteScript = AnimatedSprite(sfx.gameObject, "SfxIcon", "settings_sfx_");
		sfx.onClickSound = music.onClickSound;
		settingsShop.settingsPanelColumnScripts = new SettingsPanelColumScript[] { music, sfx };
		// An empty row array gives the settings panel no purchase rows.
		settingsShop.shopPanelRowScripts = new ShopPanelRowScript[0];

		// --- the microwave, its timer and the bags ---
		GameObject mw = Go("Microwave", null, 0f, -2f, 0f);
		Rend(mw, null);
		mw.AddComponent<BoxCollider>().size = V(3f, 2f, 2f);
		Src(mw, S("microwave_hum", 30f), true);
		// There are four clips on one Animation, and the door-close clip is the default. It is the
		// only clip with an event: PlayDoorCloseSfx at 0.4 of its 0.5 seconds.
		Anim(mw, "MicrowaveDoorClose 0.5 PlayDoorCloseSfx@0.4; MicrowaveShortShakeAnim 0.3; MicrowaveBigShakeAnim 0.5; MicrowaveDoorOpenAnim 0.6");
		MicrowaveScript ms = d.microwaveScript = mw.AddComponent<MicrowaveScript>();
		ms.directorScript = d; ms.settingsSfxButtonScript = sfx;
		ms.doorCloseSfx = S("door_close"); ms.endGameSfx = S("ding", 1f);
		// This is a new bag mesh inside the microwave, separate from the popcornBag_before
		// resource built in Assets.
		ms.popcornBag = Mesh("popcornBag_before", mw, 0.6f);
		ms.popcornBag.AddComponent<PopcornBagScript>().rotRate = 40f;
		// The timer text starts at 0:30, matching the launcher's roundLength of 30. It is placed
		// relative to the unscaled microwave at (0, -2), so it sits at world (2.4, 5, 0).
		TextMesh timerText = Text("MicrowaveTimerText", mw, "0:30", 2.4f, 7f, 0f);
		Src(timerText.gameObject, S("countdown_beep", 2f));
		MicrowaveTimerTextScript timer = timerText.gameObject.AddComponent<MicrowaveTimerTextScript>();
		timer.settingsSfxButtonScript = sfx; timer.plusSecondsDisplayTime = 1.5f; timer.frenzyLabelBlinkTimesPerSecond = 4f;

		BlurPlaneFadeInScript bagBlur = BlurPlane("BagBlurPlane", 0f, -1.6f, -1.6f);
		GameObject bag = ms.popcornBagAfter = Go("popcornBag_after", null, 0.05f, -1.5f, -0.5f);
		bag.AddComponent<BoxCollider>();
		// In the one second fly-up clip, DeployBlurPlane fires at 0.1 and ShakeSceneOnHit at 0.9.
		Anim(bag, "BagFlyUpAnim 1 DeployBlurPlane@0.1 ShakeSceneOnHit@0.9; BagFlyOutAnim 0.6; ShakeBagFinishedVertMoveAnim 0.5");
		PopcornShakeBagScript sb = bag.AddComponent<PopcornShakeBagScript>();
		Mesh("PopcornBagMesh", bag, 0.6f);
		sb.finalScoreText = Text("FinalScoreText", bag, "0", 0f, 0.2f, -0.4f);
		sb.highScoreLabelScript = Text("HighScoreLabel", bag, "NEW HIGH SCORE!", 0f, 0.45f, -0.4f).gameObject.AddComponent<HighScoreLabelScript>();
		sb.highScoreLabelScript.origScale = Vector3.one;
		Anim(sb.highScoreLabelScript.gameObject, "HighScoreLabelShow 0.5");
		sb.SpinnerSprites = new SpinnerSpriteScript[3];
		for (int i = 0; i < 3; i++) {
			// The three bonus icons sit at x -0.25, 0 and 0.25, at z -0.4, nearer the camera than
			// the bag.
			GameObject b = Mesh("BonusIcon" + i, bag, 0.2f, -0.25f + 0.25f * i, -0.2f, -0.4f);
			SpinnerSpriteScript ss = sb.SpinnerSprites[i] = b.AddComponent<SpinnerSpriteScript>();
			ss.director = d;
			ss.pointsLabel = Text("BonusPoints" + i, b, "", 0f, -0.6f);
			ss.nameLabel = Text("BonusName" + i, b, "", 0f, 0.6f);
			Anim(b, "BonusIconShow 0.5");
		}
		sb.ShakePoints = 5; sb.minShakeDistance = 0.03f; sb.origDecreasePointsPerFrame = 2; sb.ShakeFingerAppearTime = 2f;
		sb.shakeUpClip = S("shake_up", 0.2f); sb.shakeDownClip = S("shake_down", 0.2f); sb.addScoreClip = S("add_score", 0.1f);
		sb.blurPlaneFadeInScript = bagBlur;
		// The bag is deactivated last, after every child and component is added.
		bag.SetActive(false);

		// --- the launcher ---
		KernelLauncherScript kl = d.kernelLauncherScript = Make<KernelLauncherScript>("KernelLauncher", null, 0f, -6.5f, 0f);
		kl.directorScript = d; kl.microwaveTimerText = timer;
		// Both the Actual and IPhone fields get the same prefab, so whichever one is read yields
		// it; the collider radii below follow the same pattern.
		kl.regularKernelPrefabActual = kl.regularKernelPrefabIPhone = kernelP.GetComponent<KernelScript>();
		kl.regularPopcornPrefabActual = kl.regularPopcornPrefabIPhone = popcornP.GetComponent<PoppedCornScript>();
		kl.PoppedCornPrefabs = new[] { popcornP };
		kl.shakeCoinPrefab = coinP;
		kl.kernelColliderRadiusRegular = kl.kernelColliderRaidusIPhone = 0.6f;
		kl.popcornColliderRadiusRegular = kl.popcornColliderRadiusIPhone = 0.7f;
		kl.FingerPowerupColliderMagnification = 2f;
		// Relative to the launcher at y -6.5, the laser origins end up at world (-3, -7.5) and (3,
		// -7.5).
		kl.laserOrigin1 = Go("LaserOrigin1", kl.gameObject, -3f, -1f).transform;
		kl.laserOrigin2 = Go("LaserOrigin2", kl.gameObject, 3f, -1f).transform;
		kl.TimeBetweenLaunches = 0.5f; kl.GameStartPauseSeconds = 1.5f; kl.roundLength = 30f;
		kl.minFrenzyKernelLaunchVel = 11f; kl.maxFrenzyKernelLaunchVel = 13.5f;
		kl.MinFrenzyKernelLaunchTime = 0.15f; kl.MaxFrenzyKernelLaunchTime = 0.4f;
		kl.shakeCoinLaunchProbability = 0.004f; kl.PopBombPopcornInterval = 0.1f; kl.ShakeCoinTutorialTransitionTime = 1f;
		// This blur plane sits at z 1, just behind the kernels' plane at z = 0; the bag's own
		// plane is at z -1.6.
		kl.blurPlaneFadeInScript = BlurPlane("BlurPlane", 0f, 0f, 1f);

		MousePointerScript mp = d.mousePointerScript = Mesh("MousePointer", null, 0.2f).AddComponent<MousePointerScript>();
		mp.gameObject.AddComponent<TrailRenderer>().time = 0.2f;
		mp.clickParticles = clickP;
		// At z -9 the flash sits one unit in front of the gameplay camera position at z -10.
		GameObject flash = Mesh("CameraFlash", null, 2f, 0f, 0f, -9f);
		d.cameraFlashScript = flash.AddComponent<CameraFlashScript>();
		Anim(flash, "CameraFlashInAnim 0.3; CameraFlashOutAnim 0.3");

		// --- NGUI panels ---
		ScorePanelScript sp = d.scorePanelScript = Make<ScorePanelScript>("ScorePanel", a, -170f, 440f);
		// The panel's y of 440 lies above the screen's top edge at 400 pixels, so the score panel
		// starts just out of view.
		sp.sp = sp.gameObject.AddComponent<SpringPosition>();
		sp.cornerOffset = new Vector2(-70f, 40f);
		sp.scoreLabel = Label(sp.gameObject, "ScoreLabel", 40f, 0f, "0", 36f);
		sp.starSpritePanel = Go("StarSpritePanel", sp.gameObject, -40f, 0f);
		Sprite(sp.starSpritePanel, "StarSprite", 0f, 0f, "star", 50f, 50f);
		TweenScale tw = sp.starTweenScale = sp.starSpritePanel.AddComponent<TweenScale>();
		tw.from = Vector3.one; tw.to = V(1.3f, 1.3f, 1f); tw.duration = 0.15f;
		// When the 0.15 second tween to 1.3 times its size finishes, it calls TweenDone on the
		// score panel object.
		tw.eventReceiver = sp.gameObject; tw.callWhenFinished = "TweenDone";
		// The x2 panel starts inactive, and the pre-x2 score label lives inside it.
		x2PanelScript x2 = sp.x2ScorePanel = Make<x2PanelScript>("x2Panel", sp.gameObject, 40f, -50f, 0f, false);
		x2.pointsLabel = Label(x2.gameObject, "x2Label", -50f, 0f, "x2");
		sp.preX2Score = Label(x2.gameObject, "PreX2ScoreLabel", 30f, 0f, "0");
		sp.ScorePlusPointsLabelPrefab = plusP;

		BonusCoinPanelScript bc = d.bonusCoinPanelScript = Make<BonusCoinPanelScript>("BonusCoinPanel", a, 180f, -340f);
		bc.sp = bc.gameObject.AddComponent<SpringPosition>();
		bc.cornerOffset = new Vector2(-60f, -60f);
		bc.NumCoinsRequiredForBonusSpinner = 3; bc.StayOnScreenSecsAfterAdded = 2f;
		bc.label = Label(bc.gameObject, "CoinLabel", 0f, 0f, "0", 36f);
		bc.coinSprite = Sprite(bc.gameObject, "CoinSprite", -40f, 0f, "coin", 40f, 40f);

		BonusSpinnerPanelScript bsp = d.bonusSpinnerPanelScript = Make<BonusSpinnerPanelScript>("BonusSpinnerPanel", a, 0f, 150f);
		Src(bsp.gameObject, S("spinner_loop", 5f), true);
		Anim(bsp.gameObject, "GameOverScaleUp 0.5; GameOverScaleDown 0.5");
		bsp.director = d; bsp.settingsSfxButtonScript = sfx; bsp.tenSecFlyingPrefab = tenSecP;
		// There is one sprite per entry in Powerups, all stacked at the panel centre with alpha 0
		// and named Spinner_ plus the entry, for example Spinner_laser.
		bsp.spinnerSprites = new UISprite[Powerups.Length];
		for (int i = 0; i < Powerups.Length; i++) {
			UISprite s = bsp.spinnerSprites[i] = Sprite(bsp.gameObject, "Spinner_" + Powerups[i], 0f, 0f, "game_powerup_" + Powerups[i], 120f, 120f);
			s.alpha = 0f;
			Anim(s.gameObject, "SpinnerItemScaleUp 0.5");
			BonusItemScaleUpAndFadeOutScript f = s.gameObject.AddComponent<BonusItemScaleUpAndFadeOutScript>();
			f.scale = 1f; f.alpha = 1f;
		}
		// This is a 480x800 black backdrop that starts inactive, 150 pixels below the panel's
		// origin.
		bsp.alphaBg = Sprite(bsp.gameObject, "SpinnerAlphaBg", 0f, -150f, "black", 480f, 800f, false).gameObject;
		bsp.SpriteSwitchTime = 0.05f; bsp.SpriteSwitchTimeCutoff = 0.3f; bsp.SpriteSwitchTimeIncreaseAmt = 0.02f;
		bsp.SpriteFadeTime = 0.1f; bsp.AwardBonusTime = 1f; bsp.startSound = S("spinner_start", 0.7f); bsp.endSound = S("spinner_end");
		bsp.gameOverZoomDuration = 1f; bsp.gameOverZoomScale = 1.5f;

		GameObject spinParent = Go("SpinnerButtonParent", a, 170f, -250f);
		// The button has no text and no message: the 100x100 collider only makes it tappable, and
		// its sprite is the off state.
		GameObject spinButton = Button(spinParent, "ActivateSpinnerButton", 0f, 0f, "game_powerup_btn_off", null, null, null, 100f, 100f);
		ActivateSpinnerButtonScript asb = d.activateSpinnerButtonScript = spinButton.AddComponent<ActivateSpinnerButtonScript>();
		asb.imageButtonBg = spinButton.GetComponent<UISprite>();
		asb.glow = Sprite(spinButton, "SpinnerButtonGlow", 0f, 0f, "game_powerup_btn_glow", 120f, 120f).gameObject;

		ObtainedPowerupsPanelScript op = d.obtainedPowerupsScript = Make<ObtainedPowerupsPanelScript>("ObtainedPowerupsPanel", a);
		op.PowerupPanelPrefab = powerupP; op.powerupPanelSpacing = 90f; op.cornerOffset = new Vector2(-60f, -140f);
		op.springStrength = 0.2f; op.dampingAmt = 0.1f;

		FrenzyPanelScript fp = d.frenzyPanelScript = Make<FrenzyPanelScript>("FrenzyPanel", a, 0f, 250f);
		fp.frenzySprite = Sprite(fp.gameObject, "FrenzySprite", 0f, 0f, "frenzy_banner", 300f, 100f);
		// The banner starts transparent while spriteAlpha holds 1, and the 2 second clip fires
		// ShakeCamera at 0.3.
		fp.frenzySprite.alpha = 0f; fp.spriteAlpha = 1f;
		Anim(fp.gameObject, "FrenzyPanelAnim 2 ShakeCamera@0.3");

		// --- pause: button, panel with resume and menu buttons, the iris ---
		UISprite pauseBg = Sprite(a, "PauseBackground", 0f, 1000f, "black", 480f, 800f);
		// The background is parked at y 1000, far above the 400 pixel top edge, and starts
		// transparent.
		pauseBg.alpha = 0f;
		// The iris is a mesh scaled to 1000 pixels at z -750, with a fringe of 0.1 and a radius of
		// 1.5 set on its own material, and it starts inactive.
		GameObject iris = Mesh("Iris", a, 1000f, 0f, 0f, -750f);
		iris.renderer.sharedMaterial.SetFloat("_FringeSize", 0.1f);
		iris.renderer.sharedMaterial.SetFloat("_IrisRadius", 1.5f);
		IrisScript irisScript = iris.AddComponent<IrisScript>();
		irisScript.irisSpeed = 2f; irisScript.maxIrisOpening = 1.5f;
		iris.SetActive(false);
		PausePanelScript pp = d.pausePanelScript = Make<PausePanelScript>("PausePanel", a, 0f, 1000f);
		SpringPosition ppSpring = pp.gameObject.AddComponent<SpringPosition>();
		// ignoreTimeScale lets this spring keep moving while Time.timeScale is 0.
		ppSpring.ignoreTimeScale = true;
		// The target equals the off-screen position, so the panel rests at y 1000 until the target
		// changes.
		ppSpring.target = pp.offScreenPosition = V(0f, 1000f, 0f);
		pp.background = pauseBg; pp.backgroundAlpha = 0.6f; pp.irisScript = irisScript;
		Label(pp.gameObject, "PausedLabel", 0f, 150f, "PAUSED", 48f);
		// Both buttons send their message to the director's object through UIButtonMessage.
		Button(pp.gameObject, "ResumeButton", 0f, 20f, "button", "RESUME", dg, "ResumeGame");
		Button(pp.gameObject, "QuitToMenuButton", 0f, -80f, "button", "MENU", dg, "BackToMenu");
		// A y of -490 lies below the bottom edge at -400, and the spring's target is set to that
		// same position, so the button stays there until the target changes.
		GameObject pb = Button(a, "PauseButton", -190f, -490f, "pause", null, null, null, 80f, 80f);
		pb.AddComponent<SpringPosition>().ignoreTimeScale = true;
		pb.GetComponent<SpringPosition>().target = pb.transform.localPosition;
		PauseButtonScript pbs = d.pauseButtonScript = pb.AddComponent<PauseButtonScript>();
		pbs.cornerOffset = new Vector2(50f, 50f);

		// --- the "Free Coins" popup ---
		PopupPanelScript pop = d.popupPanelScript = Make<PopupPanelScript>("PopupPanel", a, 0f, 0f, -300f, false);
		Anim(pop.gameObject, "PopupPanelAnimation 1");
		pop.backgroundFade = Sprite(pop.gameObject, "PopupBackgroundFade", 0f, 0f, "black", 800f, 1300f);
		pop.backgroundFadeEnabled = true; pop.backgroundFadeAmt = 0.5f;
		Sprite(pop.gameObject, "PopupBackground", 0f, 0f, "panel_bg", 560f, 400f);
		pop.titleLabel = Label(pop.gameObject, "PopupTitleLabel", 0f, 140f, "", 40f);
		pop.descriptionLabel = Label(pop.gameObject, "PopupDescriptionLabel", 0f, 40f, "", 24f);
		// GetChild(0) is the label that Button makes, which exists because the text is an empty
		// string rather than null. The buttons send okClicked and cancelClicked to the popup
		// itself.
		pop.okLabel = Button(pop.gameObject, "PopupOkButton", -120f, -120f, "button", "", pop.gameObject, "okClicked").transform.GetChild(0).GetComponent<UILabel>();
		pop.cancelLabel = Button(pop.gameObject, "PopupCancelButton", 120f, -120f, "button", "", pop.gameObject, "cancelClicked").transform.GetChild(0).GetComponent<UILabel>();

		// --- menu: play label and buttons ---
		PlayLabelScript pl = d.playLabelScript = Make<PlayLabelScript>("PlayLabel", a, 0f, -180f);
		pl.label = pl.gameObject.AddComponent<UILabel>();
		pl.label.text = "TAP THE MICROWAVE TO PLAY";
		Sc(pl.gameObject, 32f, 32f);
		GameObject shop = ShopPanel(d, a, "ShopPanel", "shop_title_coins");
		ShopPanelScript shopScript = shop.GetComponent<ShopPanelScript>();
		// The coin shop reuses the settings panel's scroll panel and spring, replacing the ones
		// ShopPanel gave it, and gets no settings columns.
		shopScript.settingsScrollPanel = settingsShop.settingsScrollPanel;
		shopScript.settingsScrollPanelSp = settingsShop.settingsScrollPanelSp;
		shopScript.settingsPanelColumnScripts = new SettingsPanelColumScript[0];
		ContactingAppStorePanelScript cas = Make<ContactingAppStorePanelScript>("ContactingAppStorePanel", a, 0f, 0f, -400f, false);
		cas.panel = cas.gameObject.AddComponent<UIPanel>(); cas.director = d; cas.appearTime = 0.5f;
		Sprite(cas.gameObject, "ContactingAppStoreBackground", 0f, 0f, "black", 480f, 800f);
		Label(cas.gameObject, "ContactingAppStoreLabel", 0f, 0f, "Contacting store...");
		shopScript.contactingAppStorePanelScript = settingsShop.contactingAppStorePanelScript = cas;
		// Coin rows carry a coin count and the default upgrade argument, while upgrade rows carry
		// 0 coins and their own upgrade. Row places each row 110 pixels below the previous one and
		// leaves it inactive.
		shopScript.shopPanelRowScripts = new[] {
			Row(shopScript.coinPurchaseScrollPanel, cas, 0, "coins_pack_10", 10), Row(shopScript.coinPurchaseScrollPanel, cas, 1, "coins_pack_50", 50),
			Row(shopScript.coinPurchaseScrollPanel, cas, 2, "coins_pack_150", 150),
			Row(shopScript.upgradePurchaseScrollPanel, cas, 0, "upgrade_spinner_cost", 0, DirectorScript.UPGRADES.TWO_COIN_SPINNER_COST),
			Row(shopScript.upgradePurchaseScrollPanel, cas, 1, "upgrade_game_duration", 0, DirectorScript.UPGRADES.INCREASED_GAME_DURATION),
			Row(shopScript.upgradePurchaseScrollPanel, cas, 2, "upgrade_bonus_duration", 0, DirectorScript.UPGRADES.INCREASED_BONUS_DURATION) };
		// The icons go three per row: entry 4 lands at x -150 + 150 = 0 and y -110, and entry 8 at
		// x 150 and y -220.
		for (int i = 0; i < Powerups.Length; i++)
			Sprite(shopScript.powerupScrollPanel.gameObject, "PowerupInfo_" + Powerups[i], -150f + 150f * (i % 3), -110f * (i / 3), "game_powerup_" + Powerups[i], 80f, 80f);

		GameObject menu = d.MenuButtonParent = Go("MenuButtonParent", a);
		// The shop buttons rest at 0.92 of the screen height and move off to 1.3, above the
		// screen; the game buttons rest at 0.08 and move off to -0.3, below it.
		GameObject top = ScreenPos(menu, "ShopButtons", 0.92f, 1.3f), bottom = ScreenPos(menu, "GameButtons", 0.08f, -0.3f);
		mcs.positionAtLocationScripts = new[] { top.GetComponent<PositionAtScreenPos>(), bottom.GetComponent<PositionAtScreenPos>() };
		string[] shopButtons = { "CoinsButton", "UpgradesButton", "PowerupsButton", "SettingsButton" };
		for (int i = 0; i < 4; i++) {
			// The buttons sit at x -180, -60, 60 and 180. Each shopType is the index cast to
			// ShopType, and the fourth button gets the settings panel instead of the coin shop.
			ShopMenuButtonScript mb = MenuButton(top, shopButtons[i], -180f + 120f * i).AddComponent<ShopMenuButtonScript>();
			mb.director = d; mb.shopType = (ShopPanelScript.ShopType)i; mb.shopPanelScript = i == 3 ? settingsShop : shopScript;
		}
		GameObject lb = MenuButton(bottom, "LeaderboardButton", -80f);
		GameCenterManagerScript gc = d.gameCenterManagerScript = lb.AddComponent<GameCenterManagerScript>();
		gc.director = d;
		// The achievements button sends OpenAchievementsView to the leaderboard button's object,
		// where GameCenterManagerScript lives.
		Button(bottom, "AchievementsButton", 80f, 0f, "button", "ACHIEVEMENTS", lb, "OpenAchievementsView", 100f, 100f);

		// --- tutorial texts ---
		kl.shotPrefabLabel = Label(a, "ShotGroupLabel", 0f, 350f, "", 20f, false);
		// All the tutorial labels start inactive.
		kl.tutorialPopLabel = Label(a, "TutorialPopLabel", 0f, 250f, "Tap the kernels to pop them!\nDon't touch the burnt one.", 28f, false);
		kl.tutorialConnectText = Label(a, "TutorialConnectLabel", 0f, 250f, "Drag across the kernels to connect them,\nthen lift to pop them all!", 28f, false);
		kl.tutorialButterText = Label(a, "TutorialButterLabel", 0f, 250f, "Touch the popcorn to butter it!", 28f, false);
		kl.tutorialShakeCoinText = Label(a, "TutorialShakeCoinLabel", 0f, 250f, "Tap the coin to collect it!", 28f, false);
		SpinnerTutorialTextScript stt = kl.spinnerTutorialTextScript = Make<SpinnerTutorialTextScript>("SpinnerTutorialText", a, 0f, 0f, 0f, false);
		// A 480x200 pixel collider makes the spinner tutorial text tappable.
		stt.gameObject.AddComponent<BoxCollider>().size = V(480f, 200f, 1f);
		stt.label = Label(stt.gameObject, "SpinnerTutorialLabel", 0f, 0f, "Coins spin the bonus wheel.\nTap the spinner button for a free spin!", 28f);
		stt.TimeToPause = 1f;
		TutorialFinishedTextScript tft = kl.tutorialFinishedTextScript = Make<TutorialFinishedTextScript>("TutorialFinishedText", a, 0f, 0f, 0f, false);
		tft.gameObject.AddComponent<UILabel>().text = "Tutorial complete! Have fun!";
		Sc(tft.gameObject, 32f, 32f);
		tft.TimeToStay = 2f;
	}

	static BlurPlaneFadeInScript BlurPlane(string name, float x, float y, float z) {
		// This is a 12 unit mesh whose own material serves as the transparent one; the opaque one
		// is a new Blur/Opaque material with _MainTexAmt set to 0.
		GameObject go = Mesh(name, null, 12f, x, y, z);
		BlurPlaneFadeInScript b = go.AddComponent<BlurPlaneFadeInScript>();
		b.transparentMaterial = go.renderer.sharedMaterial;
		b.opaqueMaterial = new Material(Shader.Find("Blur/Opaque"));
		b.opaqueMaterial.SetFloat("_MainTexAmt", 0f);
		b.updateRate = 0.05f;
		b.TutorialPlaneDarkenss = 0.7f;
		return b;
	}

	static SettingsPanelAnimatedSpriteScript AnimatedSprite(GameObject parent, string name, string frames) {
		// The frames are the prefix plus 0, 1 and 2, for example settings_sfx_0, and the sprite
		// starts on frame 0, 100 pixels left of the button centre.
		UISprite s = Sprite(parent, name, -100f, 0f, frames + "0", 60f, 60f);
		SettingsPanelAnimatedSpriteScript a = s.gameObject.AddComponent<SettingsPanelAnimatedSpriteScript>();
		a.sprite = s;
		a.frameNames = new[] { frames + "0", frames + "1", frames + "2" };
		a.frameTime = 0.15f;
		return a;
	}

	// A shop panel (the bar animation's event scrolls its content in): the settings panel has one scroll
	// panel for every type, the shop one each for coins, upgrades and power-ups.
	static GameObject ShopPanel(DirectorScript d, GameObject parent, string name, string title) {
		// The panel starts inactive at z -200, and every scroll panel starts inactive 3000 pixels
		// down. For the settings panel, all four purchase-type fields and all springs point at its
		// one scroll panel. For the shop, the coin panel is also assigned to settingsScrollPanel
		// until Game replaces it.
		ShopPanelScript s = Make<ShopPanelScript>(name, parent, 0f, 0f, -200f, false);
		GameObject go = s.gameObject;
		// DisableScrollPanel fires at 0.05 and EnableScrollPanel at 0.45 of the 0.5 second bar
		// clip.
		Anim(go, "ShopBarAnimation 0.5 DisableScrollPanel@0.05 EnableScrollPanel@0.45");
		s.director = d;
		Sprite(go, "ShopBackground", 0f, -50f, "shop_bg", 240f, 400f);
		s.bar = Sprite(go, name + "Bar", 0f, 300f, "shop_bar", 480f, 100f).gameObject;
		s.shopTitleSprite = Sprite(go, name + "Title", 0f, 300f, title, 200f, 60f);
		s.coinPurchaseTitleSpriteName = "shop_title_coins"; s.upgradePurchaseTitleSpriteName = "shop_title_upgrades";
		s.powerupTitleSpriteName = "shop_title_powerups"; s.settingsTitleSpriteName = "shop_title_settings";
		Button(go, name + "CloseButton", 190f, 300f, "close", null, null, null, 80f, 80f).AddComponent<ShopCloseButtonScript>().shopPanelScript = s;
		s.coinDisplay = Go(name + "CoinDisplay", go, -170f, 300f);
		GameObject scrollParent = Go(name + "Scroll", go, 0f, -50f);
		bool settings = name == "SettingsPanel";
		s.settingsScrollPanel = s.scrollPanel = Make<UIPanel>(settings ? "SettingsScrollPanel" : "CoinsScrollPanel", scrollParent, 0f, -3000f, 0f, false);
		s.coinPurchaseScrollPanel = settings ? s.settingsScrollPanel : s.scrollPanel;
		s.upgradePurchaseScrollPanel = settings ? s.scrollPanel : Make<UIPanel>("UpgradesScrollPanel", scrollParent, 0f, -3000f, 0f, false);
		s.powerupScrollPanel = settings ? s.scrollPanel : Make<UIPanel>("PowerupsScrollPanel", scrollParent, 0f, -3000f, 0f, false);
		s.settingsScrollPanelSp = s.coinPurchaseScrollPanelSp = s.scrollPanelSp = Spring(s.scrollPanel);
		s.upgradePurchaseScrollPanelSp = settings ? s.scrollPanelSp : Spring(s.upgradePurchaseScrollPanel);
		s.powerupScrollPanelSp = settings ? s.scrollPanelSp : Spring(s.powerupScrollPanel);
		return go;
	}

	/// <summary>
	/// Each spring is added disabled.
	/// </summary>
	static SpringPanel Spring(UIPanel p) { SpringPanel sp = p.gameObject.AddComponent<SpringPanel>(); sp.enabled = false; return sp; }

	static ShopPanelRowScript Row(UIPanel panel, ContactingAppStorePanelScript cas, int index, string sku, int coins, DirectorScript.UPGRADES upgrade = DirectorScript.UPGRADES.TWO_COIN_SPINNER_COST) {
		ShopPanelRowScript r = Button(panel.gameObject, "Row_" + sku, 0f, -110f * index, "shop_row", null, null, null, 440f, 100f).AddComponent<ShopPanelRowScript>();
		r.googleProductSku = sku; r.numCoins = coins; r.upgrade = upgrade; r.contactingAppStorePanelScript = cas;
		// The title label shows the sku itself, and the price label starts empty.
		r.titleLabel = Label(r.gameObject, sku + "_Title", -60f, 0f, sku, 26f);
		r.priceLabel = Label(r.gameObject, sku + "_Price", 160f, 0f, "", 26f);
		r.gameObject.SetActive(false);
		return r;
	}

	// A group of menu buttons that slides between two heights of the screen (viewport y).
	static GameObject ScreenPos(GameObject parent, string name, float onY, float offY) {
		// The start height maps the viewport y to pixels: an onY of 0.92 gives (0.92 - 0.5) * 800
		// = 336, and an onY of 0.08 gives -336.
		GameObject go = Go(name, parent, 0f, (onY - 0.5f) * 800f);
		PositionAtScreenPos p = go.AddComponent<PositionAtScreenPos>();
		p.movementSpeed = 0.1f;
		p.targetScreenPos = p.onScreenPosition = V(0.5f, onY);
		p.offScreenPosition = V(0.5f, offY);
		return go;
	}

	// A menu button: its press clip's end calls AnimationFinished, which does the button's job.
	static GameObject MenuButton(GameObject parent, string name, float x) {
		// The label is the name without "Button", upper-cased, so LeaderboardButton shows
		// LEADERBOARD.
		GameObject b = Button(parent, name, x, 0f, "button", name.Replace("Button", "").ToUpperInvariant(), null, null, 100f, 100f);
		Anim(b, "MenuButtonPressAnim 0.3 AnimationFinished");
		return b;
	}
}
