/*
 * Builds in code the game's objects, prefabs and loadable resources. Register passes Assets to
 * UnityPlayer.Build and binds level indices 0 and 1 to Loading and Game. Assets fills the static
 * prefab fields and gameAtlas, and registers resources under the paths the scripts load them by.
 * The level builders read those fields, so they depend on Assets having run. The small makers
 * create an object, place it relative to a parent, scale it and add a component in one call, and
 * most of them return the object for chaining.
 */
using System.Globalization;
using UnityEngine;

// The game's levels and resources as the Unity project would hold them, built in code: level 0 is the
// loading screen, level 1 the game scene (SceneGame.cs); Register also makes the prefabs and assets.
public static partial class Scene {
	/// <summary>
	/// This is the HD game atlas that Sprite and Button give each UISprite; it stays null until
	/// Assets runs, so widgets made earlier would get no atlas.
	/// </summary>
	static UIAtlas gameAtlas;
	/// <summary>
	/// These are kept as GameObjects because the loading screen's AtlasResolutionSwitcher takes
	/// GameObject arrays.
	/// </summary>
	static GameObject menuAtlas, gameFont;
	/// <summary>
	/// These prefabs are set once in Assets and wired into the game scene by Game.
	/// </summary>
	static GameObject kernelP, popcornP, flyingP, coinP, medalP, connectP, popP, butterP, splashP, scoreLabelP, plusP,
		planeP, iconP, fingerP, tenSecP, powerupP, flowerP, clickP;
	static Texture popcornTex, butterTex;

	/// <summary>
	/// The order here sets the order of the spinner sprites and the shop's three-per-row icon grid,
	/// and each entry with the prefix game_powerup_ must name a sprite in the atlas list.
	/// </summary>
	public static readonly string[] Powerups = { "frenzy", "+100", "laser", "x2", "finger", "magnet", "slowmotion", "bomb", "10sec" };

	public static void Register() {
		UnityPlayer.Build(Assets);
		UnityPlayer.RegisterLevel(0, Loading);
		UnityPlayer.RegisterLevel(1, Game);
	}

