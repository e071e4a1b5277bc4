using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, each played through the real levels
public class RuleTests
{
	const string RemoveAds = "com.example.jackvsninjas.removeadds";

	[Fact]
	public void MultiplierRisesEveryFiveNinjasAndTenBalloonsUpToTenAndAHitResetsIt()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();

		Repeat(4, gc.Collect_Ninja);
		// At x1 the multiplier text is empty.
		Assert.Equal("", game.Text("Multiplier"));
		gc.Collect_Ninja();
		Assert.Equal("x2", game.Text("Multiplier"));
		// Balloons count toward the ten whatever the flag passed.
		Repeat(9, () => gc.Collect_Balloon(true));
		Assert.Equal("x2", game.Text("Multiplier"));
		gc.Collect_Balloon(false);
		Assert.Equal("x3", game.Text("Multiplier"));
		int points = game.Points;
		gc.AddPoints(100);
		// 100 points at x3 gives 300.
		Assert.Equal(points + 300, game.Points);

		// 47 ninjas and 12 balloons would make x12
		Repeat(42, gc.Collect_Ninja);
		// That is 5+42 ninjas and 10+2 balloons, and the display stops at x10.
		Repeat(2, () => gc.Collect_Balloon(true));
		Assert.Equal("x10", game.Text("Multiplier"));
		points = game.Points;
		gc.AddPoints(100);
		// 100 points at x10 gives 1000.
		Assert.Equal(points + 1000, game.Points);

		// a ninja runs into Jack
		GameObject ninja = gc.SpawnRecycledEnemy();
		ninja.transform.position = gc.PlayerScript.transform.position;
		game.Run("wait 0.1");
		// One hit from six: the third big heart goes and SmallHeart3 shows the odd point.
		Assert.Equal("110001", Hearts(game));
		Assert.Equal("", game.Text("Multiplier"));

