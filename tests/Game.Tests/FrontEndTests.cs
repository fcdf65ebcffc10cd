// The front end's jobs (J1, J3-J9) and the UI library's touch rules, run in the host from its scenes on input
// scripts and read from what the screen shows.
using System.Linq;
using UnityEngine;
using Xunit;

public class FrontEndTests
{
	/// <summary>
	/// Script start for runs from scene 0: two Space presses a second apart, then 2 s to settle; J1
	/// checks that presses like these skip scene 0's tagline and reach the main menu.
	/// </summary>
	const string Skip = "key Space\nwait 1\nkey Space\nwait 2\n";
	/// <summary>
	/// Script start for runs from scene 1: the main menu gets 2 s to come in, then levelsButton
	/// opens the chapter selection.
	/// </summary>
	const string Chapters = "wait 2\ntap levelsButton\nwait 1\n";
	/// <summary>
	/// Each drag of ChapterText 400 units to the left scrolls one chapter on. Five of them take the
	/// selection from Chapter0 to ChapterExtra, as toExtra in J7 does.
	/// </summary>
	const string Next = "drag ChapterText -400\nwait 1\n";

	/// <summary>
	/// Two runs from scene 0. Left alone, the run shows the tagline and then loads EmptyScene (2)
	/// and MainMenu (1) in that order. With Space pressed, the tagline is never listed.
	/// </summary>
	[Fact]
	public void J1_StartEndsOnTheMainMenuAndKeysSkip()
	{
		TestKit.Fresh();
		// The dump at 0.5 s must list the tagline label. After 11 more seconds, the two scene
		// loads must be adjacent lines of the output.
		string o = TestKit.Run(0, "wait 0.5\nscreen\nwait 11\nscreen");
		Assert.Contains("label A naval action game", o);
		Assert.Contains("== scene 2 (EmptyScene) loaded ==\n== scene 1 (MainMenu) loaded ==", o);
		Assert.Contains("menu MainMenu", o);

		// The screen dump comes right after the first Space, so even that early dump must not
		// contain the tagline.
		o = TestKit.Run(0, "wait 0.5\nkey Space\nscreen\nwait 1\nkey Space\nwait 0.5");
		Assert.DoesNotContain("naval", o);
		Assert.Contains("== scene 1 (MainMenu) loaded ==", o);
	}

	[Fact]
	public void J3_MainMenuSlidesInAndEachLinkOpensItsMenu()
	{
		TestKit.Fresh();
		// At 0.2 s the main menu has not yet listed playButton. Then carries on the same run,
		// whose dump 6 s later shows the main menu in place.
		Assert.DoesNotContain("button playButton", TestKit.Run(1, "wait 0.2\nscreen\ntap playButton"));
		string o = TestKit.Then("wait 6\nscreen");
		Assert.Contains("menu MainMenu\nbutton playButton\nbutton levelsButton", o);
		Assert.Contains("label v1.0.0", o);

		// Each entry is "link menu back". The gold store's back button is spelled BackButton with
		// a capital B, so the names are taken as they stand.
		string[] links = { "playButton NewGame backButton", "levelsButton ChapterSelection backButton", "settingsButton Settings backButton",
			"creditsButton Credits backButton", "moreGamesButton Links backButton", "buyButton WeaponShop backButton",
			"profilesButton Profiles backButton", "storeButton GoldStore BackButton" };
		foreach (string link in links)
		{
			string[] w = link.Split(' ');
			// The link's menu must be listed 2 s after the tap. Its back button must bring back
			// the main menu, which is the menu that pushed it.
			Assert.Contains("menu " + w[1], TestKit.Then("tap " + w[0] + "\nwait 2\nscreen"));
			Assert.Contains("menu MainMenu", TestKit.Then("tap " + w[2] + "\nwait 3\nscreen"));
		}

		// Back from a level, the main menu goes on to the chapters.
		TestKit.Fresh();
		// With an old level recorded, the main menu goes straight on to the chapter selection.
		Loader.SetOldLevel(Loader.Level.Level2);
		Assert.Contains("menu ChapterSelection", TestKit.Run(1, "wait 1\nscreen"));
	}