	// --- small makers ---
	static Vector3 V(float x, float y, float z = 0f) { return new Vector3(x, y, z); }
	/// <summary>
	/// Parsing uses the invariant culture so the decimal point in the specs reads the same under
	/// any system locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent. Scale is reset
	/// to one, and an inactive object is deactivated only after it is placed.
	/// </summary>
	static GameObject Go(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = V(x, y, z);
		go.transform.localScale = Vector3.one;
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Sc returns the same object so scaling can wrap Go; z defaults to 1 so flat widgets keep
	/// their depth scale.
	/// </summary>
	static GameObject Sc(GameObject go, float x, float y, float z = 1f) { go.transform.localScale = V(x, y, z); return go; }

	static T Make<T>(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f, bool active = true) where T : Component {
		return Go(name, parent, x, y, z, active).AddComponent<T>();
	}

	static GameObject Pre(GameObject go) { UnityPlayer.MakePrefab(go); return go; }

	/// <summary>
	/// Res makes go a prefab and registers it under path for Resources loading, then returns it for
	/// more wiring.
	/// </summary>
	static GameObject Res(string path, GameObject go) { Resources.Register(path, Pre(go)); return go; }

	// A renderer with its own material; colorProp names the shader colour the scripts read.
	static MeshRenderer Rend(GameObject go, string colorProp = "_MainTexColor") {
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		r.sharedMaterial.color = Color.white;
		// Both the main colour and the named property start white; a null colorProp leaves only
		// the main colour set.
		if (colorProp != null) r.sharedMaterial.SetColor(colorProp, Color.white);
		return r;
	}

	static GameObject Mesh(string name, GameObject parent, float size = 1f, float x = 0f, float y = 0f, float z = 0f) {
		GameObject go = Sc(Go(name, parent, x, y, z), size, size, size);
		Rend(go);
		return go;
	}

	/// <summary>
	/// Only a name and a length are set on the clip.
	/// </summary>
	static AudioClip S(string name, float length = 0.5f) { return new AudioClip { name = name, length = length }; }

	static AudioSource Src(GameObject go, AudioClip clip = null, bool loop = false, bool playOnAwake = false) {
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = clip;
		a.loop = loop;
		a.playOnAwake = playOnAwake;
		return a;
	}

	static TextMesh Text(string name, GameObject parent, string text, float x = 0f, float y = 0f, float z = 0f) {
		TextMesh t = Make<TextMesh>(name, parent, x, y, z);
		t.text = text;
		Rend(t.gameObject);
		return t;
	}

	// Clips "Name length Event@time Event ..." separated by ';' (an event without a time is at the clip's end); the first is the default clip.
	static Animation Anim(GameObject go, string spec, bool playAutomatically = false) {
		Animation a = go.AddComponent<Animation>();
		a.playAutomatically = playAutomatically;
		foreach (string c in spec.Split(';')) {
			string[] w = c.Trim().Split(' ');
			AnimationClip clip = new AnimationClip { name = w[0], length = F(w[1]) };
			for (int i = 2; i < w.Length; i++) {
				string[] e = w[i].Split('@');
				clip.AddEvent(new AnimationEvent { functionName = e[0], time = e.Length > 1 ? F(e[1]) : clip.length });
			}
			a.AddClip(clip, clip.name);
			// Only the first clip in the spec becomes the default, because later clips find a.clip
			// already set.
			if (a.clip == null) a.clip = clip;
		}
		return a;
	}

	static ParticleSystem Particles(GameObject go, float duration, bool playOnAwake = false) {
		ParticleSystem p = go.AddComponent<ParticleSystem>();
		p.duration = duration;
		p.loop = false;
		p.playOnAwake = playOnAwake;
		return p;
	}

	// A one-shot effect that removes itself once played.
	static GameObject Fx(string name, float duration) {
		GameObject go = Go(name, null);
		// playOnAwake is true, so each instance starts playing as soon as it is created or
		// activated.
		Particles(go, duration, true);
		go.AddComponent<ParticleRemoveScript>();
		return Pre(go);
	}

	// NGUI widgets: sizes in pixels of the 480x800 screen, as a widget's scale.
	static UILabel Label(GameObject parent, string name, float x, float y, string text, float size = 30f, bool active = true) {
		// The size becomes the x and y scale: size 30 gives a local scale of (30, 30, 1).
		UILabel l = Sc(Go(name, parent, x, y, 0f, active), size, size).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite Sprite(GameObject parent, string name, float x, float y, string sprite, float w = 60f, float h = 60f, bool active = true) {
		UISprite s = Sc(Go(name, parent, x, y, 0f, active), w, h).AddComponent<UISprite>();
		s.atlas = gameAtlas;
		s.spriteName = sprite;
		return s;
	}

	// A tappable widget (collider); with fn, NGUI's UIButtonMessage sends fn to target on a click.
	static GameObject Button(GameObject parent, string name, float x, float y, string sprite, string text = null, GameObject target = null, string fn = null, float w = 160f, float h = 60f) {
		GameObject b = Go(name, parent, x, y);
		UISprite s = b.AddComponent<UISprite>();
		s.atlas = gameAtlas;
		s.spriteName = sprite;
		// The collider takes the widget's pixel size, for example 160 by 60. When text is given,
		// its label is the button's first child, which the popup relies on through GetChild(0).
		b.AddComponent<BoxCollider>().size = V(w, h, 1f);
		if (text != null) Label(b, name + "Label", 0f, 0f, text, 26f);
		if (fn != null) {
			UIButtonMessage m = b.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = fn;
		}
		return b;
	}

	// --- prefabs and the resources the scripts load by path ---
	static void Assets() {
		// All four atlases share this one name list, so any sprite name resolves on the game,
		// menu, HD and SD atlases alike.
		string[] sprites = { "game_powerup_frenzy", "game_powerup_+100", "game_powerup_laser", "game_powerup_x2", "game_powerup_finger",
			"game_powerup_magnet", "game_powerup_slowmotion", "game_powerup_bomb", "game_powerup_10sec", "game_powerup_activateSpinner",
			"game_powerup_btn_on", "game_powerup_btn_off", "game_powerup_btn_glow", "star", "coin", "pause", "button", "panel_bg",
			"frenzy_banner", "butter_splash", "timebar", "shop_bg", "shop_bar", "shop_title_coins", "shop_title_upgrades",
			"shop_title_powerups", "shop_title_settings", "shop_row", "close", "finger", "loading_bar", "black",
			"settings_music_0", "settings_music_1", "settings_music_2", "settings_sfx_0", "settings_sfx_1", "settings_sfx_2" };
		gameAtlas = Atlas("GameAtlas", 1024, sprites);
		menuAtlas = Atlas("MenuAtlas", 1024, sprites).gameObject;
		// Only the HD atlases stay in fields; the 512 SD copies, like the SD font, are reachable
		// only by their resource paths.
		Resources.Register("NGUIAtluses/SDAtluses/GameAtlasSD", Atlas("GameAtlasSD", 512, sprites).gameObject);
		Resources.Register("NGUIAtluses/SDAtluses/MenuAtlasSD", Atlas("MenuAtlasSD", 512, sprites).gameObject);
		gameFont = Pre(Make<UIFont>("GameFont", null).gameObject);
		Res("Fonts/GameFontSD", Make<UIFont>("GameFontSD", null).gameObject);

		popcornTex = new Texture2D(64, 64) { name = "popcorn" };
		butterTex = new Texture2D(64, 64) { name = "popcorn_butter" };
		foreach (string ic in "kingofpop combomaster butterFinger timetraveler shakey coincollector mrfrenzy bomber gambler piggybank perfectpop popper finishline".Split(' '))
			Resources.Register("Textures/AchievementIcons/bonus_icon_" + ic, new Texture2D(128, 128) { name = "bonus_icon_" + ic });
		Resources.Register("Audio/sfx_menu_powerup_lazergun", S("sfx_menu_powerup_lazergun", 1f));
		Resources.Register("Audio/sfx_menu_powerup_2x", S("sfx_menu_powerup_2x", 1f));

		// kernel: regular and burnt looks, frozen until its launch
		GameObject k = Go("Kernel", null);
		KernelScript ks = k.AddComponent<KernelScript>();
		ks.RotMin = -180f; ks.RotMax = 180f; ks.XVelMin = -1.5f; ks.XVelMax = 1.5f; ks.YVelMin = 2f; ks.YVelMax = 5f;
		ks.kernel = Mesh("KernelMesh", k);
		ks.burntKernel = Mesh("BurntKernelMesh", k);
		// The backdrop is 1.4 times larger and sits 0.1 further along +z, which puts it behind the
		// kernel for a camera looking along +z.
		ks.burntKernelBackdrop = Mesh("BurntKernelBackdrop", k, 1.4f, 0f, 0f, 0.1f);
		k.AddComponent<Rigidbody>().isKinematic = true;
		k.AddComponent<SphereCollider>();
		Anim(k, "KernelBounceAnim 0.3");
		// The whole kernel, meshes included, is scaled to 0.35 before it becomes a prefab.
		kernelP = Pre(Sc(k, 0.35f, 0.35f, 0.35f));

		popcornP = Pre(Popcorn("Popcorn", false));
		// The flying copy gets a kinematic rigidbody, so physics forces do not move it.
		flyingP = Pre(Popcorn("FlyingPopcorn", true));

		GameObject coin = Sc(Go("ShakeCoin", null), 0.09f, 0.09f, 0.09f);
		TrailRenderer tr = coin.AddComponent<TrailRenderer>();
		Rigidbody crb = coin.AddComponent<Rigidbody>();
		crb.drag = 8f;
		coin.AddComponent<SphereCollider>();
		ShakeCoinScript cs = coin.AddComponent<ShakeCoinScript>();
		cs.tr = tr; cs.shakeCoin = Mesh("CoinMesh", coin); cs.shakeCoinTrailTime = 0.3f; cs.NumShakeCoinSeconds = 1;
		cs.initialAngularVelocity = V(0f, 6f, 0f); cs.MagnetFallDist = 0.3f; cs.ShakeCoinTutorialDist = 0.35f; cs.MoveSpeed = 1.5f;
		coinP = Pre(coin);

		// MedalFx is both kept in a field for the director and registered for loading by path.
		medalP = Fx("MedalFx", 1f);
		Resources.Register("Prefabs/Particles/MedalFx", medalP);
		Resources.Register("Prefabs/Particles/FX Connect Corn", Fx("FX Connect Corn", 1f));
		Resources.Register("Prefabs/LaserEffect/Explosion 10", Fx("Explosion 10", 0.5f));
		Res("Prefabs/LaserEffect/wave billboard 11", Mesh("wave billboard 11", null));
		Res("Prefabs/IndicatorPlane", Mesh("IndicatorPlane", null, 0.3f));

		GameObject connect = Go("ConnectCornParticles", null);
		ConnectCornParticleScript ccs = connect.AddComponent<ConnectCornParticleScript>();
		ccs.particleSystem = Particles(connect, 1f);
		ccs.ringSystem = Particles(Go("Ring", connect), 1f);
		connectP = Pre(connect);

		GameObject pop = Go("KernelPopParticles", null);
		Particles(pop, 0.5f);
		CornPopParticlesScript pps = pop.AddComponent<CornPopParticlesScript>();
		pps.liveTime = 0.5f;
		pps.triangleTransforms = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// This places three triangles at angles 0, 2.1 and 4.2 radians on a circle of radius
			// 0.1; the second one sits at about (-0.05, 0.086).
			GameObject tri = Sc(Go("Triangle" + i, pop, Mathf.Cos(i * 2.1f) * 0.1f, Mathf.Sin(i * 2.1f) * 0.1f), 0.1f, 0.1f, 0.1f);
			Rend(tri, "_TintColor");
			pps.triangleTransforms[i] = tri.transform;
		}
		popP = Pre(pop);

		GameObject butter = Go("ButterParticles", null);
		butter.AddComponent<ButterParticleRemoveScript>().butterParticles = Particles(Go("ButterDrops", butter), 0.8f);
		butterP = Pre(butter);

		GameObject splash = Go("ButterSplash", null);
		ButterSplashScript bs = splash.AddComponent<ButterSplashScript>();
		bs.frame = Sprite(splash, "ButterSplashFrame", 0f, 0f, "butter_splash", 120f, 60f);
		bs.label = Label(splash, "ButterSplashLabel", 0f, 0f, "+0", 36f);
		bs.TimeScale = 1f; bs.startTimeToLive = 1.5f; bs.FadeOutScaleAmt = 1f; bs.UpdateRate = 0.05f;
		Anim(splash, "ButterSplash2xPointsScaleUpAnim 0.3");
		splashP = Pre(splash);

		UILabel scoreLabel = Sc(Go("MultiplierScoreLabel", null), 30f, 30f).AddComponent<UILabel>();
		scoreLabel.gameObject.AddComponent<ScoreLabelScript>().label = scoreLabel;
		scoreLabelP = Pre(scoreLabel.gameObject);
		UILabel plus = Sc(Go("PlusPointsLabel", null, 60f, -40f), 28f, 28f).AddComponent<UILabel>();
		plus.gameObject.AddComponent<ScorePlusPointsLabelScript>().label = plus;
		plusP = Pre(plus.gameObject);

		// The plane is a thin bar, 0.08 of its length in y.
		GameObject plane = Sc(Go("TargetConnectingPlane", null), 1f, 0.08f, 1f);
		Rend(plane);
		plane.AddComponent<TargetConnectingPlaneScript>().initialColor = new Color(1f, 1f, 1f, 0.8f);
		// RemoveSelf fires at the clip's end, at 0.5 seconds.
		Anim(plane, "ConnectingPlaneFadeToRed 0.5 RemoveSelf");
		planeP = Pre(plane);
		GameObject icon = Mesh("TargetIcon", null, 0.6f);
		TargetIconScript tis = icon.AddComponent<TargetIconScript>();
		tis.rotationVector = V(0f, 0f, 180f);
		tis.initialCol = new Color(1f, 1f, 1f, 0.9f);
		Anim(icon, "TargetIconFadeToRed 0.5 RemoveSelf");
		iconP = Pre(icon);

		fingerP = Mesh("TutorialFinger", null, 0.15f);
		// The finger's only clip plays automatically.
		Anim(fingerP, "FingerConnectAnim 1", true);
		Pre(fingerP);

		tenSecP = Mesh("TenSecFlyingIndicator", null, 0.1f);
		tenSecP.AddComponent<TextMesh>().text = "+10";
		tenSecP.AddComponent<TenSecFlyingIndicatorScript>().MoveSpeed = 3f;
		Pre(tenSecP);

		// a collected power-up: icon, draining bar, and the clip whose end removes it
		powerupP = Go("PowerupPanel", null);
		powerupP.AddComponent<BoxCollider>().size = V(80f, 80f, 1f);
		// The time bar sits 50 pixels below the icon, and its 70x8 fill is set as the slider
		// foreground.
		UISlider bar = Make<UISlider>("PowerupIconTimeBar", powerupP, 0f, -50f);
		bar.foreground = Sprite(bar.gameObject, "PowerupTimeBarFill", 0f, 0f, "timebar", 70f, 8f).transform;
		Make<UISprite>("PowerupIconSprite", powerupP).atlas = gameAtlas;
		powerupP.AddComponent<PowerupPanelScript>();
		Anim(powerupP, "PowerupPanelRemoveAnim 0.3 RemoveSelf");
		Pre(powerupP);

		flowerP = Pre(Mesh("WallFlower", null, 0.8f));
		clickP = Go("ClickParticles", null);
		Particles(clickP, 0.3f);
		Pre(clickP);

		// the bag-shake game's pieces
		GameObject before = Mesh("popcornBag_before", null, 0.6f);
		before.AddComponent<PopcornBagScript>().rotRate = 40f;
		Res("Prefabs/BagShakeMode/popcornBag_before", before);
		GameObject ind = Go("ShakePopcornIndicator", null);
		ShakePopcornIndicatorScript sis = ind.AddComponent<ShakePopcornIndicatorScript>();
		sis.animationScale = 1f; sis.adjustmentScale = 1f;
		sis.shakePopcornText = Text("ShakePopcornText", ind, "0");
		// There are two clips: the pop-in is the default, and the 0.4 second pop-out calls
		// PopOutAnimFinished at its end.
		Anim(ind, "ShakePopcornIndicatorPopAnim 0.2; ShakePopcornIndicatorScriptPopOutAnim 0.4 PopOutAnimFinished");
		Res("Prefabs/BagShakeMode/ShakePopcornIndicator", ind);
		UISprite help = Sprite(null, "BagShakeHelpFinger", 0f, -150f, "finger", 80f, 80f);
		help.gameObject.AddComponent<BagShakeHelpFingerScript>();
		// The appear clip plays automatically, and its end calls KickOffMovementAnimation.
		Anim(help.gameObject, "BagShakeFingerAppear 0.3 KickOffMovementAnimation; BagShakeFingerMoveAnimation 1", true);
		Res("Prefabs/BagShakeMode/BagShakeHelpFinger", help.gameObject);

		// shot groups: each kernel "x,y,vx,vy,delay[,b]" (position from the launcher, launch velocity, delay, burnt)
		ShotGroup("Prefabs/ShotGroups/", "ShotGroupLine3", "-4,0,0.4,12.5,0 0,0,0,12.9,0.15 4,0,-0.4,12.5,0.3");
		ShotGroup("Prefabs/ShotGroups/", "ShotGroupFan5", "0,0,-1.4,12.2,0 0,0,-0.7,12.8,0.1 0,0,0,13.2,0.2 0,0,0.7,12.8,0.3 0,0,1.4,12.2,0.4");
		ShotGroup("Prefabs/ShotGroups/", "ShotGroupBurnt4", "-3,0,0.5,12.5,0 -1,0,0.2,13,0.2 1,0,-0.2,13,0.2,b 3,0,-0.5,12.5,0.4");
		ShotGroup("Prefabs/ShotGroups/", "ShotGroupPair2", "-2,0,0.6,13,0 2,0,-0.6,13,0");
		ShotGroup("Prefabs/Tutorial/", "TutorialShotGroup2KernelsAnd1Burnt", "-3,0,0.3,12.5,0 0,0,0,12.5,0,b 3,0,-0.3,12.5,0");
		ShotGroup("Prefabs/Tutorial/", "TutorialShotGroupCombo", "-4.5,0,0,12.5,0 -1.5,0,0,12.5,0 1.5,0,0,12.5,0 4.5,0,0,12.5,0");
	}

	static UIAtlas Atlas(string name, int size, string[] sprites) {
		UIAtlas a = Make<UIAtlas>(name, null);
		a.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		// The texture is size pixels square, and every sprite gets the same inner rect, which
		// covers 80 pixels at 1024 and 40 pixels on the 512 SD atlases.
		a.spriteMaterial.mainTexture = new Texture2D(size, size) { name = name };
		// inner in texture coordinates: an 80 pixel icon at HD size
		foreach (string s in sprites) a.spriteList.Add(new UIAtlas.Sprite { name = s, inner = new Rect(0f, 0f, 40f / 512f, 40f / 512f) });
		Pre(a.gameObject);
		return a;
	}

	static GameObject Popcorn(string name, bool flying) {
		GameObject go = Sc(Go(name, null), 0.4f, 0.4f, 0.4f);
		Rend(go, null);
		// The trail starts with time 0, so it draws nothing, while TrailRendererTime holds 0.3.
		go.AddComponent<TrailRenderer>().time = 0f;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = flying;
		rb.mass = 5f;
		go.AddComponent<SphereCollider>();
		PoppedCornScript p = go.AddComponent<PoppedCornScript>();
		p.isFlyingPopcorn = flying; p.FlyToScoreSpeed = 8f; p.TrailRendererTime = 0.3f; p.shadowPlaneScale = Vector3.one;
		return go;
	}

	static void ShotGroup(string folder, string name, string kernels) {
		GameObject group = Go(name, null);
		int i = 0;
		foreach (string k in kernels.Split(' ')) {
			string[] w = k.Split(',');
			// Kernels are named Kernel0, Kernel1 and so on in spec order, and each is placed by
			// its x and y only.
			KernelScript ks = Make<KernelScript>("Kernel" + i++, group, F(w[0]), F(w[1]));
			ks.launchVel = V(F(w[2]), F(w[3]));
			ks.launchAngVel = V(0f, 0f, 60f);
			ks.launchDelayTime = F(w[4]);
			// A kernel with more than five fields is burnt, whatever its sixth field says.
			ks.isBurnt = w.Length > 5;
		}
		Res(folder + name, group);
	}

	// --- level 0: the loading screen ---
	static void Loading() {
		// A scale of 0.0025 maps 800 pixels to 2 world units, which is the full height seen by a
		// camera with orthographic size 1.
		GameObject root = Sc(Go("UI Root (Loading)", null), 0.0025f, 0.0025f, 0.0025f);
		root.AddComponent<UIRoot>();
		Camera cam = Make<Camera>("LoadingCamera", root);
		cam.orthographic = true;
		cam.orthographicSize = 1f;
		UISlider slider = Make<UISlider>("LoadingBar", root, 0f, -300f);
		slider.foreground = Sprite(slider.gameObject, "LoadingBarFill", 0f, 0f, "loading_bar", 400f, 20f).transform;
		slider.sliderValue = 0f;
		slider.gameObject.AddComponent<LoadingScript>();
		Label(root, "LoadingLabel", 0f, -260f, "Loading...");
		// The switcher is a root object and gets the HD atlases and font, not the SD ones.
		AtlasResolutionSwitcher sw = Make<AtlasResolutionSwitcher>("AtlasResolutionSwitcher", null);
		sw.atlases = new GameObject[] { gameAtlas.gameObject, menuAtlas };
		sw.fonts = new GameObject[] { gameFont };
	}
}
