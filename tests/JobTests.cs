using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of DESIGN.md, each played through the real levels; the game is seeded, so chance plays the same each time
public class JobTests
{
	const string RemoveAds = "com.example.jackvsninjas.removeadds";

	// Where something is on the screen, in pixels
	static Vector3 OnScreen(GameObject g)
	{
		return Host.ScreenPosition(g.transform.position);
	}

	// Plays that many seconds, Jack jumping on every whole second
	static void Play(Game game, float seconds)
	{
		game.Until(() => false, seconds, true);
	}

	// The obstacles out on the road
	static IEnumerable<PickupControlTwo> ObstaclesOut()
	{
		return Host.Objects().Where(g => g.tag == "Obstacle" && g.active).Select(g => g.GetComponent<PickupControlTwo>());
	}

	[Fact]
	public void StartUp()
	{
		Game game = new Game();
		Assert.NotNull(game.Live("Splash"));
		game.Run("wait 2");
		// Two seconds are enough for the splash to hand over.
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(game.Logged("Game Center: signed in"));
		// 2.5 s on the menu, then 1 s of fading out
		game.Run("wait 2.8");
		Assert.Null(game.Live("Splash"));
	}

	[Fact]
	public void MenuPlayStartsAGame()
	{
		Game game = new Game();
		game.StartGame();
		Assert.Null(game.Live("Play"));
		Assert.NotNull(game.Shown("Running"));
		// the pause display's button back to the menu, then Return
		game.Run("click Pause", "click Menu", "wait 1");
		Assert.Null(game.Live("Running"));
		Assert.Equal(1f, Time.timeScale);
		game.Run("key Return", "wait 1");
		Assert.NotNull(game.Shown("Running"));
		// Jack dies by himself; the stats screen's Restart once the buy screen is closed
		game.Run("wait 25", "click Close", "click Restart", "wait 1");
		Assert.NotNull(game.Shown("Running"));
		Assert.Equal(0, game.Points);
	}