		// the counts start again from the hit
		Repeat(3, gc.Collect_Ninja);
		Repeat(8, () => gc.Collect_Balloon(true));
		Assert.Equal("", game.Text("Multiplier"));
		// The 3+2 ninjas since the hit make five, while the 8 balloons stay short of ten.
		Repeat(2, gc.Collect_Ninja);
		Assert.Equal("x2", game.Text("Multiplier"));
	}

	[Fact]
	public void HitsCostHealthHeartsHealUpToSixAndJackDiesAtZero()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();
		PlayerControlScript jack = gc.PlayerScript;
		game.Run("mouse 900 184", "hold");
		Assert.Equal("111000", Hearts(game));

		Assert.True(jack.ImpactPlayer());
		Assert.Equal("110001", Hearts(game));
		// An immediate second hit returns false and costs nothing, so each later hit waits 1.6
		// seconds first.
		Assert.False(jack.ImpactPlayer());
		Assert.Equal("110001", Hearts(game));
		gc.Collect_Hearts();
		Assert.Equal("111000", Hearts(game));
		gc.Collect_Hearts();
		// Health never goes above six.
		Assert.Equal("111000", Hearts(game));

		// Heart1-3, then SmallHeart1-3: a big heart for two points of health, a small one for the odd point
		foreach (string hearts in new[] { "110001", "110000", "100010", "100000", "000100" })
		{
			game.Run("wait 1.6");
			Assert.True(jack.ImpactPlayer());
			Assert.Equal(hearts, Hearts(game));
		}
		game.Run("wait 1.6");
		// The hit that takes the last point also returns false, yet it still empties the hearts.
		Assert.False(jack.ImpactPlayer());
		Assert.Equal("000000", Hearts(game));
		Assert.False(game.Live("Running").renderer.enabled);
		Assert.True(game.Live("Dying").renderer.enabled);
		game.Run("wait 2.1");
		Assert.NotNull(game.Live("StatsScreen"));
	}

	[Fact]
	public void LandingOnAnObstacleScoresAndRunningIntoOneHurts()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();
		Transform jack = gc.PlayerScript.transform;
		game.Run("wait 0.6");
		int points = game.Points;

		// a bin under Jack at the top of his jump
		game.Run("key Space", "wait 0.45");
		GameObject bin = gc.SpawnRecycledObstacle(false);
		bin.transform.position = new Vector3(jack.position.x, -225f, 0f);
		game.Run("wait 0.6");
		// Landing gives 50 points and hides the bin without any loss of health.
		Assert.Equal(points + 50, game.Points);
		Assert.False(bin.renderer.enabled);
		Assert.Equal("111000", Hearts(game));

		// a bin in his way on the ground
		bin = gc.SpawnRecycledObstacle(false);
		// Twenty units ahead on the ground, the bin is hit head on, so there are no points and it
		// stays shown.
		bin.transform.position = new Vector3(jack.position.x + 20f, -225f, 0f);
		game.Run("wait 0.1");
		Assert.Equal(points + 50, game.Points);
		Assert.True(bin.renderer.enabled);
		Assert.Equal("110001", Hearts(game));
	}

	[Fact]
	public void LettersComeOnlyInTheMainModeAndNotWhileAPowerupLasts()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();
		game.Run("mouse 900 184", "hold");

		Assert.NotEmpty(Appearing(game, 4f, "Letter"));
		gc.PowerUpAcquired(JackPowerup.DoubleTap_05);
		// No letter appears for 7.5 seconds after the powerup, then they come again within 4.
		Assert.Empty(Appearing(game, 7.5f, "Letter"));
		Assert.NotEmpty(Appearing(game, 4f, "Letter"));

		gc.BossStart();
		// In the boss fight Jack fires left at the panda.
		game.Run("mouse 100 184");
		Assert.Empty(Appearing(game, 4.5f, "Letter"));
		Assert.NotNull(game.Live("Panda"));
	}

	[Fact]
	public void TerrainRunsStreetThenWoodsThenTheBossThenStreetAgain()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();
		NewObjects seen = new NewObjects("StreetForeground", "WoodsForeground", "TransitionToWoods", "BossFightDisplay", "Panda", "TransitionToStreet");
		Survive(game, gc, 40f, seen.Look);

		// Street, into the woods, woods, the boss display, the panda, woods, back to the street,
		// and street again.
		Assert.Matches("^s+Ww+Bw*Pw*Ss+$", string.Concat(seen.Names.Select(Code)));
	}

	[Fact]
	public void BossLoopsFireLasersFirstAddMissilesFromTheThirdAndLastFiveSecondsLongerEachTime()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();
		List<HashSet<string>> shots = new List<HashSet<string>>();
		List<float> lengths = new List<float>();
		bool fight = false;
		float since = 0f;
		Survive(game, gc, 120f, () =>
		{
			if (game.Live("Panda") != null && !fight)
			{
				fight = true;
				since = Time.timeSinceLevelLoad;
				shots.Add(new HashSet<string>());
			}
			else if (game.Live("Panda") == null && fight)
			{
				fight = false;
				lengths.Add(Time.timeSinceLevelLoad - since);
			}
			if (fight)
				foreach (string name in new[] { "PandaLaser", "Grenade", "PandaMissile" })
					if (game.Live(name) != null)
						shots[shots.Count - 1].Add(name);
			// Stopping after the third fight ends keeps 120 seconds from cutting a loop short.
			return lengths.Count == 3;
		});

		Assert.Equal(3, lengths.Count);
		Assert.Equal(new[] { "PandaLaser" }, shots[0].ToArray());
		Assert.Contains("Grenade", shots[1]);
		Assert.DoesNotContain("PandaMissile", shots[1]);
		Assert.Contains("PandaMissile", shots[2]);
		for (int i = 0; i < 3; i++)
			Assert.InRange(lengths[i], 5f * (i + 1) - 0.15f, 5f * (i + 1) + 0.15f);
	}

	[Fact]
	public void PauseStopsThePlayUntilResumed()
	{
		Game game = new Game();
		game.StartGame();
		GameController gc = game.Find<GameController>();
		Transform jack = gc.PlayerScript.transform;
		game.Run("wait 1", "mouse 900 184", "key Escape");
		Assert.NotNull(game.Live("PauseDisplay"));

		Transform road = game.Live("StreetForeground").transform;
		float roadX = road.position.x;
		float jackY = jack.position.y;
		// While paused, a held fire and a jump key change nothing.
		game.Run("hold", "key Space", "wait 2", "release");
		Assert.Equal(roadX, road.position.x);
		Assert.Equal(jackY, jack.position.y);
		Assert.Null(game.Live("Bullet"));

		game.Run("click ResumeButton");
		Assert.Null(game.Live("PauseDisplay"));
		game.Run("wait 0.3");
		Assert.True(road.position.x < roadX);
		// The jump pressed during the pause is not carried over after resuming.
		Assert.Equal(jackY, jack.position.y);
	}

	[Fact]
	public void BuyScreenIsOfferedOnlyWhileRemoveAdsIsUnboughtAndSold()
	{
		// bought, or not sold by the store: after a death Restart and Menu stay, nothing covers them
		foreach (bool bought in new[] { true, false })
		{
			Game game = new Game();
			if (bought)
				AndroidPurchases.MarkPurchased(RemoveAds);
			else
				AndroidPurchases.PurchasableItems.Clear();
			game.StartGame();
			Die(game);
			game.Run("wait 0.5");
			Assert.NotNull(game.Live("StatsScreen"));
			for (int i = 0; i < 40; i++)
			{
				game.Run("wait 0.1");
				Assert.True(game.Live("Restart").renderer.enabled);
				Assert.Null(game.Live("BuyScreen"));
			}
		}
	}

	[Fact]
	public void AchievementsAlreadyUnlockedAreNotUnlockedAgain()
	{
		Game game = new Game();
		// Game Center has Pandemic from an earlier session
		Social.ReportProgress("Pandemic", 100.0, done => { });
		game.StartGame();
		GameController gc = game.Find<GameController>();

		gc.AddPoints(500000);
		// A second score past the first must not log HighScore again.
		gc.AddPoints(10);
		Assert.Single(Host.Log, l => l == "ACHIEVEMENT UNLOCKED: HighScore");

		// caught by the panda
		gc.BossStart();
		// Not firing for 8 seconds lets the panda catch Jack.
		game.Run("wait 8");
		Assert.False(gc.PlayerScript.GetLifeStatus());
		Assert.NotNull(game.Live("Panda"));
		Assert.False(game.Logged("ACHIEVEMENT UNLOCKED: Pandemic"));
	}

	#region Helpers

	static void Repeat(int times, Action action)
	{
		for (int i = 0; i < times; i++)
			action();
	}

	// Which of Heart1-3, SmallHeart1-3 show, as 1 and 0
	static string Hearts(Game game)
	{
		return string.Concat(new[] { "Heart1", "Heart2", "Heart3", "SmallHeart1", "SmallHeart2", "SmallHeart3" }.Select(n => game.Live(n).renderer.enabled ? "1" : "0"));
	}

	// s, w: a piece of street or woods; W, B, P, S: into the woods, the boss display, the panda, back to the street
	static string Code(string name)
	{
		switch (name)
		{
			case "StreetForeground": return "s";
			case "WoodsForeground": return "w";
			case "TransitionToWoods": return "W";
			case "BossFightDisplay": return "B";
			case "Panda": return "P";
			default: return "S";
		}
	}

	// Objects of those names that come into play after it is made, in order
	class NewObjects
	{
		/// <summary>
		/// Seeding with the objects present at construction means only later ones are recorded.
		/// </summary>
		readonly HashSet<GameObject> known = new HashSet<GameObject>(Host.Objects());
		readonly string[] names;
		public readonly List<string> Names = new List<string>();

		public NewObjects(params string[] names)
		{
			this.names = names;
		}

		public bool Look()
		{
			foreach (GameObject g in Host.Objects())
				if (known.Add(g) && names.Contains(g.name.Replace("(Clone)", "")))
					Names.Add(g.name.Replace("(Clone)", ""));
			// Never asks to stop, so a Survive using Look runs its full time.
			return false;
		}
	}

	// The names of objects that come into play over those seconds
	static List<string> Appearing(Game game, float seconds, string name)
	{
		NewObjects seen = new NewObjects(name);
		// Ten steps of 0.1 seconds per second, for example 40 steps for 4f.
		for (int i = 0; i < seconds * 10f; i++)
		{
			game.Run("wait 0.1");
			seen.Look();
		}
		return seen.Names;
	}

	// Jack jumps every second and fires at what comes, right, or left at the panda, and is kept above one heart;
	// after each tenth of a second, step says whether to stop
	static void Survive(Game game, GameController gc, float seconds, Func<bool> step)
	{
		game.Run("hold");
		for (int i = 0; i < seconds * 10f; i++)
		{
			if (i % 10 == 0)
				game.Run("key Space");
			game.Run(game.Live("Panda") != null ? "mouse 100 184" : "mouse 900 184", "wait 0.1");
			// Heart1 goes off only at one point of health, so one heart is collected then.
			if (Hearts(game).StartsWith("0"))
				gc.Collect_Hearts();
			Assert.True(gc.PlayerScript.GetLifeStatus(), "Jack died");
			if (step())
				break;
		}
		game.Run("release");
	}

	// Hit after hit until Jack dies
	static void Die(Game game)
	{
		PlayerControlScript jack = game.Find<GameController>().PlayerScript;
		while (jack.GetLifeStatus())
		{
			jack.ImpactPlayer();
			// The wait outlasts the cover after each hit, so every hit counts.
			game.Run("wait 1.6");
		}
	}

	#endregion
}
