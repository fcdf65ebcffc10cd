// Job J2: the save store across restarts of the host, the profile screen's rules, and a hand-edited save file.
using System.IO;
using Xunit;

public class SaveTests
{
	const string MainMenu = "key Space\nwait 1\nkey Space\nwait 6\n";
	const string ProfileScreen = MainMenu + "tap profilesButton\nwait 2\n";

	[Fact]
	public void J2_ValuesSetInOneRunAreReadInTheNext()
	{
		TestKit.Fresh();
		TestKit.Run(0, MainMenu);
		Game.level = 12;
		TestKit.Then("wait 6");

		// The restart loads the store from the data folder; the save manager flushed the level within 5 s.
		Assert.Contains("button resumeButton\n", TestKit.Run(0, MainMenu + "tap playButton\nwait 1\nscreen"));
		Assert.Equal(12, Game.level);
		Assert.Equal(12, Game.openLevelCH1);
	}

	[Fact]
	public void J2_ProfilesAreCreatedListedSelectedAndDeletedButNotTheCurrentOne()
	{
		TestKit.Fresh();
		TestKit.Saved(("Level", 12));
		string o = TestKit.Run(0, ProfileScreen + "screen\npress NewProfileButton\npress CreateButton\nwait 0.5\nscreen");
		Assert.Contains("label Player\nlabel <", o);
		Assert.Contains("label Captain\nlabel <\nlabel Player\n", o);
		Assert.Equal(1, Game.level);

		// After a restart the new profile is still the current one, and it cannot be deleted.
		o = TestKit.Run(0, ProfileScreen + "screen\npress DeleteButton\nwait 0.5\nscreen\npress OkButton");
		Assert.Contains("label Captain\nlabel <\nlabel Player\n", o);
		Assert.Contains("label The profile in use cannot be deleted", o);
		Assert.DoesNotContain("Delete profile", o);

		// Selecting the other one loads its values; then the first can be deleted, and Select keeps the one in use.
		o = TestKit.Then("press 2_Player\npress SelectButton\nwait 0.5\nscreen\npress 1_Captain\npress DeleteButton\nwait 0.5\nscreen\npress YesButton\nwait 0.5\npress SelectButton\nwait 0.5\nscreen");
		Assert.Equal(12, Game.level);
		Assert.Contains("label Delete profile 'Captain' ?", o);
		Assert.EndsWith("label Player\nlabel <\n", o);
		Assert.DoesNotContain("Captain", o.Substring(o.LastIndexOf("-- screen --")));
		Assert.Equal("Player", SecurePlayerPrefs.SelectedProfile);
		TestKit.Run(0, "wait 0.5");
		Assert.Equal(new[] { "Player" }, SecurePlayerPrefs.GetProfiles());
	}

	[Fact]
	public void J2_AnEditedSaveFileFailsVerification()
	{
		TestKit.Fresh();
		TestKit.Saved(("Level", 12), ("OpenLevel_CH1", 12));
		string file = Path.Combine(SecurePlayerPrefs.dataFolder, "Player.sav");
		File.WriteAllText(file, File.ReadAllText(file).Replace("\tLevel\t12\t", "\tLevel\t30\t"));

		string o = TestKit.Run(0, "wait 0.5");
		Assert.Contains("OnSecurePlayerPrefsFailedToVerify Level: [30]", o);
		Assert.Equal(1, Game.level);
		Assert.Equal(12, Game.openLevelCH1);
	}
}
