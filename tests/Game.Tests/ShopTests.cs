// J26 weapon shop, J27 restore purchases, J28 gold-coin store: run in the host from the first launch, read from the screen.
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string ToMenu = "wait 0.5\nkey Space\nwait 1\nkey Space\nwait 3\n";
	const string BuyPack = "tap storeButton\nwait 2\npress BeginnerWeaponPack(Clone)\nscreen\npress BeginnerWeaponPack(Clone)\nscreen\n";

	static void Gold(int coins)
	{
		Profile.PlayerGoldAmount = coins;
		TestKit.Saved();
	}

	/// <summary>A finger on the studio button and off again; what the screen shows on the frame it lets go.</summary>
	static string Release(string name)
	{
		Vector3 p = UIManager.current.camera.WorldToScreenPoint(Commands.Find(name).transform.position);
		Input.SetTouches(new Touch(0, p, TouchPhase.Began)); Engine.Step();
		Input.SetTouches(new Touch(0, p, TouchPhase.Ended)); Engine.Step();
		Input.SetTouches();
		return Commands.Screenshot();
	}

	[Fact]
	public void J26_ShopShowsEachWeaponsStateAndBuyingStaysUnpaid()
	{
		TestKit.Fresh();
		TestKit.Saved(("OpenLevel_CH1", 13), ("Homing level unlock", 1), ("Mortar level unlock", 1));
		string o = TestKit.Run(0, ToMenu + "tap buyButton\nwait 2\nscreen\ntap BuyMORTAR\nwait 1\nscreen");
		Assert.Contains("button BuySET1\nimage dollarSign\nbutton BuyNET\nimage lockedIcon\n", o);
		// The buy is not paid: the mortar is still for sale.
		Assert.Contains("button BuyMORTAR\nimage dollarSign\nbutton BuyVORTEX\nimage lockedIcon\n", o.Substring(o.LastIndexOf("-- screen")));

		// Owned: set 1, restored as the game restores a purchase.
		Payment.SimulateRestoredForTest(AppInfo.AppPurchaseStringSet1);
		o = TestKit.Then("tap RestoreItems\nwait 3\ntap buyButton\nwait 2\nscreen");
		Assert.Contains("button BuySET1\nimage purchasedStamp\nbutton BuyNET\nimage lockedIcon\n", o);
		Assert.Contains("button BuyMORTAR\nimage dollarSign\n", o);
	}

	[Fact]
	public void J27_RestoreWaitsThenFinishesAndRestoresNothing()
	{
		TestKit.Fresh();
		TestKit.Run(0, ToMenu + "tap buyButton\nwait 2");
		Assert.Contains("text Wait", Release("RestoreItems"));
		Assert.Contains("menu MainMenu", TestKit.Then("wait 0.1\nscreen"));
		Assert.Contains("menu LoadingPurchases\nbutton bgButton\ntext OK", TestKit.Then("screen"));
		Assert.DoesNotContain("LoadingPurchases", TestKit.Then("wait 2\nscreen"));

		// In a level: an unbought weapon opens the shop; after the restore it closes into the pause menu.
		TestKit.Run(0, "wait 30\ntap playButton\nwait 2\ntap newGameButton\nwait 20\nbutton Fire1 1\nwait 0.1\nbutton Fire1 0\nwait 1");
		Assert.Contains("text Wait", Release("RestoreButton"));
		string o = TestKit.Then("wait 0.1\nscreen");
		Assert.Contains("menu GameMenu\nbutton resumeButton", o);
		Assert.Contains("text OK", o);
		Assert.False(WeaponsPurchased.IsBought(WeaponType.Type.HomingRockets) || WeaponsPurchased.IsSet1RealUnlocked());
	}

	[Fact]
	public void J27_ARestoreWhileThePauseMenuListensLeavesItActingOnce()
	{
		// The shop opened a second time restores twice into the pause menu; its main-menu button then leaves once,
		// so the main menu goes on to the chapters as after any level.
		TestKit.Fresh();
		const string Shop = "button Fire1 1\nwait 0.1\nbutton Fire1 0\nwait 1\n";
		TestKit.Run(9, "wait 12\n" + Shop + "tap BackButton\nwait 1\ntap resumeButton\nwait 2\n" + Shop + "tap RestoreButton\nwait 3");
		Assert.Contains("menu ChapterSelection", TestKit.Then("tap bgButton\nwait 1\ntap mainMenuButton\nwait 10\nscreen"));
	}

	[Fact]
	public void J28_EnoughGoldBuysAPackInTwoSteps()
	{
		TestKit.Fresh();
		Gold(1000);
		string o = TestKit.Run(0, ToMenu + BuyPack);
		string[] screens = o.Split("-- screen --");
		Assert.Contains("label 1000\nlabel Confirm\nlabel Beginner Weapon Pack", screens[1]);
		Assert.Contains("label 200\nlabel Buy\nlabel Beginner Weapon Pack", screens[2]);
		Assert.Equal(200, Profile.PlayerGoldAmount);
		Assert.Equal(new[] { 3, 0, 3, 0, 0, 0, 0, 3 }, Game.ammos.GetRange(2, 8).ToArray());
	}

	[Fact]
	public void J28_TooLittleGoldIsRefused()
	{
		TestKit.Fresh();
		Gold(799);
		string o = TestKit.Run(0, ToMenu + BuyPack);
		Assert.DoesNotContain("Confirm", o);
		Assert.Equal(799, Profile.PlayerGoldAmount);
		Assert.Equal(0, Game.ammos[9]);
	}
}
