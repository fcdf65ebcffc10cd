// J22, J23, J29: the end of a level through InGameUIController, played in the host's level scenes; the highscore and star rules.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
	static Scenario S { get { return Scenario.current; } }

	static string Play(Loader.Level level, string script, params (string key, int value)[] saved)
	{
		TestKit.Fresh();
		TestKit.Saved(saved);
		Loader.CurrentLoadedLevel = level;
		return TestKit.Run((int)level, script);
	}

	/// <summary>Sinks the hero three times, each after the last one's respawn and invincibility.</summary>
	static string Lose()
	{
		string o = "";
		for (int i = 0; i < 3; i++)
		{
			S.heroShip.target.Strike(10000f);
			o += TestKit.Then("wait 1\nscreen\nwait " + (i < 2 ? 8 : 3));
		}
		return o + TestKit.Then("screen");
	}

	[Fact]
	public void J22_AWinGivesBonusesGoldStarsSavesTheHighscoreOpensTheNextLevelAndChapterAndContinues()
	{
		// Chapter 1 holds 8 stars; this win brings Level1 from 1 star to 2, and the chapter to the 9 that open chapter 2.
		Play(Loader.Level.Level1, "wait 2", ("Level 1 - StarScore", 1), ("Level 2 - StarScore", 3), ("Level 3 - StarScore", 3), ("Level 4 - StarScore", 1));
		string o = TestKit.SinkAll();
		Assert.Contains("Wave Index 3", o);
		int score = ScoresController.current.result, gold = Profile.PlayerGoldAmount;
		for (int i = 0; i < 200 && S.isPlaying; i++) Engine.Step();
		int timeBonus = 5000 + 10 * (int)(S.OptimumFinishTimeSec - S.TotalPlayTime);
		Assert.Equal(score + timeBonus + 200 * 5, ScoresController.current.result);
		Assert.Equal(gold + 100, Profile.PlayerGoldAmount);
		o = TestKit.Then("screen\nwait 1\nscreen\nwait 1\nscreen");
		Assert.Contains("text Time bonus: " + timeBonus, o);
		Assert.Contains("text Health bonus: 1000", o);
		Assert.Contains("text You got 100 gold pieces!", o);

		// The chest is counted coin by coin into the score, then the end screen shows.
		score = ScoresController.current.result;
		o = TestKit.Then("wait 1.1");
		GoldChest chest = S.goldChest;
		Assert.True(chest.countOnEnd > 0);
		for (int i = 0; i < 40 && !S.IsFinished; i++) o += TestKit.Then("wait 1");
		score += chest.countOnEnd * chest.scores.scores;
		Assert.Equal(score, ScoresController.current.result);
		// Level1 unlocks the homing rockets first (J25), then the win menu follows.
		Assert.Contains("menu UnlockWeaponMenu", TestKit.Then("wait 1\nscreen"));
		o = TestKit.Then("tap UnlockWeaponMenu/continueButton\nwait 1\nscreen");
		Assert.Contains("text Best: 0\ntext Score: " + score + "\nimage highscoreMessage\nmenu GameWinMenu\nbutton continueButton", o);
		Assert.Contains("Unlock chapter 2!", o);
		Assert.Contains("image Star2", o);
		Assert.DoesNotContain("image Star3", o);
		Assert.Equal(score, Highscores.level1);
		Assert.Equal(2, StarScores.level1);
		Assert.Equal((int)Loader.Level.Level2, Game.openLevelCH1);
		Assert.True(Loader.IsLevelUnlocked(Loader.Level.Level2));
		Assert.Contains("== scene 10 (Level2) loaded ==", TestKit.Then("tap GameWinMenu/continueButton\nwait 8"));
		o = TestKit.Then("tap PauseButton\ntap mainMenuButton\nwait 8\ndrag ChapterText -400\nwait 1\ndrag ChapterText -400\nwait 1\ntap Chapter2\nwait 1\nscreen");
		Assert.Contains("menu LevelsChapterTwo\nbutton backButton\nbutton Level1\n", o);
	}

	/// <summary>Thieves have carried off every coin but the level is won: the count of the empty chest ends at once.</summary>
	[Fact]
	public void J22_AWinWithAnEmptyChestShowsTheEndScreen()
	{
		Play(Loader.Level.Level1, "wait 2");
		S.goldChest.PickUp(S.goldChest.gold);
		TestKit.SinkAll();
		for (int i = 0; i < 40 && !S.IsFinished; i++) TestKit.Then("wait 1");
		Assert.Contains("menu UnlockWeaponMenu", TestKit.Then("wait 1\nscreen"));
	}

	[Fact]
	public void J22_WinningChapterThreesLastLevelKeepsItsProgressWhenLeftByTheMainMenu()
	{
		Play(Loader.Level.Level18, "wait 2", ("OpenLevel_CH3", (int)Loader.Level.Level18));
		TestKit.SinkAll();
		TestKit.WaitFor(() => HUDController.current.gameWinMenu.show, 60f);
		Assert.Contains("== scene 1 (MainMenu) loaded ==", TestKit.Then("tap GameWinMenu/mainMenuButton\nwait 8"));
		Assert.Equal((int)Loader.Level.Chapter4Level1, Game.openLevelCH3);
	}

	[Fact]
	public void J23_TheThirdLossShowsGameOver_RetryReloadsTheLevel_MainMenuReturns()
	{
		// A pirate sunk first: its score is lost with the level, never saved as the best.
		Play(Loader.Level.Level1, "wait 12");
		Object.FindObjectsOfType(typeof(NewShip)).Cast<NewShip>().First(s => s.type == NewShip.ShipType.PIRATE).GetComponent<Target>().Strike(10000f);
		string o = Lose();
		Assert.DoesNotContain("GameOverMenu", o.Substring(0, o.LastIndexOf("-- screen --")));
		Assert.Contains("text Your ship has sunk!", o);
		Assert.Contains("text Best: 0\ntext Score: 100\nimage highscoreMessage\nmenu GameOverMenu\nbutton retryButton\nbutton mainMenuButton", o);
		Assert.DoesNotContain("image Star1", o);
		Assert.False(SecurePlayerPrefs.HasKey("Level 1 - Highscore") || SecurePlayerPrefs.HasKey("Level 1 - StarScore"));
		Assert.False(Loader.IsLevelUnlocked(Loader.Level.Level2));

		Assert.Contains("== scene 9 (Level1) loaded ==", TestKit.Then("tap GameOverMenu/retryButton\nwait 8"));
		Assert.False(S.IsFinished);
		Lose();
		Assert.Contains("== scene 1 (MainMenu) loaded ==", TestKit.Then("tap GameOverMenu/mainMenuButton\nwait 8"));
		Assert.Contains("menu LevelsChapterTutorial", TestKit.Then("tap Chapter0\nwait 1\nscreen"));
	}

	[Fact]
	public void J29_TheWinMenusAchievementsButtonChecksInEachEarnedAchievementOnce()
	{
		TestKit.Fresh();
		Achievements.AddSailTime(700f);
		SecurePlayerPrefs.ForceReleaseTempFile();
		Game.selectedLevel = Loader.Level.Level7;
		Loader.CurrentLoadedLevel = Loader.Level.Level7;
		TestKit.Run((int)Loader.Level.Level7, "wait 2");
		TestKit.SinkAll();
		for (int i = 0; i < 40 && !S.IsFinished; i++) TestKit.Then("wait 1");
		string o = TestKit.Then("wait 1\ntap GameWinMenu/heyzapButton");
		Assert.Equal(new[] { "Heyzap checkin: Hoist the sails!", "Heyzap checkin: Untouchable!" },
			o.Split('\n').Where(l => l.StartsWith("Heyzap")).ToArray());
		Assert.DoesNotContain("Heyzap", TestKit.Then("tap GameWinMenu/heyzapButton"));
	}

	/// <summary>Over time, at the needed health share: one star given, and only the first one shown.</summary>
	[Fact]
	public void StarsShownOverTimeMatchTheStarsGiven()
	{
		Play(Loader.Level.Level1, "wait 2");
		GameMenuScores scores = HUDController.current.gameMenuScores;
		S.TotalPlayTime = S.OptimumFinishTimeSec + 1f;
		scores.show = true;
		scores.UpdateScores(0);
		Assert.Equal(1, StarScores.level1);
		Assert.Equal(new[] { true, false, false }, new[] { scores.Star1.show, scores.Star2.show, scores.Star3.show });
	}

	/// <summary>In time: 2 stars, 3 above the needed health share; over time: 1, 2 above it. The stored count only rises.</summary>
	[Fact]
	public void StarsFollowTimeAndHealth_AndTheSavedCountOnlyRises()
	{
		Play(Loader.Level.Level1, "wait 2");
		GameMenuScores scores = HUDController.current.gameMenuScores;
		float[][] steps = { new[] { 1f, 100f, 1f }, new[] { 1f, 10f, 2f }, new[] { 0f, 100f, 2f }, new[] { 0f, 10f, 3f }, new[] { 1f, 100f, 3f } };
		foreach (float[] step in steps)
		{
			S.TotalPlayTime = step[0] == 1f ? S.OptimumFinishTimeSec + 1f : 0f;
			scores.NeededHealthPercentage = (int)step[1];
			scores.UpdateScores(0);
			Assert.Equal((int)step[2], StarScores.level1);
		}
	}
}
