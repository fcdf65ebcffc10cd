// J11-J13, J15-J21: a level played in the host's level scenes, and the rules those jobs rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static Ship Hero { get { return Scenario.current.heroShip; } }

	static GoldChest Chest { get { return Scenario.current.goldChest; } }

	/// <summary>The host started at a level scene on a first launch.</summary>
	static string Play(Loader.Level level, string script)
	{
		TestKit.Fresh();
		return TestKit.Run((int)level, script);
	}

	static string Then(string script) { return TestKit.Then(script); }

	static List<NewShip> Ships(NewShip.ShipType type)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(NewShip)).Cast<NewShip>().Where(s => s.type == type && !s.GetHealth().isDead).ToList();
	}

	/// <summary>A hit that sinks whatever is struck (as a volley of cannonballs would, a bit at a time).</summary>
	static void Sink(Component c) { c.GetComponent<Target>().Strike(10000f); }

	static bool OnLand(Vector3 point) { return Island.current.islandBlocks.Contains(Map.current.GetBlock(point)); }

	/// <summary>The screen's lines for the hero afloat ("hero X Z heading H") or the enemies ("NAME X Z heading H").</summary>
	static string[] Afloat(bool hero)
	{
		return Then("screen").Split('\n').Where(l => l.Contains(" heading ") && l.StartsWith("hero ") == hero).ToArray();
	}

	/// <summary>The hero's x, z and heading, as the screen shows them.</summary>
	static int[] HeroOnScreen()
	{
		string[] w = Afloat(true).Single().Split(' ');
		return new[] { int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[4]) };
	}

	[Fact]
	public void J11_ALevelLoadsTheHeroSpawnsTheHudShowsAndTheWavesStart()
	{
		string o = Play(Loader.Level.Level1, "wait 12\nscreen");
		Assert.Contains("== scene 9 (Level1) loaded ==", o);
		Assert.Contains("Wave Index 1", o);
		Assert.Same(Hero.gameObject, GameObject.FindGameObjectWithTag("Player"));
		Assert.Equal(Hero.health.maxHealth, Hero.health.current);
		Assert.Equal(2, Ships(NewShip.ShipType.PIRATE).Count);
		Assert.Equal(8, ShipsCounter.ShipsTotal);
		Assert.Equal(Chest.capacity, Chest.gold);
		foreach (string shown in new[] { "button PauseButton", "button CannonButton", "image goldBar", "image Knob" })
			Assert.Contains(shown, o);
	}

	[Fact]
	public void J12_TheHeroSailsTurnsAndBoosts()
	{
		// The touch wheel (once the HUD has slid in): a finger held up and right of its centre sails the hero north-east.
		Play(Loader.Level.Level1, "wait 10");
		int[] start = HeroOnScreen();
		Vector2 pad = UIManager.current.camera.WorldToScreenPoint(HUDController.current.wheel.touchPad.transform.position);
		Input.SetTouches(new Touch(0, pad, TouchPhase.Began));
		for (int i = 0; i < 60; i++)
		{
			Then("wait 0.03");
			Input.SetTouches(new Touch(0, pad + new Vector2(60f, 60f), TouchPhase.Moved));
		}
		Input.SetTouches(new Touch(0, pad + new Vector2(60f, 60f), TouchPhase.Ended));
		Then("wait 0.1");
		Input.SetTouches();
		int[] at = HeroOnScreen();
		Assert.InRange(at[2], 30, 60);
		Assert.True(at[0] > start[0] + 10 && at[1] > start[1] + 10);

		// The keyboard: Horizontal turns at 100 degrees a second, Vertical sails at up to 30 units a second, Sprint boosts.
		start = at;
		Then("axis Horizontal 1\nwait 0.5\naxis Horizontal 0");
		Assert.InRange(Mathf.DeltaAngle(start[2], HeroOnScreen()[2]), 44f, 56f);
		Then("axis Vertical 1\nwait 2");
		at = HeroOnScreen();
		Assert.InRange(new Vector2(at[0] - start[0], at[1] - start[1]).magnitude, 40f, 60f);
		float speed = Hero.move.MaxSpeed;
		Assert.Contains("slider BoostSlider 1\n", Then("screen"));
		Assert.Matches(@"slider BoostSlider 0\.8\d?\n", Then("button Sprint 1\nwait 1\nscreen"));
		Assert.Equal(speed * 1.75f, Hero.move.MaxSpeed, 2);
		Then("button Sprint 0\nwait 0.1");
		Assert.Equal(speed, Hero.move.MaxSpeed);
	}

	/// <summary>The three probes ahead of the hero find land in the map grid and turn or stop it; the shore pushes it off.</summary>
	[Fact]
	public void MapProbesKeepTheHeroOffLand()
	{
		Play(Loader.Level.Level1, "wait 1\naxis Horizontal 1\nwait 0.58\naxis Horizontal 0\naxis Vertical 1");
		int[] at = null;
		for (int i = 0; i < 80; i++)
		{
			Then("wait 0.1");
			at = HeroOnScreen();
			Assert.False(OnLand(new Vector3(at[0], 0f, at[1])), "on land at " + at[0] + " " + at[1]);
		}
		Assert.True(at[1] > 330);
	}

	[Fact]
	public void J13_ACannonShotFliesAndHitsAnEnemyThroughTheMapGridForItsMaterialsDamage()
	{
		Play(Loader.Level.Level1, "wait 12");
		NewShip pirate = Ships(NewShip.ShipType.PIRATE)[0];
		pirate.transform.position = Hero.position + Hero.transform.right * 60f;
		Then("tap CannonButton");
		Cannonball ball = UnityEngine.Object.FindObjectsOfType(typeof(Cannonball)).Cast<Cannonball>().First(b => b.name == "Cannonball(Clone)");
		float damage = ball.hitList.GetByMaterialType(MaterialType.Type.Ship).damage;
		TestKit.WaitFor(() => pirate.GetHealth().current < pirate.GetHealth().maxHealth, 3f);
		Assert.Equal(0f, (pirate.GetHealth().maxHealth - pirate.GetHealth().current) % damage);
		Assert.Equal(0f, ball.hitList.GetByMaterialType(MaterialType.Type.Ground).damage);
	}

	[Fact]
	public void J15_WavesSpawnInTurnCountTheirShipsAndFollowOnTimeoutOrClearance()
	{
		string o = Play(Loader.Level.Level1, "wait 1");
		Assert.Contains("Wave Index 1", o);
		Assert.Equal(2, Ships(NewShip.ShipType.PIRATE).Count);
		Assert.Equal(8, ShipsCounter.ShipsAlive);
		Assert.DoesNotContain("Wave Index 2", Then("wait 27"));
		o = Then("wait 3");
		Assert.Contains("Wave Index 2", o);
		Assert.Single(Ships(NewShip.ShipType.THIEF));
		foreach (NewShip ship in UnityEngine.Object.FindObjectsOfType(typeof(NewShip)))
			Sink(ship);
		Assert.Contains("Wave Index 3", Then("wait 0.2"));
		Assert.Equal(4, ShipsCounter.ShipsAlive);
	}

	/// <summary>Each kind, in a level whose first waves bring it, does what its code makes it do.</summary>
	[Theory]
	[InlineData(Loader.Level.Level1, "pirate closes in and fires")]
	[InlineData(Loader.Level.Level2, "thief loads gold at a port")]
	[InlineData(Loader.Level.Level4, "defensive pirate escorts a thief or fights")]
	[InlineData(Loader.Level.Level3, "diver dives")]
	[InlineData(Loader.Level.Level5, "combo fights or steals")]
	[InlineData(Loader.Level.Level7, "icebreaker rams")]
	[InlineData(Loader.Level.Level13, "dragon breathes fire")]
	[InlineData(Loader.Level.Chapter4Level1, "kamikaze rams and blows up")]
	[InlineData(Loader.Level.LevelExtra4, "kraken surfaces by the hero")]
	[InlineData(Loader.Level.Chapter4Level3, "serpent breathes fire and dives")]
	[InlineData(Loader.Level.LevelExtra7, "big boss brings its music")]
	public void J16_EachEnemyKindAppearsAndBehavesAsItsCodeSays(Loader.Level level, string behaviour)
	{
		Play(level, "wait 1");
		string[] sea = Afloat(false);
		float health = Hero.health.current;
		bool seen = false, fire = false, dived = false;
		Func<bool> done;
		switch (behaviour.Split(' ')[0])
		{
			case "pirate": done = () => Hero.health.current < health && Ships(NewShip.ShipType.PIRATE).Any(p => p.GetComponent<Fighter>().IsFighting); break;
			case "thief": done = () => Chest.gold < Chest.capacity && Ships(NewShip.ShipType.THIEF).Any(t => t.GetGoods().goods > 0); break;
			case "defensive":
				done = () => Ships(NewShip.ShipType.PIRATEDEF).Any(p => p.GetComponent<Fighter>().IsFighting || p.GetComponent<Escorter>().enabled
					&& Ships(NewShip.ShipType.THIEF).Any(t => Vector3.Distance(t.position, p.position) < 60f));
				break;
			case "diver": done = () => Ships(NewShip.ShipType.DIVER).Any(d => d.GetComponent<Diver>().IsDiving || d.GetComponent<Diver>().IsUnderwater); break;
			case "combo": done = () => Ships(NewShip.ShipType.COMBO).Any(c => c.GetComponent<Fighter>().IsFighting || c.GetComponent<GoldStealer>().IsLoadingGold); break;
			case "icebreaker":
				// Its head strikes HeadDamage at once and throws the hero 30 units on.
				done = () =>
				{
					bool rammed = Hero != null && Hero.health.current <= health - 60f;
					health = Hero != null ? Hero.health.current : health;
					return rammed;
				};
				break;
			case "dragon": done = () => Ships(NewShip.ShipType.DRAGON).Any(d => d.GetComponent<Dragon>().flamethrower.emit); break;
			case "kamikaze":
				done = () =>
				{
					seen |= Ships(NewShip.ShipType.KAMIKAZE).Any(k => Vector3.Distance(k.position, Hero.position) < 80f);
					return seen && Ships(NewShip.ShipType.KAMIKAZE).Count == 0 && Hero.health.current < health;
				};
				break;
			case "kraken": done = () => UnityEngine.Object.FindObjectsOfType(typeof(Kraken)).Cast<Kraken>().Any(k => !k.IsDown && Vector3.Distance(k.position, Hero.position) < 100f); break;
			case "serpent":
				done = () =>
				{
					foreach (SerpentBot s in UnityEngine.Object.FindObjectsOfType(typeof(SerpentBot)))
					{
						fire |= s.flamethrower.emit;
						dived |= s.transform.position.y < 0f;
					}
					return fire && dived;
				};
				break;
			default: done = () => SoundManager.current.ambientSoundController.music == SoundManager.current.ambientSoundController.musics[1]; break;
		}
		TestKit.WaitFor(done, 60f);
		Assert.NotEqual(sea, Afloat(false));
	}

	/// <summary>Icebreakers left afloat by retries free their places round the hero: later ones still set up.</summary>
	[Fact]
	public void J16_IcebreakersAfloatAtARetryFreeTheirSlots()
	{
		Play(Loader.Level.Level7, "wait 5");
		string o = "";
		for (int i = 0; i < 17; i++)
			o += Then("tap PauseButton\ntap retryButton\nwait 8");
		Assert.Equal(17, o.Split("Level7) loaded").Length - 1);
		Assert.Single(Ships(NewShip.ShipType.ICEBREAKER));
		Assert.DoesNotContain("at IceBreaker.Start", o);
	}

	/// <summary>Runs the game's code on a worker, so a search that never ends fails the case instead of the whole run.</summary>
	static bool Ends(Action run, int seconds) { return System.Threading.Tasks.Task.Run(run).Wait(seconds * 1000); }

	/// <summary>A small kraken or the papa of LevelExtra4, whose first two waves bring them.</summary>
	static Kraken KrakenOf(bool mini)
	{
		Kraken kraken = null;
		TestKit.WaitFor(() => (kraken = UnityEngine.Object.FindObjectsOfType(typeof(Kraken)).Cast<Kraken>().FirstOrDefault(k => k.bIsMiniKraken == mini && !k.health.isDead)) != null, 40f);
		return kraken;
	}

	/// <summary>Hero by the island's shore: the papa kraken surfaces only where all the blocks round it are open sea.</summary>
	[Fact]
	public void ThePapaKrakenSurfacesClearOfLand()
	{
		Play(Loader.Level.LevelExtra4, "wait 1");
		Kraken papa = KrakenOf(false);
		Hero.transform.position = new Vector3(400f, 0f, 290f);
		Then("wait 0.5");
		for (int i = 0; i < 100; i++)
		{
			papa.GetComponent<KrakenBot>().FindNewSpot();
			Assert.All(Map.current.AllAdjacentBlocks(papa.position), b => Assert.True(b.IsWalkable));
		}
	}

	/// <summary>A small kraken tags the block it surfaces on, so no other comes up there, and frees it when it dives.</summary>
	[Fact]
	public void ASmallKrakenFreesItsBlockWhenItDives()
	{
		Play(Loader.Level.LevelExtra4, "wait 1");
		Kraken kraken = KrakenOf(true);
		Block spot = null;
		kraken.move.onUpWater += () => spot = Map.current.GetBlock(kraken.position);
		TestKit.WaitFor(() => spot != null && !kraken.IsDown, 30f);
		Assert.True(spot.krakenSpot);
		TestKit.WaitFor(() => kraken.IsDown, 30f);
		Assert.False(spot.krakenSpot);
	}

	/// <summary>The serpent surfaces near the hero, even with the hero at the map's edge, inside the blocks it keeps off.</summary>
	[Fact]
	public void TheSerpentSurfacesWithTheHeroAtTheMapsEdge()
	{
		Play(Loader.Level.Chapter4Level3, "wait 1");
		SerpentBot serpent = null;
		TestKit.WaitFor(() => (serpent = (SerpentBot)UnityEngine.Object.FindObjectOfType(typeof(SerpentBot))) != null, 20f);
		Hero.transform.position = new Vector3(5f, 0f, 400f);
		bool dived = false;
		Assert.True(Ends(() =>
		{
			for (int i = 0; i < 120 && !(dived && serpent.transform.position.y >= 0f); i++)
			{
				Then("wait 0.25");
				dived |= serpent.transform.position.y < 0f;
			}
		}, 60));
		Assert.True(dived && serpent.transform.position.y >= 0f);
	}

	/// <summary>A* on the level's map: a route from one side of the island to the other goes round its closed blocks.</summary>
	[Fact]
	public void AStarRoutesAroundClosedBlocks()
	{
		Play(Loader.Level.Level1, "wait 0.1");
		Pathfinder finder = SceneKit.Make<Pathfinder>("Finder", null, new Vector3(260f, 0f, 400f));
		Assert.True(finder.MakeRouteTo(Map.current.GetBlock(new Vector3(540f, 0f, 400f))));
		List<Block> route = new List<Block>();
		float length = 0f;
		while (finder.IsOnRoute)
		{
			route.Add(finder.NextBlock());
			if (route.Count > 1) length += Vector3.Distance(route[route.Count - 2].position, route.Last().position);
		}
		Assert.Equal(new Vector3(540f, 0f, 400f), route.Last().position);
		Assert.All(route, b => Assert.True(b.IsWalkable && !b.close));
		Assert.Contains(route, b => b.x == 20);
		Assert.InRange(length, 300f, 400f);

		// Across the island's corner cheaper ways to open blocks are found: each links to the block it came from, so
		// no block is listed twice in a row.
		finder = SceneKit.Make<Pathfinder>("Finder2", null, new Vector3(200f, 0f, 200f));
		Assert.True(finder.MakeRouteTo(Map.current.GetBlock(new Vector3(600f, 0f, 600f))));
		for (Block last = finder.NextBlock(), next; finder.IsOnRoute; last = next)
			Assert.NotSame(last, next = finder.NextBlock());
	}

	[Fact]
	public void J17_ThievesTakeGold_ASunkThiefsGoldIsTakenBack_AnEmptyChestLoses()
	{
		Play(Loader.Level.Level2, "wait 1");
		NewShip thief = Ships(NewShip.ShipType.THIEF)[0];
		TestKit.WaitFor(() => thief.GetGoods().goods >= 3, 60f);
		int stolen = thief.GetGoods().goods;
		int left = Chest.gold;
		Vector3 sunk = thief.position;
		Sink(thief);
		Then("wait 0.1");
		GoldBonus gold = UnityEngine.Object.FindObjectsOfType(typeof(GoldBonus)).Cast<GoldBonus>().OrderBy(b => Vector3.Distance(b.position, sunk)).First();
		Hero.transform.position = gold.position;
		TestKit.WaitFor(() => Chest.gold >= left + stolen, 3f);

		Chest.GoldOut(Chest.sceneGold);
		Assert.Contains("menu GameOverMenu", Then("wait 3.5\nscreen"));
	}

	/// <summary>A thief that comes in by the first golden port, already held by another thief, sails for a free one.</summary>
	[Fact]
	public void J17_AThiefTakesAFreePort_NotOneAnotherThiefHolds()
	{
		Play(Loader.Level.Level2, "wait 1");
		Block first = Map.current.AllPorts[0];
		GoldStealer[] thieves = new GoldStealer[2];
		for (int i = 0; i < 2; i++)
		{
			thieves[i] = Scenario.current.waves[0].spawner.SpawnShip((int)NewShip.ShipType.THIEF).GetComponent<GoldStealer>();
			thieves[i].transform.position = first.position;
			Then("wait 0.1");
		}
		Assert.True(first.IsPortReserved);
		Assert.NotSame(first, thieves[1].TargetGoldenPort);
		Assert.True(thieves[1].TargetGoldenPort.IsPortReserved);
	}

	[Fact]
	public void J18_BonusesDropAreAttractedAndTaken()
	{
		Play(Loader.Level.Level1, "wait 12");
		NewShip pirate = Ships(NewShip.ShipType.PIRATE)[0];
		pirate.transform.position = Hero.position + Hero.transform.forward * 25f;
		Sink(pirate);
		Then("wait 0.1");
		Bonus drop = UnityEngine.Object.FindObjectsOfType(typeof(Bonus)).Cast<Bonus>().First(b => b.name == "ScoreBonus(Clone)");
		int score = ScoresController.current.result;
		TestKit.WaitFor(() => drop == null, 3f);
		Assert.Equal(score + 50, ScoresController.current.result);
	}

	[Fact]
	public void J19_DamageLowersHealth_ASunkHeroRespawnsInvincible()
	{
		Play(Loader.Level.Level1, "wait 3");
		Hero.target.Strike(50f);
		Assert.Equal(Hero.health.maxHealth - 50f, Hero.health.current);
		// The hit flashes the player's light red, not the light of a pirate that started after it.
		Assert.Equal(new Color(0.8f, 0.1f, 0.1f, 0.5f), GameObject.Find("PlayerLight").GetComponent<ShipLight>().firstPlane.renderer.material.GetColor("_TintColor"));
		Assert.Equal(0.75f, HUDController.current.playerHealth.healthBar.progress);
		// An enemy hit after its one-second damage label is due loses that hit's damage once.
		NewShip pirate = Ships(NewShip.ShipType.PIRATE)[0];
		pirate.GetComponent<Target>().Strike(30f);
		Assert.Equal(pirate.GetHealth().maxHealth - 30f, pirate.GetHealth().current);
		Ship first = Hero;
		Sink(first);
		Assert.Equal(2, Profile.PlayerShipAmount);
		Then("wait 3.1");
		Assert.NotSame(first, Hero);
		Hero.target.Strike(50f);
		Assert.Equal(Hero.health.maxHealth, Hero.health.current);
		Then("wait 5.5");
		Hero.target.Strike(50f);
		Assert.Equal(Hero.health.maxHealth - 50f, Hero.health.current);
	}

	[Fact]
	public void J20_KillsAddScoreTimesTheMultiplier_AndMessagesShow()
	{
		Assert.Contains("text The Kraken rises from the deep!", Play(Loader.Level.LevelExtra4, "wait 1\nscreen"));
		Play(Loader.Level.Level1, "wait 12");
		List<NewShip> pirates = Ships(NewShip.ShipType.PIRATE);
		Sink(pirates[0]);
		Assert.Contains("text  100", Then("wait 1\nscreen"));
		ScoresController.current.AddMultiplier();
		Sink(pirates[1]);
		Assert.Contains("text  300", Then("wait 1\nscreen"));
		Sink(Hero);
		Assert.Equal(1, ScoresController.current.multiplier);
	}

	[Fact]
	public void TheMultiplierMultipliesNewScoresUpToFour()
	{
		Play(Loader.Level.Level1, "wait 0.1");
		ScoresController scores = ScoresController.current;
		for (int i = 0; i < 5; i++) scores.AddMultiplier();
		Assert.Equal(4, scores.multiplier);
		scores.AddScores(100);
		scores.ResetMultiplier();
		scores.AddScores(100);
		Assert.Equal(500, scores.result);
	}

	[Fact]
	public void J21_PauseFreezesTime_ResumeOptionsRetryAndMainMenuWork()
	{
		string o = Play(Loader.Level.Level1, "wait 12\ntap PauseButton\nscreen");
		Assert.True(Game.pause);
		Assert.Contains("menu GameMenu", o);
		Vector3 pirate = Ships(NewShip.ShipType.PIRATE)[0].position;
		float time = Time.time;
		Then("wait 2");
		Assert.Equal(time, Time.time);
		Assert.Equal(pirate, Ships(NewShip.ShipType.PIRATE)[0].position);
		Assert.Contains("menu GameOptions", Then("tap optionsButton\nscreen"));
		Assert.Contains("menu GameMenu", Then("tap backButton\nscreen"));
		Then("tap resumeButton\nwait 1");
		Assert.False(Game.pause);
		Assert.True(Time.time > time);
		Assert.Contains("== scene 9 (Level1) loaded ==", Then("tap PauseButton\ntap retryButton\nwait 10"));
		Assert.Contains("== scene 1 (MainMenu) loaded ==", Then("wait 3\ntap PauseButton\ntap mainMenuButton\nwait 10"));
		// The menu runs unpaused: back from the chapters returns to it, and a chapter opens.
		Assert.Contains("menu MainMenu", Then("tap backButton\nwait 3\nscreen"));
		Assert.Contains("menu LevelsChapterTutorial", Then("tap levelsButton\nwait 2\ntap Chapter0\nwait 1\nscreen"));
	}

	/// <summary>A shot sounding when the game pauses sounds on after resume, though menu clicks played meanwhile.</summary>
	[Fact]
	public void J21_ASoundPausedWithTheGameResumesWithIt()
	{
		Play(Loader.Level.Level1, "wait 12");
		// The host's blank clips last no time; the shot gets a length, as a real one has.
		AudioClip shot = SoundManager.current.sndCannonPlayerShot;
		shot.length = 2f;
		Then("tap CannonButton\ntap PauseButton\nwait 0.5\ntap optionsButton\ntap backButton\nwait 3\ntap resumeButton");
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.clip == shot && a.isPlaying);
	}
}
