// J14 special weapons and ship features, J25 weapon unlock by progress: played in the host's level scenes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static Ship Hero { get { return Scenario.current.heroShip; } }

	static Weapon Slot(WeaponType.Type type) { return Hero.arsenal.weapons[(int)type]; }

	/// <summary>A new game from the first launch: the main menu's play, new game, the chapter intro, then Level1 plays.</summary>
	static void NewGame()
	{
		TestKit.Fresh();
		TestKit.Run(0, "wait 30\ntap playButton\nwait 2\ntap newGameButton\nwait 20");
		Assert.Equal((int)Loader.Level.Level1, Application.loadedLevel);
	}

	/// <summary>A key of the keyboard's special weapon row (Fire1..4 fire the slots of the shown bank), pressed and let go.</summary>
	static void Fire(int key)
	{
		TestKit.Then("button Fire" + key + " 1\nwait 0.1\nbutton Fire" + key + " 0");
	}

	/// <summary>A pirate sailing on the hero's stern, where the special weapons shoot (or on a side, for the broadsides).</summary>
	static NewShip EnemyAt(Vector3 offset)
	{
		NewShip ship = UnityEngine.Object.FindObjectsOfType(typeof(NewShip)).Cast<NewShip>()
			.First(s => s.type == NewShip.ShipType.PIRATE && !s.GetHealth().isDead && !s.IsHumanControlled);
		ship.transform.position = Hero.position + offset;
		return ship;
	}

	/// <summary>
	/// The game's own way to "bought" inside a level: a weapon box (the level's gift spawner drops one by the hero every
	/// 30 s) whose pickup, SpecialWeaponBonus, calls WeaponsPurchased.UnlockAllSets.
	/// </summary>
	static void TakeWeaponBox()
	{
		TestKit.WaitFor(() => WeaponsPurchased.IsBought(WeaponType.Type.SlowdownHarpoon), 150f);
	}

	[Fact]
	public void UnboughtWeaponOpensTheShop_ABoughtOneFiresSpendsAmmoAndHarpoonsItsTarget()
	{
		NewGame();
		Assert.False(WeaponsPurchased.IsBought(WeaponType.Type.HomingRockets));
		int ammo = Slot(WeaponType.Type.HomingRockets).ammo;
		Fire(1);
		Assert.True(HUDController.current.wpnPurchaseLayer.weaponsBuyLayer.show);
		Assert.True(Game.pause);
		Assert.Equal(ammo, Slot(WeaponType.Type.HomingRockets).ammo);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(HomingRocket)));
		TestKit.Then("tap BackButton\nwait 0.5\ntap resumeButton\nwait 0.5");
		Assert.False(Game.pause);

		TakeWeaponBox();
		Weapon harpoon = Slot(WeaponType.Type.SlowdownHarpoon);
		ammo = harpoon.ammo;
		NewShip enemy = EnemyAt(-Hero.forward * 60f);
		float speed = enemy.GetComponent<ShipMove>().MaxSpeed;
		Fire(3);
		Assert.Equal(ammo - 1, harpoon.ammo);
		TestKit.WaitFor(() => enemy.GetComponent<HarpunFeature>() != null, 3f);
		Assert.True(enemy.GetComponent<ShipView>().barrelAnchor.activeSelf);
		Assert.Equal(speed / 2f, enemy.GetComponent<ShipMove>().MaxSpeed);
		TestKit.WaitFor(() => enemy.GetComponent<HarpunFeature>() == null, 10f);
		Assert.False(enemy.GetComponent<ShipView>().barrelAnchor.activeSelf);
		Assert.Equal(speed, enemy.GetComponent<ShipMove>().MaxSpeed);
	}

	/// <summary>ChangeArsenal turns the special weapon ring to its next bank (2 4 6 3, 5 7 8 9, 10 11, 12 13 14).</summary>
	static void NextBank()
	{
		TestKit.Then("button ChangeArsenal 1\nwait 0.1\nbutton ChangeArsenal 0\nwait 1");
	}

	static void Broadside()
	{
		TestKit.Then("button FireCannons 1\nwait 0.1\nbutton FireCannons 0");
	}

	[Fact]
	public void StatusEffectsStartAndEnd()
	{
		NewGame();
		TakeWeaponBox();
		NextBank();
		Fire(1);   // the net
		NewShip enemy = EnemyAt(-Hero.forward * 60f);
		TestKit.WaitFor(() => enemy.GetComponent<NetFeature>() != null, 3f);
		TestKit.Then("wait 0.1");
		Assert.True(enemy.GetComponent<ShipMove>().isSnared);
		TestKit.WaitFor(() => enemy.GetComponent<NetFeature>() == null, 6f);
		TestKit.Then("wait 0.1");
		Assert.False(enemy.GetComponent<ShipMove>().isSnared);

		NextBank();
		Fire(2);   // the vortex mine, dropped astern
		enemy = EnemyAt(-Hero.forward * 30f);
		TestKit.WaitFor(() => enemy.GetComponent<VacuumFeature>() != null, 2f);
		Vector3 held = enemy.transform.position;
		TestKit.Then("wait 1");
		Assert.True(enemy.GetComponent<ShipMove>().IsInVortex);
		Assert.True(Vector3.Distance(enemy.transform.position, Hero.position) < Vector3.Distance(held, Hero.position));
		TestKit.WaitFor(() => enemy.GetComponent<VacuumFeature>() == null, 12f);
		Assert.False(enemy.GetComponent<ShipMove>().IsInVortex);

		NextBank();
		Fire(2);   // the ice cannon loads freeze balls
		Assert.True(HUDController.current.cannon.iceButton.show);
		enemy = EnemyAt(Hero.transform.right * 50f);
		Broadside();
		TestKit.WaitFor(() => enemy.GetComponent<FreezeFeature>() != null, 3f);
		TestKit.Then("wait 0.1");
		Assert.True(enemy.GetComponent<ShipMove>().isSnared);
		TestKit.WaitFor(() => enemy.GetComponent<FreezeFeature>() == null, 6f);
		TestKit.Then("wait 0.1");
		Assert.False(enemy.GetComponent<ShipMove>().isSnared);

		Fire(1);   // the fire cannon
		TestKit.Then("wait 1.1");
		enemy = EnemyAt(Hero.transform.right * 50f);
		float health = enemy.GetHealth().current;
		Broadside();
		TestKit.WaitFor(() => enemy.GetComponent<FireDamageFeature>() != null, 3f);
		TestKit.WaitFor(() => enemy.GetComponent<FireDamageFeature>() == null, 2f);
		Assert.True(enemy.GetHealth().current < health);
		TestKit.WaitFor(() => HUDController.current.cannon.button.show, 11f);
	}

	[Fact]
	public void HumanCatapultTurnsTheShipItLandsOnIntoAnAlly()
	{
		NewGame();
		TakeWeaponBox();
		Weapon catapult = Slot(WeaponType.Type.HumanCatapult);
		int ammo = catapult.ammo;
		NewShip enemy = EnemyAt(-Hero.forward * 30f);
		int pirates = ShipsCounter.AlivePirates;
		Fire(2);
		Assert.Equal(ammo - 1, catapult.ammo);
		TestKit.WaitFor(() => enemy.GetComponent<HumanControl>() != null, 3f);
		Assert.True(enemy.IsHumanControlled);
		Assert.True(enemy.GetComponent<ShipTarget>().isHumanControlled);
		Assert.Equal(pirates - 1, ShipsCounter.AlivePirates);
		TestKit.Then("wait 3");
		GameObject foe = enemy.GetComponent<Fighter>().Target;   // it hunts the other enemies now
		Assert.True(foe != null && foe != Hero.gameObject);
	}

	/// <summary>The hero's guns sink the enemies in sight until the level is won and its end menu shows.</summary>
	static void WinLevel()
	{
		HUDController hud = HUDController.current;
		TestKit.SinkAll();
		TestKit.WaitFor(() => hud.unlockWeaponMenu.show || hud.gameWinMenu.show, 60f);
	}

	static void Play(Loader.Level level)
	{
		Loader.LoadLevel(level);
		TestKit.WaitFor(() => Application.loadedLevel == (int)level && Scenario.current != null && Scenario.current.heroShip != null, 60f);
	}

	/// <summary>Each level is won before the first weapon box lands: a box pays for every weapon, and no popup shows for a paid one.</summary>
	[Fact]
	public void WinningLevelsUnlocksWeaponsForSale()
	{
		NewGame();
		WinLevel();
		UnlockWeaponMenu menu = HUDController.current.unlockWeaponMenu;
		Assert.True(menu.show);
		Assert.Equal(2, menu.WpnUnlockIndex);
		Assert.True(menu.weaponLogos[2].show);
		Assert.False(menu.BuyButton.show);   // the paying version gets set 1 for winning Level1
		foreach (WeaponType.Type type in new[] { WeaponType.Type.HomingRockets, WeaponType.Type.HumanCatapult, WeaponType.Type.SlowdownHarpoon })
			Assert.True(WeaponsPurchased.IsLevelUnlocked(type) && WeaponsPurchased.IsBought(type) && WeaponsPurchased.IsRealUnlocked(type));

		var unlocks = new[] {
			(Loader.Level.Level4, WeaponType.Type.Mortar), (Loader.Level.Level6, WeaponType.Type.ClusterBomb),
			(Loader.Level.Level9, WeaponType.Type.TheNet), (Loader.Level.Level12, WeaponType.Type.MineBarrels),
			(Loader.Level.Level15, WeaponType.Type.FartBomb), (Loader.Level.Chapter4Level1, WeaponType.Type.FloatingTurret),
			(Loader.Level.Chapter4Level3, WeaponType.Type.VortexMine) };
		foreach (var (level, type) in unlocks)
		{
			Play(level);
			WinLevel();
			menu = HUDController.current.unlockWeaponMenu;
			Assert.True(menu.show);
			Assert.Equal((int)type, menu.WpnUnlockIndex);
			Assert.True(menu.weaponLogos[(int)type].show && menu.BuyButton.show);
			Assert.True(WeaponsPurchased.IsLevelUnlocked(type));
			Assert.False(WeaponsPurchased.IsBought(type));
		}
	}

	[Fact]
	public void LockAllSetsRelocksWhatIsNotPaid()
	{
		NewGame();
		TakeWeaponBox();   // it buys set 1 weapon by weapon, but the "set 1 paid" flag that LockAllSets reads stays unset
		Assert.True(WeaponsPurchased.IsSet1Purchased());
		Assert.False(WeaponsPurchased.IsSet1RealUnlocked());
		Scenario before = Scenario.current;
		TestKit.Then("tap PauseButton\nwait 1\ntap retryButton");
		TestKit.WaitFor(() => Scenario.current != null && Scenario.current != before && Scenario.current.heroShip != null, 30f);
		foreach (WeaponType.Type type in new[] { WeaponType.Type.HomingRockets, WeaponType.Type.HumanCatapult, WeaponType.Type.SlowdownHarpoon })
			Assert.False(WeaponsPurchased.IsBought(type));
		TestKit.Then("wait 3");
		Fire(1);
		Assert.True(HUDController.current.wpnPurchaseLayer.weaponsBuyLayer.show);
	}
}
