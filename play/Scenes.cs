/*
 * Builds every object of the game's two levels in code and registers one builder for each level
 * number: level 0 gets the splash screen and its service objects, and level 1 gets the menu and
 * the whole game. The level builders call small helpers that create an object, place it relative
 * to a parent, and add renderers, colliders, bodies, text or buttons. Larger builders then set
 * each component's public fields and link components to one another. Most pieces are handed to
 * Host.Prefab, and what it returns is stored in controller fields. Some steps must keep their
 * order because later lines read fields that earlier ones set.
 */
using System.Collections.Generic;
using UnityEngine;

// The game's two levels, built as its scenes lay them out: one world unit a pixel, cameras over the origin
// and behind everything (z -1000), so screen pixel (x, y) is world (x - 512, y - 384); nearer is lower z.
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterLevel(0, SplashLevel);
		Host.RegisterLevel(1, MainLevel);
	}

	#region Helpers

	// An empty object at a local position
	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0f)
	{
		GameObject g = new GameObject(name);
		// The parent is set before the local position so that the position is read relative to the
		// parent; in the other order the object would keep the world origin and its local position
		// would be off by the parent's offset. With a null parent this is a world position.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// An object that is seen
	static GameObject Sprite(string name, Transform parent, float x, float y, float z = 0f, bool shown = true)
	{
		GameObject g = Obj(name, parent, x, y, z);
		// Only a MeshRenderer is added, and shown false leaves it disabled so the object starts
		// hidden; Game.Shown in the tests checks this flag.
		g.AddComponent<MeshRenderer>().enabled = shown;
		return g;
	}

	// An animated sprite
	static AnimationSequence2D Anim(string name, Transform parent, float x, float y, bool shown = true, bool loop = true)
	{
		// The sprite's renderer is added first because AnimationSequence2D draws its frames
		// through renderer.material. With 4 columns, the default single row and 12 frames a
		// second, one pass takes 4 / 12 = 0.33 s; with loop false it plays once and holds the last
		// frame.
		AnimationSequence2D a = Sprite(name, parent, x, y, 0f, shown).AddComponent<AnimationSequence2D>();
		a.Columns = 4;
		a.Loop = loop;
		return a;
	}

	static BoxCollider Box(GameObject g, float w, float h, bool trigger = true)
	{
		BoxCollider c = g.AddComponent<BoxCollider>();
		// The box is 10 deep in z around the object, so at unit scale two boxes meet only when
		// their objects' z differ by less than 10. Trigger is the default, so only callers that
		// pass false get solid boxes.
		c.size = new Vector3(w, h, 10f);
		c.isTrigger = trigger;
		return c;
	}

	static Rigidbody Body(GameObject g, bool kinematic = true)
	{
		Rigidbody r = g.AddComponent<Rigidbody>();
		// Kinematic is the default, so gravity does not move these bodies; Jack and the grenade
		// pass false and so fall under the gravity set in MainLevel.
		r.isKinematic = kinematic;
		return r;
	}

	static TextMesh Text(GameObject g, string text)
	{
		TextMesh t = g.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static TextMesh Label(string name, Transform parent, float x, float y, string text)
	{
		return Text(Obj(name, parent, x, y), text);
	}

	static T Button<T>(string name, Transform parent, float x, float y, float w = 120f, float h = 80f) where T : MenuButton, new()
	{
		GameObject g = Sprite(name, parent, x, y);
		Box(g, w, h);
		T b = g.AddComponent<T>();
		b.ClickSound = g.AddComponent<AudioSource>();
		return b;
	}

	static Camera View(string name, Transform parent)
	{
		// With a null parent this is world z -1000; under a parent it is relative to that parent.
		GameObject g = Obj(name, parent, 0f, 0f, -1000f);
		g.tag = "MainCamera";
		return g.AddComponent<Camera>();
	}

	// A curve through time, value pairs; a looping one repeats
	static AnimationCurve Curve(bool loop, params float[] pairs)
	{
		// The numbers are read as flat time, value pairs: Curve(false, 0, 0, 0.5, 1, 1, 0) gives
		// three keys that rise from 0 to 1 at 0.5 s and fall back to 0 at 1 s. An odd last number
		// is dropped by the integer division.
		Keyframe[] keys = new Keyframe[pairs.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys[i] = new Keyframe(pairs[2 * i], pairs[2 * i + 1]);
		AnimationCurve c = new AnimationCurve(keys);
		// Only the wrap after the last key loops; times before the first key keep the curve's
		// default wrap.
		if (loop)
			c.postWrapMode = WrapMode.Loop;
		return c;
	}

	static List<Transform> Spots(Transform parent, string name, float y, params float[] xs)
	{
		List<Transform> list = new List<Transform>();
		// Names count from 1, so Spots(t, "HeartSpot", -110, 1170) gives one child, HeartSpot1, at
		// (1170, -110); all spots share the one y.
		for (int i = 0; i < xs.Length; i++)
			list.Add(Obj(name + (i + 1), parent, xs[i], y).transform);
		return list;
	}

	#endregion

	#region Level 0: splash

	static void SplashLevel()
	{
		View("SplashCamera", null);

		// At z -100 the splash sits in front of anything at z 0, since nearer is lower z.
		GameObject splash = Sprite("Splash", null, 0f, 0f, -100f);
		splash.AddComponent<SplashScreen>();
		Text(splash, "JACK VS NINJAS");

		GameObject center = Obj("GameCenter", null, 0f, 0f);
		center.tag = "PermaGameCenter";
		GameCenterControl gc = center.AddComponent<GameCenterControl>();
		gc.LeaderBoards = "com.example.jackvsninjas.highscores";
		gc.bDevMode = false;

		// The purchase manager is built before the advert center because its component is handed
		// to AdvertCenter.PurchaseScript below.
		GameObject purchases = Obj("PurchaseManager", null, 0f, 0f);
		purchases.tag = "PurchaseManager";
		PurchaseManager pm = purchases.AddComponent<PurchaseManager>();

		GameObject adverts = Obj("AdvertCenter", null, 0f, 0f);
		adverts.tag = "AdvertCenter";
		adverts.AddComponent<AdvertCenter>().PurchaseScript = pm;
	}

	#endregion

	#region Level 1: menu and game

	static void MainLevel()
	{
		// Gravity is physics state shared by the whole scene: 1500 units, i.e. pixels, per second
		// squared downward. It pulls only non-kinematic bodies, which in this class are Jack and
		// the grenade.
		Physics.gravity = new Vector3(0f, -1500f, 0f);

		GameObject menu = Obj("MenuController", null, 0f, 0f);
		menu.tag = "MainMenuControl";
		MenuController mc = menu.AddComponent<MenuController>();
		mc.MainMenuGUIPrefab = Menu();
		// The ParticleSystem is added to the object that Host.Prefab returns, not to the one
		// passed in.
		mc.ParticlePrefab = Host.Prefab(Obj("Particles", null, 0f, 200f, 50f));
		mc.ParticlePrefab.AddComponent<ParticleSystem>();
		mc.MainGameGUIPrefab = Game();
	}

	static GameObject Menu()
	{
		// The camera, title, buttons and pose all hang under this one root, which Host.Prefab
		// receives at the end; the credits screen is a root of its own.
		Transform root = Obj("Menu", null, 0f, 0f).transform;
		View("MenuCamera", root);
		Label("Title", root, 0f, 250f, "JACK VS NINJAS");

		// The Play box, 240 by 100 centred at (0, 40), covers screen x 392 to 632 and y 374 to
		// 474; Return is its key.
		Button<PlayButton>("Play", root, 0f, 40f, 240f, 100f).KeyboardShortcut = KeyCode.Return;
		// Each overlay sits on its button's spot but at z -1, one unit nearer, and starts hidden.
		Button<MuteButton>("Mute", root, -375f, -250f).OverlayDisplay = Sprite("MuteOverlay", root, -375f, -250f, -1f, false).GetComponent<MeshRenderer>();
		Button<TutorialButton>("Tutorial", root, -225f, -250f).OverlayDisplay = Sprite("TutorialOffOverlay", root, -225f, -250f, -1f, false).GetComponent<MeshRenderer>();

		GameObject credits = Sprite("CreditsScreen", null, 0f, 0f, -100f);
		// A trigger box 1024 by 768 centred on the origin covers the whole screen by the mapping
		// above.
		Box(credits, 1024f, 768f);
		credits.AddComponent<CreditsScreenControl>();
		Text(credits, "JACK VS NINJAS - A TELRATIA GAME");
		// The credits screen goes to CreditsObject as a prefab rather than being left standing in
		// the menu.
		Button<CreditsButtonControl>("Credits", root, -75f, -250f).CreditsObject = Host.Prefab(credits);

		// The bottom row has six buttons at y -250 (screen y 134), from x -375 to 375 in steps of
		// 150, so their 120-wide boxes leave 30 between neighbours.
		Button<GameScoresButton>("Scores", root, 75f, -250f);
		Button<GameAchievementsButton>("Achievements", root, 225f, -250f);
		Button<InternetButton>("Website", root, 375f, -250f);

		JackPoseAnimation pose = Sprite("JackPose", root, -700f, -60f).AddComponent<JackPoseAnimation>();
		// StartX matches the x the pose was built at, and EndX lies 400 to its right.
		pose.StartX = -700f;
		pose.EndX = -300f;
		return Host.Prefab(root.gameObject);
	}

	// The whole game under one root, so that a restart clears it
	static GameObject Game()
	{
		GameObject root = Obj("GameController", null, 0f, 0f);
		root.tag = "GameController";
		Transform t = root.transform;
		GameController gc = root.AddComponent<GameController>();
		// Music, bark and powerup sounds each get their own AudioSource on the root, so one does
		// not cut off another.
		gc.PrimaryMusic = root.AddComponent<AudioSource>();
		gc.DogBarkAudio = root.AddComponent<AudioSource>();
		gc.PowerupAudio = root.AddComponent<AudioSource>();
		gc.NoSpawnDuration = 2f;
		gc.BalloonOnlyDuration = 4f;
		gc.BossDuration = 5f;
		gc.BossTransitionDuration = 3f;
		gc.PowerupSpawnDelay = 3f;
		// The chained assignment gives all four powerups the same 8 s.
		gc.DurationCompanion = gc.DurationLaserGun = gc.DurationHatCharge = gc.DurationDoubleTap = 8f;

		// camera, falling when Jack dies, with the screens it carries
		Camera cam = View("GameCamera", t);
		CameraControl cc = cam.gameObject.AddComponent<CameraControl>();
		// Children of the camera at local z 900, 600 and 700 end up at world z -100, -400 and -300
		// and move with the camera when CameraControl drops it. The stats screen is the nearest of
		// the three and the speed lines the farthest.
		cc.SpeedLines = Sprite("SpeedLines", cam.transform, 0f, 0f, 900f).GetComponent<MeshRenderer>();
		gc.StatsScreenParent = Obj("StatsParent", cam.transform, 0f, 0f, 600f).transform;
		Transform pauseParent = Obj("PauseParent", cam.transform, 0f, 0f, 700f).transform;

		// HUD
		Transform hud = Obj("HUD", t, 0f, 0f, -200f).transform;
		// Points and Multiplier are plain objects with text, not sprites; their offsets against
		// the left anchor are (100, -40) and (100, -80).
		gc.PointsGUI = Text(Anchored("Points", hud, GUIAnchorScript.GUIAnchorX.Left, 100f, -40f, false), "0");
		gc.MultiplierGUI = Text(Anchored("Multiplier", hud, GUIAnchorScript.GUIAnchorX.Left, 100f, -80f, false), "");
		// Each small heart takes the same anchor and offset as the heart of its number, at x -60,
		// 0 and 60 about the centre. Game.Health counts a shown heart as two and a shown small
		// heart as one, so three shown hearts read 6.
		gc.Heart1 = Anchored("Heart1", hud, GUIAnchorScript.GUIAnchorX.Centre, -60f, -40f, true).GetComponent<MeshRenderer>();
		gc.Heart2 = Anchored("Heart2", hud, GUIAnchorScript.GUIAnchorX.Centre, 0f, -40f, true).GetComponent<MeshRenderer>();
		gc.Heart3 = Anchored("Heart3", hud, GUIAnchorScript.GUIAnchorX.Centre, 60f, -40f, true).GetComponent<MeshRenderer>();
		gc.SmallHeart1 = Anchored("SmallHeart1", hud, GUIAnchorScript.GUIAnchorX.Centre, -60f, -40f, true).GetComponent<MeshRenderer>();
		gc.SmallHeart2 = Anchored("SmallHeart2", hud, GUIAnchorScript.GUIAnchorX.Centre, 0f, -40f, true).GetComponent<MeshRenderer>();
		gc.SmallHeart3 = Anchored("SmallHeart3", hud, GUIAnchorScript.GUIAnchorX.Centre, 60f, -40f, true).GetComponent<MeshRenderer>();
		GameObject pauseButton = Anchored("Pause", hud, GUIAnchorScript.GUIAnchorX.Right, -50f, -50f, true);
		Box(pauseButton, 60f, 60f);
		PauseControl pause = pauseButton.AddComponent<PauseControl>();
		pause.KeyboardShortcut = KeyCode.Escape;
		// Pause and controller point at each other, through this field and gc.PauseButtonScript
		// below. PauseParent is the camera child at world z -300, and PauseDisplay is a separate
		// prefab.
		pause.GameControlScript = gc;
		pause.PauseParent = pauseParent;
		pause.PauseDisplay = PauseDisplay();
		gc.PauseButtonScript = pause;

		// crosshair, kept to the right of Jack (to his left in a boss fight)
		GameObject crosshair = Sprite("Crosshair", t, 200f, -200f, -150f);
		crosshair.tag = "Crosshair";
		CursorFollowScript cursor = crosshair.AddComponent<CursorFollowScript>();
		// Rect(50, -200, 400, 500) spans world x 50 to 450 and y -200 to 300, which by the mapping
		// is screen x 562 to 962 and y 184 to 684. Depth -150 matches the sprite's own z.
		cursor.WorldBoundaries = new Rect(50f, -200f, 400f, 500f);
		cursor.Depth = -150f;
		gc.TouchLookAt = crosshair.transform;

		GameObject ground = Obj("Ground", t, 0f, -300f);
		ground.tag = "GroundTrigger";
		// A solid box 100 high at y -300 has its top at y -250. Jack (100 high at -200), the panda
		// (120 at -190), the companion (60 at -220) and obstacles on their spots (50 at -225) all
		// have their bottom edge at that height.
		Box(ground, 4096f, 100f, false);

		GameObject recycling = Obj("Recycling", t, 0f, -2000f);
		// At y -2000 this parent is far below the lowest world y on screen, -384.
		gc.RecyclingParent = recycling.transform;

		// pickups, obstacles, bullets and ninjas, kept for reuse by the controller
		gc.HeartPrefab = Pickup("Heart", PickUpMethod.Heart, 40f, 40f, 0f, true);
		gc.BalloonPrefabLow = Pickup("LowBalloon", PickUpMethod.Balloon, 50f, 60f, 10f, true);
		gc.BalloonPrefabMid = Pickup("MidBalloon", PickUpMethod.Balloon, 50f, 60f, 20f, true);
		gc.ObstaclePrefab = Obstacle("Bin");
		gc.ObstacleWoodsPrefab = Obstacle("Log");
		// The bullet flies toward positive x at 1200 and lasts 0.8; the rocket ninja's missile
		// uses -400 and so flies the other way. The missile is not stored on the controller; it
		// goes to the rocket ninja below.
		gc.BulletPrefab = Projectile("Bullet", "Projectile", PickUpMethod.Projectile_Bullet, 30f, 12f, 1200f, 0.8f);
		GameObject missile = Projectile("Missile", "Missile", PickUpMethod.Projectile_Missile, 40f, 16f, -400f, 3f);
		gc.EnemyPrefab = Ninja("Ninja", EnemyType.Ninja, 100f, null);
		// A null missile, as for the plain ninja, leaves MissileSpawnPoint unset.
		gc.RocketEnemyPrefab = Ninja("RocketNinja", EnemyType.RocketNinja, 200f, missile);

		gc.PlayerPrefab = Jack();
		gc.CompanionPrefab = Companion();
		gc.BossObject = Panda();
		gc.BossFightDisplay = Display("BossFightDisplay");
		gc.LaserGunPowerupPrefab = Display("LaserGunDisplay");
		gc.HatChargePowerupPrefab = Display("HatChargeDisplay");
		gc.CompanionPowerupPrefab = Display("CompanionDisplay");
		gc.DoubleTapPowerupPrefab = Display("DoubleTapDisplay");
		gc.StatsScreenPrefab = StatsScreen();

		GameObject tutorial = Obj("Tutorial", null, 0f, 0f);
		TutorialControl tc = tutorial.AddComponent<TutorialControl>();
		// Both hints have null parents and are prefabs of their own, at x -250 and 250, 60 above
		// the centre and at z -100.
		tc.TouchTutorial = Host.Prefab(Text(Obj("TouchHint", null, -250f, 60f, -100f), "TAP THE BOTTOM LEFT TO JUMP").gameObject);
		tc.MoveTutorial = Host.Prefab(Text(Obj("MoveHint", null, 250f, 60f, -100f), "TOUCH THE RIGHT TO AIM AND FIRE").gameObject);
		tc.TouchDelay = 1f;
		tc.MoveDelay = 4f;
		tc.Duration = 10f;
		gc.TutorialPrefab = Host.Prefab(tutorial);

		// The terrain must be built before the spawner, because es.TerrainControlScript reads this
		// field; the spawner is then handed back to the terrain as well.
		gc.TerrainControlScript = Terrain(t, gc);

		GameObject spawner = Obj("EnemySpawner", t, 0f, 0f);
		EnemySpawner es = spawner.AddComponent<EnemySpawner>();
		es.GameControlScript = gc;
		es.TerrainControlScript = gc.TerrainControlScript;
		// The spawn point at world x 600 is screen x 1112, past the right edge of the 1024-wide
		// screen.
		es.SpawnPoint = Obj("NinjaSpawn", spawner.transform, 600f, -200f).transform;
		es.SpawnDelay = 3f;
		es.RocketEnemyChance = 0.3f;
		gc.EnemySpawnScript = es;
		gc.TerrainControlScript.EnemySpawnScript = es;

		return Host.Prefab(root);
	}

	// A HUD piece kept in place on the screen's top edge
	static GameObject Anchored(string name, Transform hud, GUIAnchorScript.GUIAnchorX x, float dx, float dy, bool shown)
	{
		// The piece starts at the HUD origin, and the anchor and Offset are all the placement it
		// is given; hidden pieces get no renderer from here.
		GameObject g = shown ? Sprite(name, hud, 0f, 0f) : Obj(name, hud, 0f, 0f);
		GUIAnchorScript a = g.AddComponent<GUIAnchorScript>();
		a.XAnchor = x;
		a.YAnchor = GUIAnchorScript.GUIAnchorY.Top;
		a.Offset = new Vector2(dx, dy);
		return g;
	}

	static GameObject PauseDisplay()
	{
		GameObject display = Sprite("PauseDisplay", null, 0f, 0f);
		Text(display, "PAUSED");
		// Both buttons are children of the display and so part of its prefab. Their 70-high boxes
		// at y -20 and -110 span -55 to 15 and -145 to -75, leaving 20 between them.
		Button<ResumeButtonDirect>("ResumeButton", display.transform, 0f, -20f, 200f, 70f);
		Button<PlayButtonDirect>("Menu", display.transform, 0f, -110f, 200f, 70f);
		return Host.Prefab(display);
	}

	static GameObject StatsScreen()
	{
		GameObject stats = Sprite("StatsScreen", null, 0f, 0f);
		Text(stats, "GAME OVER");
		Transform t = stats.transform;
		StatsScreenControl sc = stats.AddComponent<StatsScreenControl>();
		sc.ScoreText = Label("Score", t, 0f, 120f, "");
		sc.TimeText = Label("Time", t, 0f, 70f, "");
		sc.EscapeText = Label("Escapes", t, 0f, 20f, "");
		// The 220-wide boxes at x -130 and 130 span -240 to -20 and 20 to 240.
		sc.Restart = Button<RestartButton>("Restart", t, -130f, -150f, 220f, 80f);
		sc.MainMenu = Button<ShowMenuButton>("Menu", t, 130f, -150f, 220f, 80f);

		// The buy screen has a null parent and its own prefab, kept on the stats screen as
		// BuyScreenPrefab; both of its buttons hold its BuyScreenScript.
		GameObject buy = Sprite("BuyScreen", null, 0f, 0f);
		Text(buy, "REMOVE ADS");
		BuyScreenScript bs = buy.AddComponent<BuyScreenScript>();
		Button<BuyButton>("Buy", buy.transform, -110f, -60f, 180f, 70f).BuyScreen = bs;
		Button<CloseBuyScreenButton>("Close", buy.transform, 110f, -60f, 180f, 70f).BuyScreen = bs;
		sc.BuyScreenPrefab = Host.Prefab(buy);
		return Host.Prefab(stats);
	}

	// A banner on the middle of the screen, fading in and out
	static GameObject Display(string name)
	{
		GameObject g = Sprite(name, null, 0f, 0f);
		DisplayObject d = g.AddComponent<DisplayObject>();
		d.InheritTerrainVelocity = false;
		d.Colour0 = Color.clear;
		// OpeningLerp is 0 at 0 s, reaches 1 by 0.3 s, holds until 2 s and is back to 0 at 2.5 s.
		d.OpeningLerp = Curve(false, 0f, 0f, 0.3f, 1f, 2f, 1f, 2.5f, 0f);
		return Host.Prefab(g);
	}

	#endregion

	#region Jack and his companion

	static GameObject Jack()
	{
		// At world x -600, Jack starts at screen x -88, just off the left edge.
		GameObject jack = Obj("Jack", null, -600f, -200f);
		Transform t = jack.transform;
		// A non-kinematic body with a solid 60 by 100 box lets gravity pull Jack and the ground
		// hold him up.
		Body(jack, false);
		Box(jack, 60f, 100f, false);
		PlayerControlScript p = jack.AddComponent<PlayerControlScript>();
		jack.AddComponent<PickupCollectionScript>();
		p.JumpSound = jack.AddComponent<AudioSource>();
		p.ImpactSound = jack.AddComponent<AudioSource>();
		p.UltimateShotSound = jack.AddComponent<AudioSource>();
		p.RapidRunnerSound = jack.AddComponent<AudioSource>();
		p.PowerUpParticles = jack.AddComponent<ParticleSystem>();

		// Only Running starts shown; Dying and PowerupFlash play once, and the others loop.
		p.RunningAnimation = Anim("Running", t, 0f, 0f).GetComponent<MeshRenderer>();
		p.DyingAnimation = Anim("Dying", t, 0f, 0f, false, false).GetComponent<MeshRenderer>();
		p.BossAnimation = Anim("BossRunning", t, 0f, 0f, false).GetComponent<MeshRenderer>();
		p.ChargingAnimation = Anim("Charging", t, 0f, 0f, false).GetComponent<MeshRenderer>();
		p.UltimateShotAnimation = Anim("UltimateShot", t, 0f, 0f, false).GetComponent<MeshRenderer>();
		p.PowerupAnimation = Anim("PowerupFlash", t, 0f, 0f, false, false).GetComponent<MeshRenderer>();

		GameObject arm = Sprite("Arm", t, 10f, 0f);
		p.ArmObject = arm.GetComponent<MeshRenderer>();
		// The arm is at local x 10, the gun 20 beyond it and the muzzle 40 beyond that, so the
		// unrotated muzzle is 70 right of Jack; the boss arm mirrors this at -10, -20 and -40.
		p.GunScript = Gun("Gun", arm.transform, 20f, false);
		GameObject bossArm = Sprite("BossArm", t, -10f, 0f, 0f, false);
		p.BossArmObject = bossArm.GetComponent<MeshRenderer>();
		p.BossGunScript = Gun("BossGun", bossArm.transform, -20f, true);
		GameObject ulti = Sprite("UltiArm", t, 10f, 0f, 0f, false);
		p.UltiArmObject = ulti.GetComponent<MeshRenderer>();
		// The beam at local x 520 with a 1000-wide box spans 20 to 1020 from the ulti arm. Its box
		// starts disabled, and the overlay sits one unit nearer.
		p.LaserBeamObject = Sprite("LaserBeam", ulti.transform, 520f, 0f, 0f, false);
		p.LaserBeamObject.tag = "LaserBeam";
		Box(p.LaserBeamObject, 1000f, 30f).enabled = false;
		p.LaserBeamOverlay = Sprite("LaserOverlay", ulti.transform, 520f, 0f, -1f, false);

		GameObject shadow = Obj("Shadow", t, 0f, -50f);
		p.ShadowScript = shadow.AddComponent<ShadowComponent>();
		// The shadow is 50 below Jack's centre, so it is at -250, the ground's top, while he
		// stands; ScaleCurve goes 1 at 0, 0.5 at 0.45 and 1 at 0.9.
		p.ShadowScript.FixedHeight = -250f;
		p.ShadowScript.ScaleCurve = Curve(false, 0f, 1f, 0.45f, 0.5f, 0.9f, 1f);
		p.DefaultShadow = Sprite("DefaultShadow", shadow.transform, 0f, 0f).GetComponent<MeshRenderer>();
		p.BossShadow = Sprite("BossShadow", shadow.transform, 0f, 0f, 0f, false).GetComponent<MeshRenderer>();

		p.AutoPilotTutorialX = -300f;
		p.AutoPilotTutorialDuration = 1.5f;
		p.AutoPilotBossX = 0f;
		p.AutoPilotBossDuration = 1.5f;
		p.InvincibilityDuration = 1.5f;
		p.ArmBounceCurve = Curve(false, 0f, 0f, 0.5f, 1f, 1f, 0f);
		p.JumpForce = new Vector3(0f, 700f, 0f);
		return Host.Prefab(jack);
	}

	static GunComponent Gun(string name, Transform arm, float x, bool flip)
	{
		GameObject g = Sprite(name, arm, x, 0f);
		// flip decides both visibility and muzzle side: the plain gun starts shown and the flipped
		// boss gun starts hidden.
		g.GetComponent<MeshRenderer>().enabled = !flip;
		GunComponent gun = g.AddComponent<GunComponent>();
		gun.RotationObject = g.transform;
		gun.SpawnPosition = Obj(name + "Muzzle", g.transform, flip ? -40f : 40f, 0f).transform;
		gun.FlipRotation = flip;
		gun.ReloadTime = 0.2f;
		gun.SoundEffect = g.AddComponent<AudioSource>();
		return gun;
	}

	static GameObject Companion()
	{
		// The opening position matches the build position; the closing x of 700 is screen x 1212,
		// past the right edge.
		GameObject dog = Sprite("Companion", null, -600f, -220f);
		Body(dog);
		Box(dog, 60f, 60f);
		CompanionScript c = dog.AddComponent<CompanionScript>();
		c.OpeningPosition = new Vector3(-600f, -220f, 0f);
		c.DurationPosition = new Vector3(-150f, -220f, 0f);
		c.ClosingPosition = new Vector3(700f, -220f, 0f);
		return Host.Prefab(dog);
	}

	#endregion

	#region Things on the road

	// What Jack picks up or shoots: balloons, hearts and letters
	static GameObject Pickup(string name, PickUpMethod method, float w, float h, float value, bool bounce)
	{
		// The pickup gets a trigger box but no body. Its default animation is one frame, since
		// AnimationSequence2D defaults to one column and one row, and the pop is a hidden child
		// that plays once.
		GameObject g = Sprite(name, null, 0f, 0f);
		g.tag = "PickUp";
		Box(g, w, h);
		PickupControlTwo p = g.AddComponent<PickupControlTwo>();
		p.Method = method;
		p.Value = value;
		p.DeathDuration = 0.3f;
		p.DefaultAnimation = g.AddComponent<AnimationSequence2D>();
		p.OnDeathAnimation = Anim(name + "Pop", g.transform, 0f, 0f, false, false);
		p.OnDeathAudio = g.AddComponent<AudioSource>();
		if (bounce)
		{
			// The bounce curve loops, rising from 0 to 1 and back every second, scaled by 10.
			PowerupBounceScript b = g.AddComponent<PowerupBounceScript>();
			b.BounceCurve = Curve(true, 0f, 0f, 0.5f, 1f, 1f, 0f);
			b.BounceScale = 10f;
		}
		return Host.Prefab(g);
	}

	static GameObject Obstacle(string name)
	{
		GameObject g = Sprite(name, null, 0f, 0f);
		g.tag = "Obstacle";
		// Obstacles are 60 by 50 triggers worth 50 and get no death animation, only the two
		// sounds.
		Box(g, 60f, 50f);
		PickupControlTwo p = g.AddComponent<PickupControlTwo>();
		p.Method = PickUpMethod.Obstacle;
		p.Value = 50f;
		p.DeathDuration = 0.3f;
		p.DefaultAnimation = g.AddComponent<AnimationSequence2D>();
		p.AdditionalNinjaSound = g.AddComponent<AudioSource>();
		p.OnDeathAudio = g.AddComponent<AudioSource>();
		return Host.Prefab(g);
	}

	// Bullets, missiles and lasers: fly along their own axis, then go
	static GameObject Projectile(string name, string tag, PickUpMethod method, float w, float h, float speed, float life)
	{
		// The body is kinematic, so gravity leaves the shot alone; the sign of the speed sets its
		// direction along x.
		GameObject g = Sprite(name, null, 0f, 0f);
		g.tag = tag;
		Body(g);
		Box(g, w, h);
		PickupControlTwo p = g.AddComponent<PickupControlTwo>();
		p.Method = method;
		p.IsProjectile = true;
		p.CanMove = true;
		p.Velocity = new Vector3(speed, 0f, 0f);
		p.DeathAfterTime = true;
		p.MaxLife = life;
		p.DeathDuration = 0.05f;
		p.DefaultAnimation = g.AddComponent<AnimationSequence2D>();
		return Host.Prefab(g);
	}

	static GameObject Ninja(string name, EnemyType type, float value, GameObject missile)
	{
		GameObject g = Sprite(name, null, 0f, 0f);
		g.tag = "Enemy";
		Body(g);
		Box(g, 50f, 90f, false);
		EnemyScript e = g.AddComponent<EnemyScript>();
		e.Type = type;
		e.Value = value;
		e.RunSpeed = 100f;
		e.DeathDuration = 0.5f;
		e.DefaultAnimation = g.AddComponent<AnimationSequence2D>();
		e.OnDeathAnimation = Anim(name + "Dying", g.transform, 0f, 0f, false, false);
		e.OnDeathAudio = g.AddComponent<AudioSource>();
		e.MissilePrefab = missile;
		if (missile != null)
			e.MissileSpawnPoint = Obj("Launcher", g.transform, -40f, 0f).transform;
		return Host.Prefab(g);
	}

	static GameObject Panda()
	{
		// At x -700 the panda starts at screen x -188, off the left edge; DurationPosition -420 is
		// screen x 92.
		GameObject g = Sprite("Panda", null, -700f, -190f);
		g.tag = "Panda";
		Body(g);
		Box(g, 120f, 120f, false);
		BossScript b = g.AddComponent<BossScript>();
		b.OpeningPosition = new Vector3(-700f, -190f, 0f);
		b.DurationPosition = new Vector3(-420f, -190f, 0f);
		// The mouth faces +x, and both panda projectiles fly toward positive x, toward Jack on its
		// right.
		b.ProjectileSpawnPoint = Obj("PandaMouth", g.transform, 80f, -10f).transform;
		b.LaserPrefab = Projectile("PandaLaser", "Missile", PickUpMethod.Projectile_Laser, 60f, 12f, 500f, 3f);
		b.MissilePrefab = Projectile("PandaMissile", "Missile", PickUpMethod.Projectile_Missile, 40f, 16f, 400f, 3f);

		// Unlike the projectiles built by Projectile, the grenade gets a non-kinematic body, a
		// solid box and no velocity, so gravity acts on it.
		GameObject grenade = Sprite("Grenade", null, 0f, 0f);
		grenade.tag = "Grenade";
		Body(grenade, false);
		Box(grenade, 24f, 24f, false);
		PickupControlTwo p = grenade.AddComponent<PickupControlTwo>();
		p.Method = PickUpMethod.Projectile_Grenade;
		p.DeathAfterTime = true;
		p.MaxLife = 4f;
		p.DeathDuration = 0.1f;
		p.DefaultAnimation = grenade.AddComponent<AnimationSequence2D>();
		b.GrenadePrefab = Host.Prefab(grenade);
		return Host.Prefab(g);
	}

	#endregion

	#region Terrain

	// Four layers scrolling left: street, then woods, then the boss, then the street again
	static TerrainControllerTwo Terrain(Transform parent, GameController gc)
	{
		GameObject g = Obj("Terrain", parent, 0f, 0f);
		g.tag = "TerrainControl";
		TerrainControllerTwo tc = g.AddComponent<TerrainControllerTwo>();
		tc.GameControlScript = gc;
		tc.DeathDistance = -2048f;
		tc.SectionTime = 12f;
		// Layers sit at z -50 (near foreground, also at y -330), 0, 100 and 200 (background, also
		// at y 150), so the near foreground is in front and the background farthest back.
		// DeathDistance -2048 is two 1024 tiles.
		tc.NearForegroundParent = Obj("NearForeground", g.transform, 0f, -330f, -50f).transform;
		tc.ForegroundParent = Obj("Foreground", g.transform, 0f, 0f).transform;
		tc.MidgroundParent = Obj("Midground", g.transform, 0f, 0f, 100f).transform;
		tc.BackgroundParent = Obj("Background", g.transform, 0f, 150f, 200f).transform;

		GameObject pop = Sprite("LetterPop", null, 0f, 0f);
		// The pop's LifeSpanCurve runs linearly from 0 to 1 over 0.5 s.
		pop.AddComponent<DisplayTexture>().LifeSpanCurve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
		// The letter is a bouncing pickup with method None and value 50, shared by both foreground
		// kinds. Its pop display is attached after Pickup returns.
		GameObject letter = Pickup("Letter", PickUpMethod.None, 40f, 40f, 50f, true);
		letter.GetComponent<PickupControlTwo>().OnDeathDisplay = Host.Prefab(pop);
		tc.StreetForeground = new GameObject[] { Foreground("StreetForeground", letter, false) };
		tc.WoodsForeground = new GameObject[] { Foreground("WoodsForeground", letter, true) };
		tc.StreetNearForeground = new GameObject[] { Host.Prefab(Sprite("StreetNearForeground", null, 0f, 0f)) };
		tc.WoodsNearForeground = new GameObject[] { Host.Prefab(Sprite("WoodsNearForeground", null, 0f, 0f)) };
		tc.StreetMidground = new GameObject[] { Host.Prefab(Sprite("StreetMidground", null, 0f, 0f)) };
		tc.WoodsMidground = new GameObject[] { Host.Prefab(Sprite("WoodsMidground", null, 0f, 0f)) };
		tc.StreetBackground = new GameObject[] { Host.Prefab(Sprite("StreetBackground", null, 0f, 0f)) };
		tc.WoodsBackground = new GameObject[] { Host.Prefab(Sprite("WoodsBackground", null, 0f, 0f)) };
		tc.TransitionToWoods = Host.Prefab(Sprite("TransitionToWoods", null, 0f, 0f));
		tc.TransitionToStreet = Host.Prefab(Sprite("TransitionToStreet", null, 0f, 0f));

		tc.InitialNearForeground = new GameObject[] { Sprite("StreetNearForeground", tc.NearForegroundParent, 0f, 0f) };
		// These starting pieces are built under the layer parents rather than as prefabs, so they
		// belong to the game root from the start. The two foreground tiles stand 1024 apart.
		tc.InitialForeground = new GameObject[] { Sprite("StreetForeground", tc.ForegroundParent, -1024f, 0f), Sprite("StreetForeground", tc.ForegroundParent, 0f, 0f) };
		tc.InitialMidground = new GameObject[] { Sprite("StreetMidground", tc.MidgroundParent, 0f, 0f) };
		tc.InitialBackground = new GameObject[] { Sprite("StreetBackground", tc.BackgroundParent, 0f, 0f) };
		return tc;
	}

	// A stretch of road, 1024 long from 512 past its origin, with the spots where things may appear
	static GameObject Foreground(string name, GameObject letter, bool woods)
	{
		GameObject g = Sprite(name, null, 0f, 0f);
		Transform t = g.transform;
		TerrainAssetControl a = g.AddComponent<TerrainAssetControl>();
		a.Type = TerrainType.Foreground;
		a.OrbSpawnRate = 0.5f;
		a.ObstacleSpawnRate = 0.4f;
		a.HeartSpawnRate = 0.5f;
		a.PowerupSpawnRate = 0.8f;
		// Low orbs are at -185, high orbs at 0, hearts and the letter at -110, and obstacles at
		// -225, where a 50-high bin's bottom meets the ground's top at -250.
		a.OrbPositionStore = Spots(t, "LowOrb", -185f, 620f, 1060f, 1480f);
		a.HighOrbPositionStore = Spots(t, "HighOrb", 0f, 700f, 1000f, 1300f);
		a.ObstaclePositionStore = Spots(t, "ObstacleSpot", -225f, 860f, 1280f);
		a.HeartPositionStore = Spots(t, "HeartSpot", -110f, 1170f);
		a.PowerupPosition = Obj("LetterSpot", t, 760f, -110f).transform;
		a.PowerupPrefab = letter;

		if (woods)
		{
			// Only the woods stretch gets the tyre, a child at (1100, 120). Its looping curve
			// swings from -1 to 1 and back every 2 s, scaled by 20.
			SwingingTyre tyre = Sprite("Tyre", t, 1100f, 120f).AddComponent<SwingingTyre>();
			tyre.SwingCurve = Curve(true, 0f, -1f, 1f, 1f, 2f, -1f);
			tyre.SwingScale = 20f;
		}
		return Host.Prefab(g);
	}

	#endregion
}