	[Fact]
	public void J4_NewGameResetsProgressAndResumeLoadsTheSavedLevel()
	{
		TestKit.Fresh();
		// With nothing saved, resumeButton is listed as disabled. Tapping it must load no scene,
		// because a disabled button raises no events.
		Assert.Contains("button resumeButton (off)", TestKit.Run(1, "wait 2\ntap playButton\nwait 1\nscreen"));
		Assert.DoesNotContain("== scene", TestKit.Then("tap resumeButton\nwait 1"));

		TestKit.Fresh();
		// TestKit.Saved writes key-value pairs before the run starts.
		TestKit.Saved(("Level", 12), ("Score", 500), ("OpenLevel_CH1", 12));
		// New game must clear Level and Score but keep the chapter progress at 12 (checked right
		// after). It must also open ChapterIntro.
		string o = TestKit.Run(1, "wait 2\ntap playButton\nwait 1\nscreen\ntap newGameButton\nwait 1\nscreen");
		Assert.Contains("button resumeButton\n", o);
		Assert.Contains("menu ChapterIntro", o);
		Assert.False(SecurePlayerPrefs.HasKey("Level") || SecurePlayerPrefs.HasKey("Score"));
		Assert.Equal(12, Game.openLevelCH1);

		TestKit.Fresh();
		TestKit.Saved(("Level", 12));
		// A saved Level of 12 makes resume load scene 12, Level4, so the saved value is a scene
		// index.
		Assert.Contains("== scene 12 (Level4) loaded ==", TestKit.Run(1, "wait 2\ntap playButton\nwait 1\ntap resumeButton\nwait 0.5"));
	}

	[Fact]
	public void J5_ChaptersLockByProgressAndStarsAndScroll()
	{
		TestKit.Fresh();
		// With only the tutorial open and 3 stars saved, chapter 1 stays locked and asks for stars
		// from the previous chapter. Chapter 2's own progress of 15 opens it.
		TestKit.Saved(("OpenLevel_TUT", 3), ("Level 19 - StarScore", 3), ("OpenLevel_CH2", 15));
		string o = TestKit.Run(1, Chapters + "screen\ntap Chapter0\nwait 1\nscreen\ntap backButton\nwait 1\n" + Next + "tap Chapter1\nwait 1\nscreen");
		Assert.Contains("button Chapter0\nlabel 3 / 18", o);
		Assert.Contains("menu LevelsChapterTutorial", o);
		Assert.Contains("button Chapter1\nlabel 6 stars | from previous | chapter to unlock\nlabel 0 / 18", o);
		Assert.DoesNotContain("LevelsChapterOne", o);

		// Chapter 2 is open by its own progress; a chapter after a locked one only says it is locked.
		o = TestKit.Then(Next + "screen\n" + Next + Next + "screen\n" + Next + "screen\ntap ChapterExtra\nwait 1\nscreen");
		Assert.Contains("button Chapter2\nlabel 0 / 18", o);
		Assert.Contains("button Chapter4\nlabel Chapter locked\nlabel 0 / 18", o);
		Assert.Contains("button ChapterExtra\nlabel You need to unlock 22 | more stars\nlabel 0 / 6", o);
		Assert.DoesNotContain("LevelsChapterExtra", o);
		Assert.Contains("menu LevelsChapterTwo", TestKit.Then("drag ChapterText 1900\nwait 2\ntap Chapter2\nwait 1\nscreen"));

		// The new-content badge opens chapter 4 (open up to its saved level) once, and is gone on the next visit;
		// its stamp stays.
		TestKit.Fresh();
		// With only chapter 4's progress saved, the badge opens chapter 4 with Level1 open and
		// Level2 disabled.
		TestKit.Saved(("OpenLevel_CH4", 27));
		o = TestKit.Run(1, Chapters + "tap newContentButton\nwait 1\nscreen");
		Assert.Contains("menu LevelsChapterFour", o);
		Assert.Contains("button Level1\nimage UnlockedShip\nbutton Level2 (off)\nimage LockedShip", o);
		o = TestKit.Then("tap backButton\nwait 1\nscreen");
		Assert.DoesNotContain("button newContentButton", o);
		Assert.Contains("image newContentStamp", o);
	}

