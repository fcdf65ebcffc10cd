// J24 tutorials: each tutorial level class played in its scene from the tutorial chapter, to the next tutorial.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>The tutorial chapter's level button, tapped from the main menu.</summary>
	static string Play(int level)
	{
		// The returned log holds the engine's output, including the "== scene N (name) loaded =="
		// lines that the tests search for.
		return TestKit.Run(1, "wait 2\ntap levelsButton\nwait 1\ntap Chapter0\nwait 1\ntap Level" + level + "\nwait 3");
	}

	/// <summary>
	/// A frame at the helm: head for the point (round the island, and not so near the map's edge that the
	/// ship runs off it), or near a foe put it abeam, firing every half second while it is in reach.
	/// </summary>
	static void Helm(Vector3 to, bool fight)
	{
		Ship hero = Scenario.current.heroShip;
		// With no hero ship, the call only lets a little time pass, so the caller's loop still
		// advances and ends by its own budget.
		if (hero == null) { TestKit.Then("wait 0.03"); return; }
		// The target's x and z are clamped into the range from 80 to edge, which keeps the aim
		// point 80 units inside each side of the map.
		float edge = LevelScenes.MAP_SIZE * 20f - 80f;
		Vector3 d = new Vector3(Mathf.Clamp(to.x, 80f, edge), 0f, Mathf.Clamp(to.z, 80f, edge)) - hero.position;
		// Flattening to the water plane keeps any height difference from skewing the turn angle
		// and the distances tested below.
		d.y = 0f;
		Vector3 c = LevelScenes.CENTER - hero.position;
		// The island centre is projected onto the path. If that closest point lies between the
		// ship and the target and within 140 of the centre, the ship steers instead for a point
		// 170 from the centre on the side the path passes. For example, a path running straight
		// through the centre gives an offset under 1, so the side is taken from Cross(d, up).
		float along = Vector3.Dot(c, d.normalized);
		Vector3 off = d.normalized * along - c;
		if (along > 0f && along < d.magnitude && off.magnitude < 140f)
			d = LevelScenes.CENTER + (off.magnitude < 1f ? Vector3.Cross(d, Vector3.up) : off).normalized * 170f - hero.position;
		// The sign of the cross product's y makes the angle signed: a target to the right of the
		// bow (forward (0,0,1), d (1,0,0), cross y = 1) gives a positive angle.
		float a = Vector3.Angle(hero.forward, d) * Mathf.Sign(Vector3.Cross(hero.forward, d).y);
		bool abeam = fight && d.magnitude < 70f;
		// Shifting the wanted heading by 90 degrees leaves the foe at the ship's side. For
		// example, a foe 10 degrees to the right gives a = -80, a hard left turn that settles with
		// the foe on the right beam.
		if (abeam) a -= Mathf.Sign(a) * 90f;
		// Steering reaches full lock at 20 degrees of error (10 degrees gives 0.5), and the ship
		// slows to 0.3 while abeam. It fires within 90 units on every 15th frame. Each call queues
		// only a 0.03 second wait.
		TestKit.Then(string.Format(CultureInfo.InvariantCulture, "axis Horizontal {0}\naxis Vertical {1}\nbutton FireCannons {2}\nwait 0.03",
			Mathf.Clamp(a / 20f, -1f, 1f), abeam ? 0.3f : 1f, fight && d.magnitude < 90f && Time.frameCount % 15 == 0 ? 1 : 0));
	}

	/// <summary>Hunts the ships and krakens, the nearest thief first, until done.</summary>
	static void Fight(Func<bool> done, float seconds)
	{
		// The time budget counts loop turns in Engine.step units, not the time each Helm call
		// waits, and it is re-checked against done before every turn.
		for (float t = 0f; t < seconds && !done(); t += Engine.step)
		{
			Ship hero = Scenario.current.heroShip;
			// Only living ships and krakens count. OrderBy puts false before true, so foes
			// carrying a GoldStealer come first, and within each group the nearest by squared
			// distance wins.
			Component foe = hero == null ? null : UnityEngine.Object.FindObjectsOfType(typeof(NewShip)).Cast<NewShip>().Where(s => !s.GetHealth().isDead).Cast<Component>()
				.Concat(UnityEngine.Object.FindObjectsOfType(typeof(Kraken)).Cast<Kraken>().Where(k => !k.health.isDead))
				.OrderBy(f => f.GetComponent<GoldStealer>() == null).ThenBy(f => (f.transform.position - hero.position).sqrMagnitude).FirstOrDefault();
			if (foe == null) TestKit.Then("wait 0.03");
			else Helm(foe.transform.position, true);
		}
		// A hunt that runs out of time fails here, before later asserts could report a less clear
		// cause.
		Assert.True(done());
	}

	static bool Won()
	{
		return HUDController.current.gameWinMenu.show;
	}

	[Fact]
	public void TutorialLevel1_HandLeadsFiveBoxes_ThenSteeringIsAsked_WinOpensTutorial2()
	{
		TestKit.Fresh();
		Assert.Contains("== scene 3 (Tutorial1) loaded ==", Play(1));
		TutorialLevel1 tutorial = (TutorialLevel1)Scenario.current;
		Assert.True(tutorial.swipeHand.Active);
		// Drawn steering starts off, so the pause screen below can be seen switching it on.
		Assert.False(Options.joystick);
		for (int i = 0; i < 5; i++)
		{
			// Single needs exactly one untaken box at a time: the boxes appear one after another,
			// and two or none would throw.
			PlayerBonus box = UnityEngine.Object.FindObjectsOfType(typeof(PlayerBonus)).Cast<PlayerBonus>().Single(b => !b.BonusIsTaken());
			// Each box gets up to 30 seconds of steering, with no fighting.
			for (float t = 0f; t < 30f && !box.BonusIsTaken(); t += Engine.step) Helm(box.position, false);
			Assert.True(box.BonusIsTaken());
		}

		Fight(() => tutorial.pauseScreen.show, 120f);
		Assert.True(Game.pause);
		// The screen dump must show the tutorial pause menu. Tapping JoystickSteering has to turn
		// drawn steering on and resume play.
		string o = TestKit.Then("screen\ntap JoystickSteering\nwait 0.5");
		Assert.Contains("menu TutorialPause\n", o);
		Assert.Contains("text Steer by drawing: | draw a line and your ship follows it.\n", o);
		Assert.True(Options.joystick);
		Assert.False(Game.pause);

		Fight(Won, 300f);
		// Winning must unlock Tutorial2 in the saved tutorial progress before the continue button
		// loads its scene.
		Assert.Equal((int)Loader.Level.Tutorial2, Game.openLevelTUT);
		Assert.Contains("== scene 4 (Tutorial2) loaded ==", TestKit.Then("tap continueButton\nwait 5"));
	}

	[Fact]
	public void TutorialLevel2_HelpScreenWaitsForAKey_ArrowsMarkTheFirstShipAndTheGoldThief_LastLeadsToLevel1()
	{
		TestKit.Fresh();
		// The saved progress is raised to Tutorial6 so that its level button can be tapped. That
		// scene runs the TutorialLevel2 class, as the cast below requires.
		TestKit.Saved(("OpenLevel_TUT", (int)Loader.Level.Tutorial6));
		Assert.Contains("== scene 8 (Tutorial6) loaded ==", Play(6));
		Assert.Contains("label Steer your ship, sink the enemy with your cannons and keep your gold safe. | Press any key to sail.", TestKit.Then("screen"));
		Assert.True(Game.pause);
		// Any key must both hide the help label and unpause the game.
		Assert.DoesNotContain("label Steer your ship", TestKit.Then("key Space\nscreen"));
		Assert.False(Game.pause);

		TutorialLevel2 tutorial = (TutorialLevel2)Scenario.current;
		TestKit.Then("wait 0.5");
		NewShip first = (NewShip)UnityEngine.Object.FindObjectOfType(typeof(NewShip));
		Assert.True(tutorial.thiefText.renderer.enabled);
		// The thief arrow must hover about 5 units above the first ship, within 1 unit.
		Assert.True((first.transform.position + Vector3.up * 5f - tutorial.thiefText.transform.position).magnitude < 1f);

		// The first wave sunk, the thieves of the second sail for the island's ports; the one loading gold gets its arrow.
		Fight(() => Scenario.current.waves[1].IsWaveStarted(), 120f);
		// This polls every half second, for up to 120 seconds, until the stolen-gold arrow shows.
		for (float t = 0f; t < 120f && !tutorial.stolenThiefText.renderer.enabled; t += 0.5f) TestKit.Then("wait 0.5");
		Assert.True(tutorial.stolenThiefText.renderer.enabled);

		Fight(Won, 300f);
		Assert.Contains("== scene 9 (Level1) loaded ==", TestKit.Then("tap continueButton\nwait 5"));
	}

	[Fact]
	public void TutorialLevel3_EveryWeaponIsOwnedForTheLevel_WinOpensTutorial5_WhereTheKrakenBringsHarpoonAmmo()
	{
		TestKit.Fresh();
		TestKit.Saved(("OpenLevel_TUT", (int)Loader.Level.Tutorial4));
		Assert.Contains("== scene 6 (Tutorial4) loaded ==", Play(4));
		// Space dismisses the help screen, and 12 seconds of play pass before the screen is
		// dumped.
		string o = TestKit.Then("key Space\nwait 12\nscreen");
		// Every weapon must be unlocked, so the dump shows neither a Buy button nor a Locked
		// image.
		Assert.True(Scenario.current.heroShip.arsenal.weapons.All(w => w.bUnlocked));
		Assert.DoesNotContain("button Buy", o);
		Assert.DoesNotContain("image Locked", o);
		// Waves 1-2: the highlight flashes over one weapon button after another.
		TutorialLevel3 tutorial = (TutorialLevel3)Scenario.current;
		HashSet<int> over = new HashSet<int>();
		for (float t = 0f; t < 4f; t += 0.05f)
		{
			TestKit.Then("wait 0.05");
			if (tutorial.highlightView.show)
				over.Add(tutorial.btnList.FindIndex(b => (b.transform.position - tutorial.highlightView.transform.position).magnitude < 0.001f));
		}
		Assert.True(over.Count >= 2 && !over.Contains(-1));

		Fight(Won, 300f);
		Assert.Equal((int)Loader.Level.Tutorial5, Game.openLevelTUT);
		Assert.Contains("== scene 7 (Tutorial5) loaded ==", TestKit.Then("tap continueButton\nwait 5\nkey Space"));
		// The Tutorial5 scene runs the same TutorialLevel3 class, so the cast must hold for the
		// new scenario.
		tutorial = (TutorialLevel3)Scenario.current;
		// The fight continues only until a kraken exists, then half a second passes so that its
		// arrow text can appear.
		Fight(() => UnityEngine.Object.FindObjectOfType(typeof(Kraken)) != null, 120f);
		TestKit.Then("wait 0.5");
		Assert.True(tutorial.krakenText.renderer.enabled);
		// The harpoon must have at least one round of ammo by now.
		Assert.True(Scenario.current.heroShip.arsenal.weapons[(int)WeaponType.Type.SlowdownHarpoon].ammo >= 1);
		// From wave 3 the highlight is off.
		Fight(() => Scenario.current.waves[2].IsWaveStarted(), 120f);
		TestKit.Then("wait 2");
		// IsInvoking also checks that no HighlightGraphics call is still queued, which could turn
		// the highlight back on.
		Assert.False(tutorial.highlightView.show || tutorial.IsInvoking("HighlightGraphics"));
	}
}