	[Fact]
	public void MuteTogglesSound()
	{
		Game game = new Game();
		game.Run("wait 2", "click Mute");
		Assert.NotNull(game.Shown("MuteOverlay"));
		Assert.Equal(0f, AudioListener.volume);
		game.Run("click Play", "wait 1");
		Assert.Equal(0f, AudioListener.volume);
		// the menu level loads again
		game.Run("click Pause", "click Menu", "wait 1");
		Assert.NotNull(game.Shown("MuteOverlay"));
		game.Run("click Mute");
		Assert.Null(game.Shown("MuteOverlay"));
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void TutorialToggle()
	{
		Game game = new Game();
		game.StartGame();
		game.Run("wait 0.5");
		Assert.NotNull(game.Live("TouchHint"));
		Assert.Null(game.Live("MoveHint"));
		game.Run("wait 3");
		Assert.NotNull(game.Live("MoveHint"));
		game.Run("wait 6");
		Assert.Null(game.Live("TouchHint"));
		Assert.Null(game.Live("MoveHint"));
		game.Run("click Pause", "click Menu", "wait 1", "click Tutorial");
		Assert.NotNull(game.Shown("TutorialOffOverlay"));
		game.Run("click Play", "wait 5");
		Assert.Null(game.Live("TouchHint"));
		Assert.Null(game.Live("MoveHint"));
	}

	[Fact]
	public void CreditsOpenAndClose()
	{
		Game game = new Game();
		game.Run("wait 2", "click Credits");
		Assert.NotNull(game.Shown("CreditsScreen"));
		// over the Play button, which stays untouched
		game.Run("click 512 384", "wait 1");
		Assert.Null(game.Live("CreditsScreen"));
		Assert.NotNull(game.Live("Play"));
	}

	[Fact]
	public void WebsiteOpensItsUrl()
	{
		Game game = new Game();
		game.Run("wait 2", "click Website");
		Assert.True(game.Logged("Application.OpenURL http://google.com"));
	}

	[Fact]
	public void ScoresAndAchievementsOpenGameCenter()
	{
		Game game = new Game();
		game.Run("wait 2", "click Scores", "click Achievements");
		Assert.True(game.Logged("Game Center leaderboard"));
		Assert.True(game.Logged("Game Center achievements"));
	}

	[Fact]
	public void Running()
	{
		Game game = new Game();
		game.StartGame();
		Transform street = game.Live("StreetForeground").transform;
		float x = street.position.x;
		// Screen (900, 184) is world (388, -200), level with Jack.
		game.Run("mouse 900 184", "hold", "wait 1");
		// The road moves about 500 px in a second.
		Assert.InRange(x - street.position.x, 400f, 600f);
		// the street, then the woods, then the boss section, about 12 s each
		HashSet<string> seen = new HashSet<string>();
		foreach (string section in new[] { "WoodsForeground", "BossFightDisplay" })
			Assert.True(game.Until(() =>
			{
				seen.UnionWith(Host.Objects().Where(g => g.active).Select(g => g.name));
				return game.Live(section) != null;
			}, 14, true));
		Assert.Superset(new HashSet<string> { "LowBalloon(Clone)", "MidBalloon(Clone)", "Bin(Clone)", "Log(Clone)", "Letter(Clone)", "Tyre" }, seen);
	}

	[Fact]
	public void Jump()
	{
		Game game = new Game();
		game.StartGame();
		game.Run("wait 1");
		Transform jack = game.Live("Running").transform;
		float ground = jack.position.y;
		// up, down, and up again
		for (int jump = 0; jump < 2; jump++)
		{
			game.Run("key Space", "wait 0.3");
			Assert.True(jack.position.y > ground + 100f);
			// 134 is world -250, the ground's top and the shadow's fixed height.
			Assert.Equal(134f, OnScreen(game.Live("DefaultShadow")).y, 1);
			Assert.True(game.Live("Shadow").transform.localScale.x < 0.8f);
			game.Run("wait 1");
			Assert.Equal(ground, jack.position.y, 1);
		}
	}

	[Fact]
	public void AimAndShoot()
	{
		Game game = new Game();
		game.StartGame();
		GameObject crosshair = game.Live("Crosshair");
		game.Run("mouse 900 500", "wait 0.1");
		Assert.Equal(900f, OnScreen(crosshair).x, 1);
		Assert.Equal(500f, OnScreen(crosshair).y, 1);
		// left of the middle the mouse is not followed; beyond the bounds it is held at them
		game.Run("mouse 300 300", "wait 0.1");
		Assert.Equal(900f, OnScreen(crosshair).x, 1);
		game.Run("mouse 1020 760", "wait 0.1");
		// Held at the crosshair's bounds, screen x 962 and y 684.
		Assert.Equal(962f, OnScreen(crosshair).x, 1);
		Assert.Equal(684f, OnScreen(crosshair).y, 1);
		// the gun and its bullets point at the crosshair, from Jack's hand at about (252, 184)
		game.Run("mouse 900 600", "hold", "wait 0.3");
		Vector3 aim = game.Live("Gun").transform.rotation * new Vector3(1f, 0f, 0f);
		// From the hand at (252, 184) to (900, 600) the slope is 416 / 648, about 0.64.
		Assert.InRange(aim.y / aim.x, 0.5f, 0.7f);
		GameObject bullet = game.Shown("Bullet");
		Vector3 from = OnScreen(bullet);
		game.Run("wait 0.1");
		Vector3 to = OnScreen(bullet);
		Assert.InRange((to.y - from.y) / (to.x - from.x), 0.5f, 0.7f);
	}

	[Fact]
	public void Balloons()
	{
		Game game = new Game();
		game.StartGame();
		game.Run("mouse 962 390", "hold");
		// 20 is a mid balloon's value.
		Assert.Equal(20, game.PointsWhen(() => game.Shown("MidBalloonPop") != null, 3));
		// ten shot or taken by jumping raise the multiplier; the laser gun's pops do not count
		PickupControlTwo[] balloons = Host.Objects().Select(g => g.GetComponent<PickupControlTwo>()).Where(p => p != null && p.Method == PickUpMethod.Balloon).ToArray();
		HashSet<PickupControlTwo> popped = new HashSet<PickupControlTwo>(balloons.Where(b => b.gameObject.active && !b.GetLiveStatus()));
		int count = popped.Count;
		Assert.True(game.Until(() =>
		{
			foreach (PickupControlTwo b in balloons)
				if (!b.gameObject.active || b.GetLiveStatus())
					popped.Remove(b);
				else if (popped.Add(b) && game.Shown("LaserBeam") == null)
					count++;
			return game.Text("Multiplier") == "x2";
		}, 20, true));
		Assert.Equal(10, count);
	}

	[Fact]
	public void Ninjas()
	{
		Game game = new Game();
		game.StartGame();
		// Jack lands on the first bin; the first ninja strikes him
		game.Run("mouse 900 184");
		// A jump at 460 px short of the bin lands Jack on it.
		game.JumpAt("Bin", 460f, 5);
		Assert.True(game.Until(() => game.Shown("Heart3") == null, 3));
		Assert.NotNull(game.Shown("SmallHeart3"));
		Assert.Contains(Host.Objects(), g => g.tag == "Enemy" && g.active && g.renderer.enabled && !g.collider.enabled);
		game.Run("hold");
		// 100 is a plain ninja's value.
		Assert.Equal(100, game.PointsWhen(() => game.Shown("NinjaDying") != null, 5));
		game.Run("release");
		Assert.True(game.Until(() => game.Live("Missile") != null, 5));
		// hurt, Jack is offered hearts
		game.JumpAt("Heart", 240f, 15);
		int health = game.Health;
		Assert.True(game.Until(() => game.Health > health, 1));
	}

	[Fact]
	public void Obstacles()
	{
		Game game = new Game();
		game.StartGame();
		Transform jack = game.Live("Jack").transform;
		game.Run("mouse 900 184", "hold");
		PickupControlTwo bin = game.JumpAt("Bin", 460f, 5).GetComponent<PickupControlTwo>();
		// 50 is a bin's value.
		Assert.Equal(50, game.PointsWhen(() => !bin.GetLiveStatus(), 1.5f));
		// the next one he runs into
		int health = game.Health;
		Assert.True(game.Until(() => ObstaclesOut().Any(o => o.GetLiveStatus() && !o.collider.enabled), 4));
		Assert.Equal(health - 1, game.Health);
		// the companion comes from a letter by chance; it clears the obstacles ahead of Jack
		game.Find<GameController>().PowerUpAcquired(JackPowerup.Companion_04);
		Assert.True(game.Until(() => ObstaclesOut().Any(o => !o.GetLiveStatus() && o.transform.position.x > jack.position.x + 100f), 8));
		Assert.NotNull(game.Shown("Companion"));
	}

	[Fact]
	public void Powerups()
	{
		Game game = new Game();
		game.StartGame();
		game.Run("mouse 900 184", "hold");
		GunComponent gun = game.Find<PlayerControlScript>().GunScript;
		// the letters Jack jumps into: a laser gun, a double tap, and after the boss a hat charge, 8 s each
		Assert.True(game.Until(() => game.Live("LaserGunDisplay") != null, 8, true));
		Assert.NotNull(game.Shown("UltimateShot"));
		Assert.NotNull(game.Shown("LaserBeam"));
		Assert.NotNull(game.Shown("SpeedLines"));
		// 7.8 s and then 0.4 s more bracket the 8 s duration.
		Play(game, 7.8f);
		Assert.NotNull(game.Shown("LaserBeam"));
		Play(game, 0.4f);
		Assert.Null(game.Shown("LaserBeam"));
		Assert.Null(game.Shown("SpeedLines"));
		Assert.NotNull(game.Shown("Running"));
		Assert.True(game.Until(() => game.Live("DoubleTapDisplay") != null, 5, true));
		// Double tap halves the 0.2 s reload.
		Assert.Equal(0.1f, gun.ReloadTime, 3);
		Play(game, 7.8f);
		Assert.Equal(0.1f, gun.ReloadTime, 3);
		Play(game, 0.4f);
		Assert.Equal(0.2f, gun.ReloadTime, 3);
		Assert.True(game.Until(() => game.Live("HatChargeDisplay") != null, 15, true));
		Assert.NotNull(game.Shown("Charging"));
		Play(game, 7.8f);
		Assert.NotNull(game.Shown("Charging"));
		Play(game, 0.4f);
		Assert.Null(game.Shown("Charging"));
		// no companion letter comes in this game: bring one about
		game.Find<GameController>().PowerUpAcquired(JackPowerup.Companion_04);
		Assert.NotNull(game.Live("CompanionDisplay"));
		Play(game, 7.8f);
		Assert.NotNull(game.Shown("Companion"));
		// The companion leaves for its closing position within 1.5 s.
		Play(game, 1.5f);
		Assert.Null(game.Live("Companion"));
	}

	[Fact]
	public void Boss()
	{
		Game game = new Game();
		game.StartGame();
		GameObject crosshair = game.Live("Crosshair");
		game.Run("mouse 900 184", "hold");
		// 26 s covers two 12 s sections with room to spare.
		Assert.True(game.Until(() => game.Live("BossFightDisplay") != null, 26, true));
		Assert.True(game.Until(() => game.Live("Panda") != null, 3.5f));
		Transform panda = game.Live("Panda").transform;
		// Jack in the middle, facing the panda behind him; his crosshair on the left
		game.Run("release", "wait 2");
		Assert.NotNull(game.Shown("BossRunning"));
		Assert.NotNull(game.Shown("BossGun"));
		Assert.NotNull(game.Shown("BossShadow"));
		Assert.Null(game.Shown("Gun"));
		// 512 is world 0, the boss autopilot's target.
		Assert.Equal(512f, OnScreen(game.Live("BossRunning")).x, 1);
		// These are the crosshair's bounds mirrored: screen 62 to 462.
		Assert.InRange(OnScreen(crosshair).x, 62f, 462f);
		// shots knock the panda back
		float x = panda.position.x;
		game.Run("mouse 100 184", "hold", "wait 1");
		Assert.True(panda.position.x < x);
		Assert.True(game.Until(() => game.Logged("ACHIEVEMENT UNLOCKED: Pandamonium"), 3));
		// the street again, at twice the speed for a while
		Assert.NotNull(game.Live("TransitionToStreet"));
		Transform ground = game.Live("Foreground").transform;
		game.Run("wait 0.6");
		x = ground.position.x;
		game.Run("wait 0.5");
		// 450 to 600 px in half a second, about twice the usual 500 px a second.
		Assert.InRange(x - ground.position.x, 450f, 600f);
		game.Run("mouse 900 184", "wait 1");
		// 212 is world -300, where Jack runs outside the boss fight.
		Assert.Equal(212f, OnScreen(game.Shown("Running")).x, 1);
		Assert.Equal(900f, OnScreen(crosshair).x, 1);
	}

	[Fact]
	public void PauseAndResume()
	{
		Game game = new Game();
		game.StartGame();
		Transform street = game.Live("StreetForeground").transform;
		game.Run("click Pause");
		float x = street.position.x;
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("PAUSED", game.Text("PauseDisplay"));
		// One ShowAds line for each pause.
		Assert.Equal(1, Host.Log.Count(l => l.EndsWith("ShowAds")));
		game.Run("wait 2");
		Assert.Equal(x, street.position.x);
		game.Run("click ResumeButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(game.Live("PauseDisplay"));
		game.Run("key Escape");
		Assert.Equal(0f, Time.timeScale);
		game.Run("key Escape", "background", "foreground");
		Assert.Equal(0f, Time.timeScale);
		game.Run("key Escape");
		Assert.Equal(1f, Time.timeScale);
		// no more ads once they are bought off
		AndroidPurchases.MarkPurchased(RemoveAds);
		game.Run("click Pause");
		Assert.Equal(0f, Time.timeScale);
		// Two more pauses came from Escape and from going to the background; the one after the
		// purchase adds none.
		Assert.Equal(3, Host.Log.Count(l => l.EndsWith("ShowAds")));
	}

	[Fact]
	public void Death()
	{
		Game game = new Game();
		game.Run("wait 5", "click Play");
		Assert.True(game.Until(() => game.Live("Jack") != null, 1));
		float start = Time.timeSinceLevelLoad;
		// left alone, Jack runs into whatever comes until his last heart goes
		Assert.True(game.Until(() => game.Health == 0, 20));
		Assert.NotNull(game.Shown("Dying"));
		game.Run("wait 1.9");
		// The camera falls with Jack, so Dying rises 700 to 800 px on screen above the 184 where
		// he ran.
		Assert.InRange(OnScreen(game.Live("Dying")).y, 184f + 700f, 184f + 800f);
		Assert.Null(game.Live("StatsScreen"));
		game.Run("wait 0.2");
		Assert.Equal(game.Text("Points"), game.Text("Score"));
		// the seconds of this game, up to the stats screen
		Assert.InRange(float.Parse(game.Text("Time").TrimEnd('s')), Time.timeSinceLevelLoad - start - 1f, Time.timeSinceLevelLoad - start);
		Assert.Equal("0 TIME(S)", game.Text("Escapes"));
		string score = game.Text("Score");
		game.Run("wait 2", "click Close", "click Menu", "wait 1", "click Scores");
		Assert.True(game.Logged("Game Center leaderboard com.example.jackvsninjas.highscores: " + score));
	}

	[Fact]
	public void BuyScreen()
	{
		Game game = new Game();
		game.StartGame();
		Assert.True(game.Until(() => game.Live("StatsScreen") != null, 25));
		game.Run("wait 1.9");
		Assert.Null(game.Shown("Restart"));
		Assert.Null(game.Live("BuyScreen"));
		game.Run("wait 0.2", "click Buy");
		Assert.True(game.Logged("Store: purchase of " + RemoveAds + " asked for, not paid"));
		Assert.NotNull(game.Live("BuyScreen"));
		game.Run("click Close");
		Assert.Null(game.Live("BuyScreen"));
		Assert.NotNull(game.Shown("Restart"));
		// offered again after the next game, until the store says it is bought
		game.Run("click Restart");
		Assert.True(game.Until(() => game.Live("BuyScreen") != null, 30));
		AndroidPurchases.MarkPurchased(RemoveAds);
		game.Run("wait 0.1");
		Assert.Null(game.Live("BuyScreen"));
		Assert.NotNull(game.Shown("Restart"));
	}

	[Fact]
	public void BackToTheMenu()
	{
		Game game = new Game();
		game.StartGame();
		game.Run("wait 25", "click Close", "click Menu", "wait 1");
		Assert.NotNull(game.Live("Play"));
		Assert.Null(game.Live("StatsScreen"));
		Assert.Null(game.Live("Jack"));
	}

	[Fact]
	public void AchievementsReported()
	{
		Game game = new Game();
		game.StartGame();
		// to the boss fight, where Jack stops shooting and is caught
		game.Run("mouse 900 184", "hold");
		Assert.True(game.Until(() => game.Shown("BossRunning") != null, 30, true));
		game.Run("release");
		Assert.True(game.Until(() => game.Logged("ACHIEVEMENT UNLOCKED: Pandemic"), 6));
		Assert.NotNull(game.Shown("Dying"));
		game.Run("wait 4.5", "click Close", "click Menu", "wait 1", "click Achievements");
		Assert.True(game.Logged("Game Center achievements: Pandemic"));
	}

	[Fact]
	public void AndroidTouchControls()
	{
		Game game = new Game();
		// Screen (512, 424) is world (0, 40), where Play sits.
		game.Run("platform Android", "wait 2", "touch 512 424", "wait 2");
		Assert.NotNull(game.Shown("Running"));
		Transform jack = game.Live("Running").transform;
		float ground = jack.position.y;
		// A touch at the bottom left jumps.
		game.Run("touch 200 100", "wait 0.2");
		Assert.True(jack.position.y > ground + 100f);
		// a touch on the right half aims there and fires
		game.Run("wait 1", "touch 900 300");
		Assert.Equal(900f, OnScreen(game.Live("Crosshair")).x, 1);
		Assert.Equal(300f, OnScreen(game.Live("Crosshair")).y, 1);
		Assert.NotNull(game.Shown("Bullet"));
	}
}