	[Fact]
	public void J6_ChapterIntroShowsCaptionsThenLoadsLevel1()
	{
		TestKit.Fresh();
		string o = TestKit.Run(0, Skip + "tap playButton\nwait 1\ntap newGameButton\nwait 1\nscreen");
		Assert.Contains("text Chapter 1\ntext Pirates sail for your island's gold.", o);
		Assert.Contains("text Guard the chest,\ntext and send every raider to the bottom!", TestKit.Then("wait 8\nscreen"));
		// The loading screen shows a tip while chapter 1's movie plays.
		o = TestKit.Then("wait 5\nscreen\nwait 3");
		// After the intro, EmptyScene loads and its first dump lists a Loading label with any
		// number of dots, the LoadingMenu and a tip text. Then Level1, scene 9, loads.
		Assert.Matches("== scene 2 \\(EmptyScene\\) loaded ==\n-- screen --\nlabel Loading\\.*\nmenu LoadingMenu\ntext [^\n]+\ntext ", o);
		Assert.Contains("== scene 9 (Level1) loaded ==", o);
	}

	[Fact]
	public void J6_AThirdCaptionGroupShowsItsOwnCaptionsAndHidesTheRest()
	{
		// An intro of three groups (1, 2 and 1 captions, 3 s of its clock each): the third shows the fourth caption alone.
		TestKit.Fresh();
		TestKit.Run(1, "wait 2\ntap playButton\nwait 1");
		// The fields are set on the scene object before newGameButton is tapped, so the intro
		// reads the three groups instead of its own.
		ChapterIntro intro = Engine.SceneObjects.First(g => g.name == "ChapterIntro").GetComponent<ChapterIntro>();
		intro.StringList = new System.Collections.Generic.List<string> { "One", "Two", "Three", "Four" };
		intro.NrOfStringsPerText = new int[] { 1, 2, 1 };
		intro.TimePerText = new float[] { 3f, 6f, 9f };
		// The middle group shows both of its captions together.
		Assert.Contains("text Two\ntext Three", TestKit.Then("tap newGameButton\nwait 7\nscreen"));
		string o = TestKit.Then("wait 5\nscreen");
		Assert.Contains("text Four", o);
		// Once the third group shows, the second group's captions are no longer listed.
		Assert.DoesNotContain("text Three", o);
	}

	[Fact]
	public void J7_LevelButtonsFollowProgressShowStarsAndLoadTheLevel()
	{
		TestKit.Fresh();
		// OpenLevel_CH1 at 11 opens the levels up to scene 11. Since Level1 is scene 9, that means
		// Level1 to Level3. The star key is named by level number, so Level2 shows two stars.
		TestKit.Saved(("OpenLevel_TUT", 3), ("OpenLevel_CH1", 11), ("Level 2 - StarScore", 2));
		string o = TestKit.Run(1, Chapters + Next + "tap Chapter1\nwait 1\nscreen");
		Assert.Contains("button Level1\nimage UnlockedShip\nbutton Level2\nimage Star1\nimage Star2\nimage UnlockedShip\nbutton Level3\nimage UnlockedShip\nbutton Level4 (off)\nimage LockedShip", o);
		// A disabled button stays silent.
		o = TestKit.Then("tap Level4\nwait 1\ntap Level2\nwait 1");
		Assert.DoesNotContain("(Level4) loaded", o);
		Assert.Contains("== scene 2 (EmptyScene) loaded ==", o);
		Assert.Contains("== scene 10 (Level2) loaded ==", o);
		// The saved Level is the scene index of the level that was loaded.
		Assert.Equal(10, SecurePlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void J7_ExtraLevel2OpensAfterTheLike()
	{
		TestKit.Fresh();
		// Nine levels with three stars each open the extra chapter but not its first level.
		TestKit.Saved(("OpenLevel_TUT", 3), ("Level 1 - StarScore", 3), ("Level 2 - StarScore", 3), ("Level 3 - StarScore", 3),
			("Level 4 - StarScore", 3), ("Level 5 - StarScore", 3), ("Level 6 - StarScore", 3), ("Level 7 - StarScore", 3),
			("Level 8 - StarScore", 3), ("Level 9 - StarScore", 3));
		string toExtra = Next + Next + Next + Next + Next + "tap ChapterExtra\nwait 1\n";
		// The first tap on Level2 opens the like page and returns to the main menu, which sets
		// Game.liked to 1. The second visit shows Level2 unlocked and loads scene 34.
		string o = TestKit.Run(1, Chapters + toExtra + "screen\ntap Level2\nwait 2");
		Assert.Contains("button Level1 (off)", o);
		Assert.Contains("button Level2\n", o);
		Assert.Contains("image Level2Locked", o);
		Assert.Contains("OpenURL: https://www.facebook.com/ExampleGamePage", o);
		Assert.Contains("== scene 1 (MainMenu) loaded ==", o);
		Assert.Equal(1, Game.liked);
		o = TestKit.Then(toExtra + "screen\ntap Level2\nwait 1");
		Assert.Contains("image Level2Unlocked", o);
		Assert.Contains("== scene 34 (LevelExtra2) loaded ==", o);
	}

	[Fact]
	public void J8_OptionsToggleAndPersistAndF5SwitchesFullScreen()
	{
		TestKit.Fresh();
		// Each tap flips one setting to its other button. The difficulty label reads Easy. F5
		// switches to full screen.
		string o = TestKit.Run(0, Skip + "tap settingsButton\nwait 6\nscreen\ntap soundOnButton\ntap musicOnButton\ntap lefthandButton\nscreen\nkey F5");
		Assert.Contains("button soundOnButton\nbutton musicOnButton\nbutton leftHandOffButton", o);
		Assert.Contains("label DIFFICULTY | Easy", o);
		Assert.Contains("button soundOffButton\nbutton musicOffButton", o);
		Assert.True(Screen.fullScreen);
		TestKit.Then("key F5\nwait 5");
		Assert.False(Screen.fullScreen);
		// Leaving full screen must bring the window back to a width of 1280.
		Assert.Equal(1280, Screen.width);

		// After a restart (the save manager flushed the changes), the settings open as they were left.
		o = TestKit.Run(0, Skip + "tap settingsButton\nwait 6\nscreen");
		// After the restart the three settings must open as they were left: sound off, music off,
		// left hand on.
		Assert.Contains("button soundOffButton\nbutton musicOffButton\nbutton leftHandOnButton", o);
		Assert.Equal(0f, Options.sound);
		Assert.False(Options.lefthanded);

		// The left-hand pair's shown button turns the setting back off.
		o = TestKit.Then("tap leftHandOnButton\ntap leftHandOffButton\nscreen");
		// Tapping leftHandOnButton shows leftHandOffButton, and tapping that shows
		// leftHandOnButton again with the setting back off.
		Assert.Contains("button leftHandOnButton", o);
		Assert.False(Options.lefthanded);

		// The steering toggle, in a level's options: off, the wheel leaves the HUD; after a restart it is still off, and on brings the wheel back.
		const string LevelOptions = "wait 12\ntap PauseButton\ntap optionsButton\nwait 1\nscreen\n";
		// Back closes the options and resume closes the pause menu. Only the final dump, taken 8 s
		// later, is checked.
		const string Resume = "wait 0.5\ntap backButton\ntap resumeButton\nwait 8\nscreen";
		o = TestKit.Run(9, LevelOptions + "tap joystickOnButton\n" + Resume);
		Assert.Contains("button joystickOnButton", o);
		// LastIndexOf restricts the check to the final screen dump, after the game has resumed.
		Assert.DoesNotContain("image Knob", o.Substring(o.LastIndexOf("-- screen")));
		o = TestKit.Run(9, LevelOptions + "tap joystickOffButton\n" + Resume);
		Assert.Contains("button joystickOffButton", o);
		Assert.Contains("image Knob", o.Substring(o.LastIndexOf("-- screen")));
		// The checked part of the output must not show the options menu, which proves the back tap
		// reached backButton and not the steering wheel.
		Assert.DoesNotContain("menu GameOptions", o.Substring(o.LastIndexOf("-- screen")));   // back was not taken by the wheel

		// Opened a second time, the options change the sound once a click.
		int raised = 0;
		// The handler counts onSoundVolume events. The options are closed and opened again first,
		// so a doubled subscription from the second Show would make the count 2.
		System.Action<float> count = v => raised++;
		GameOptions.onSoundVolume += count;
		TestKit.Run(9, LevelOptions + "tap backButton\nwait 0.5\ntap optionsButton\nwait 1\ntap soundOffButton");
		GameOptions.onSoundVolume -= count;
		Assert.Equal(1, raised);
	}

	[Fact]
	public void J9_CreditsAndLinksOpenTheirUrls()
	{
		TestKit.Fresh();
		// The social buttons are tapped straight from the main menu. The credits and links buttons
		// are tapped from their own menus, and each tap should produce one OpenURL line.
		string o = TestKit.Run(1, "wait 2\ntap facebookButton\ntap twitterButton\ntap creditsButton\nwait 1\nscreen\ntap welvitorButton\n"
			+ "tap linksButton\nwait 2\ntap jokesButton\ntap piratopediaButton\ntap buyButton\ntap backButton\nwait 2\nscreen");
		Assert.Contains("OpenURL: https://www.facebook.com/ExampleGame/\nOpenURL: http://twitter.com/#!/ExampleGame/", o);
		// The first social tap sets Game.liked to 1.
		Assert.Equal(1, Game.liked);
		Assert.Contains("menu Credits\nbutton backButton\nbutton welvitorButton", o);
		Assert.Contains("OpenURL: http://www.publisher.example/", o);
		Assert.Contains("OpenURL: http://www.studio.example/\nOpenURL: http://www.studio.example/\nOpenURL: http://www.game.example/?page=buy", o);
		Assert.Contains("menu MainMenu", TestKit.Then("tap backButton\nwait 1\nscreen"));
	}

	[Fact]
	public void J9_LinksPanelsHaveSettledWhenInputUnlocks()
	{
		TestKit.Fresh();
		// The links menu opens 0.5 s after the tap, and its input unlocks 1.1 s later.
		TestKit.Run(1, "wait 2\ntap moreGamesButton\nwait 1.7");
		// The three panels are read 1.7 s after the tap, just when the links menu's input unlocks.
		Transform[] panels = { Commands.Find("Links/BuyLayer").transform, Commands.Find("Links/JokeLayer").transform, Commands.Find("Links/PiratopediaLayer").transform };
		Vector3[] at = panels.Select(p => p.localPosition).ToArray();
		TestKit.Then("wait 5");
		// Positions that have not changed 5 s later show the panels had already stopped moving.
		Assert.Equal(at, panels.Select(p => p.localPosition).ToArray());
	}

	[Fact]
	public void UI_TheNearestElementTakesTheTouch()
	{
		// The restore message pops up in front of the menu: a tap on a menu button under it only closes it.
		TestKit.Fresh();
		// The restore message lies in front of the main menu. It is the nearest element, so it
		// takes the touch before the button under it.
		Assert.Contains("menu LoadingPurchases\nbutton bgButton\ntext OK", TestKit.Run(1, "wait 2\ntap buyButton\nwait 1\ntap RestoreItems\nwait 1\nscreen"));
		string o = TestKit.Then("tap moreGamesButton\nwait 1\nscreen");
		Assert.DoesNotContain("LoadingPurchases", o);
		Assert.DoesNotContain("menu Links", o);
		// Only after the message has closed does the same tap reach moreGamesButton and open
		// Links.
		Assert.Contains("menu Links", TestKit.Then("tap moreGamesButton\nwait 1\nscreen"));
	}
}
