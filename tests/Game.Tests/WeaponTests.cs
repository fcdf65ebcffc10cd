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

	/// <summary>
	/// The soundest enemy ship afloat (the next wave's, if need be), put at offset from the hero: astern, where the special
	/// weapons shoot, or on a side, for the broadsides.
	/// </summary>
	static NewShip EnemyAt(Vector3 offset)
	{
		NewShip ship = null;
		TestKit.WaitFor(() => (ship = UnityEngine.Object.FindObjectsOfType(typeof(NewShip)).Cast<NewShip>()
			.Where(s => !s.GetHealth().isDead && !s.IsHumanControlled).OrderByDescending(s => s.GetHealth().current).FirstOrDefault()) != null, 30f);
		ship.transform.position = Hero.position + offset;
		return ship;
	}

	/// <summary>
	/// Owned as the game grants a restored purchase: the billing stand-in is told these products were bought, and the
	/// shop that an unbought weapon opened restores them (RestoreIAP) and closes into the pause menu; play resumes.
	/// </summary>
	static void Restore(params string[] products)
	{
		Assert.True(HUDController.current.wpnPurchaseLayer.weaponsBuyLayer.show);
		foreach (string id in products) Payment.SimulateRestoredForTest(id);
		TestKit.Then("tap RestoreButton\nwait 1\ntap bgButton\nwait 0.5\ntap resumeButton\nwait 0.5");
		Assert.False(Game.pause);
	}

	/// <summary>Level1 of a new game, whose shop (opened by the unbought homing rockets) restores the products.</summary>
	static void NewGameRestoring(params string[] products)
	{
		NewGame();
		Fire(1);
		Restore(products);
	}

	/// <summary>
	/// The shown bank's key fires the weapon: one round is spent. Once there is a spot (where a shot comes down, or by a
	/// mine about to blast), an enemy is kept on it until it is struck.
	/// </summary>
	static NewShip Strike(int key, WeaponType.Type type, Func<Vector3?> spot)
	{
		Weapon weapon = Slot(type);
		int ammo = weapon.ammo;
		Fire(key);
		Assert.Equal(ammo - 1, weapon.ammo);
		Vector3? at = null;
		TestKit.WaitFor(() => (at = spot()) != null, 12f);
		NewShip enemy = EnemyAt(at.Value - Hero.position);
		float health = enemy.GetHealth().current;
		TestKit.WaitFor(() =>
		{
			enemy.transform.position = at.Value;
			return enemy.GetHealth().current < health;
		}, 10f);
		return enemy;
	}

	static Func<Vector3?> Astern(float distance)
	{
		return () => Hero.position - Hero.forward * distance;
	}

	/// <summary>On the water under the first shot of this kind that is ready.</summary>
	static Func<Vector3?> Under<T>(Func<T, bool> ready) where T : Mount
	{
		return () => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(ready)
			.Select(m => (Vector3?)new Vector3(m.position.x, 0f, m.position.z)).FirstOrDefault();
	}

	[Fact]
	public void UnboughtWeaponOpensTheShop_RestoredOnesFireSpendAmmoAndStrike()
	{
		NewGame();
		Assert.False(WeaponsPurchased.IsBought(WeaponType.Type.HomingRockets));
		int ammo = Slot(WeaponType.Type.HomingRockets).ammo;
		Fire(1);
		Assert.True(Game.pause);
		Assert.Equal(ammo, Slot(WeaponType.Type.HomingRockets).ammo);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(HomingRocket)));
		Restore(AppInfo.AppPurchaseStringSet1, AppInfo.AppPurchaseStringCluster, AppInfo.AppPurchaseStringMine,
			AppInfo.AppPurchaseStringFartBomb, AppInfo.AppPurchaseStringMortar, AppInfo.AppPurchaseStringTurret);

		NewShip enemy = Strike(3, WeaponType.Type.SlowdownHarpoon, Astern(60f));
		TestKit.WaitFor(() => enemy.GetComponent<HarpunFeature>() != null, 3f);
		Assert.True(enemy.GetComponent<ShipView>().barrelAnchor.activeSelf);
		float slowed = enemy.GetComponent<ShipMove>().MaxSpeed;
		TestKit.WaitFor(() => enemy.GetComponent<HarpunFeature>() == null, 10f);
		Assert.False(enemy.GetComponent<ShipView>().barrelAnchor.activeSelf);
		Assert.Equal(slowed * 2f, enemy.GetComponent<ShipMove>().MaxSpeed);
		Strike(1, WeaponType.Type.HomingRockets, Astern(60f));
		Strike(4, WeaponType.Type.ClusterBomb, Under<Fireball>(f => f.position.y < 4f));

		NextBank();
		Strike(2, WeaponType.Type.MineBarrels, Under<MineBarrel>(m => m.lifeTime < 1f));
		Strike(3, WeaponType.Type.FartBomb, Under<FartBomb>(f => true));
		Strike(4, WeaponType.Type.Mortar, Under<Mortar>(m => m.position.y < 4f));
		NextBank();
		Strike(1, WeaponType.Type.FloatingTurret, Astern(30f));
	}

	/// <summary>A drag turns the ring to the last bank and back; the tap after it still presses the slot it lands on.</summary>
	[Fact]
	public void TapAfterADragThatTurnedTheRingPressesItsSlot()
	{
		NewGame();
		SpecialWeaponBank[] banks = HUDController.current.specialWeapons.m_weaponBanks;
		TestKit.Then("drag SpecialWeapons/TouchPads/TouchPad 80\nwait 1");
		Assert.True(banks[banks.Length - 1].m_uiLayer.show);
		TestKit.Then("drag SpecialWeapons/TouchPads/TouchPad -80\nwait 1\ntap Bank0/HomingRockets/Buy\nwait 0.5");
		Assert.True(HUDController.current.wpnPurchaseLayer.weaponsBuyLayer.show);   // the unbought rockets open the shop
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
		NewGameRestoring(AppInfo.AppPurchaseStringNet, AppInfo.AppPurchaseStringVortex);
		NextBank();
		NewShip enemy = Strike(1, WeaponType.Type.TheNet, Astern(60f));
		TestKit.WaitFor(() => enemy.GetComponent<NetFeature>() != null, 3f);
		TestKit.Then("wait 0.1");
		Assert.True(enemy.GetComponent<ShipMove>().isSnared);
		TestKit.WaitFor(() => enemy.GetComponent<NetFeature>() == null, 6f);
		TestKit.Then("wait 0.1");
		Assert.False(enemy.GetComponent<ShipMove>().isSnared);

		NextBank();
		Weapon vortex = Slot(WeaponType.Type.VortexMine);
		int ammo = vortex.ammo;
		Fire(2);   // the vortex mine, dropped astern
		Assert.Equal(ammo - 1, vortex.ammo);
		enemy = EnemyAt(-Hero.forward * 30f);
		TestKit.WaitFor(() => enemy.GetComponent<VacuumFeature>() != null, 2f);
		Vector3 held = enemy.transform.position;
		TestKit.Then("wait 1");
		Assert.True(enemy.GetComponent<ShipMove>().IsInVortex);
		Assert.Equal(held, enemy.transform.position);   // ShipMove holds it where the whirlpool caught it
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
		NewGameRestoring(AppInfo.AppPurchaseStringSet1);
		Weapon catapult = Slot(WeaponType.Type.HumanCatapult);
		int ammo = catapult.ammo;
		NewShip enemy = EnemyAt(-Hero.forward * 30f);
		// Another enemy abeam of it, farther from it than the hero; the rest far ahead.
		NewShip other = null;
		foreach (NewShip s in UnityEngine.Object.FindObjectsOfType(typeof(NewShip)).Cast<NewShip>().Where(s => s != enemy && !s.GetHealth().isDead))
		{
			s.transform.position = other == null ? enemy.position + Hero.transform.right * 60f : Hero.position + Hero.forward * 250f;
			other = other ?? s;
		}
		int pirates = ShipsCounter.AlivePirates;
		Fire(2);
		Assert.Equal(ammo - 1, catapult.ammo);
		TestKit.WaitFor(() => enemy.GetComponent<HumanControl>() != null, 3f);
		Assert.True(enemy.IsHumanControlled);
		Assert.True(enemy.GetComponent<ShipTarget>().isHumanControlled);
		Assert.Equal(pirates - 1, ShipsCounter.AlivePirates);
		// It turns on the nearest enemy, not on the hero nearer to it.
		TestKit.Then("wait 0.1");
		Assert.Same(other.gameObject, enemy.GetComponent<Fighter>().Target);
		// Its crew holds it for 15 seconds, then it is an enemy again.
		TestKit.WaitFor(() => !enemy.IsHumanControlled, 16f);
		Assert.False(enemy.GetComponent<Fighter>().bHumanControlled);
		Assert.Same(Hero.gameObject, enemy.GetComponent<Fighter>().Target);
	}

	/// <summary>Three enemies astern, in the order the world lists them: the first farthest, the second nearest, the third between.</summary>
	[Fact]
	public void TheCrewmanMakesForTheNearestEnemyAstern()
	{
		NewGameRestoring(AppInfo.AppPurchaseStringSet1);
		NewShip[] ships = null;
		TestKit.WaitFor(() => (ships = World.GetTargets().Where(t => t != null && !t.isDead).Select(t => t.GetComponent<NewShip>())
			.Where(s => s != null && !s.IsHumanControlled).ToArray()).Length >= 3, 30f);
		Vector3 back = -Hero.forward, side = Hero.transform.right;
		foreach (NewShip s in ships.Skip(3)) s.transform.position = Hero.position - back * 250f;
		ships[0].transform.position = Hero.position + back * 90f;
		ships[1].transform.position = Hero.position + back * 30f + side * 20f;
		ships[2].transform.position = Hero.position + back * 60f - side * 20f;
		Fire(2);
		Human crewman = (Human)UnityEngine.Object.FindObjectOfType(typeof(Human));
		Vector3 heading = crewman.forward, to = ships[1].position - crewman.position;
		heading.y = to.y = 0f;
		Assert.InRange(Vector3.Angle(heading, to), 0f, 5f);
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

	/// <summary>Winning Level1 gives set 1 (the paying version's BuySet1); each later unlock is offered for sale, not given.</summary>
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

	/// <summary>
	/// Tutorial4 unlocks every weapon (TutorialLevel3.UnlockWeapons: UnlockAllSets writes each weapon's buy and paid flags,
	/// but not set 1's own); the next level's LockAllSets judges set 1 by that flag and takes it back.
	/// </summary>
	[Fact]
	public void LockAllSetsTakesBackSet1WithoutItsPaidFlag()
	{
		TestKit.Fresh();
		TestKit.Run((int)Loader.Level.Tutorial4, "wait 3\nkey Space\nwait 3");
		Assert.True(WeaponsPurchased.IsSet1Purchased());
		Assert.False(WeaponsPurchased.IsSet1RealUnlocked());
		Play(Loader.Level.Level1);
		foreach (WeaponType.Type type in new[] { WeaponType.Type.HomingRockets, WeaponType.Type.HumanCatapult, WeaponType.Type.SlowdownHarpoon })
			Assert.False(WeaponsPurchased.IsBought(type));
		Assert.True(WeaponsPurchased.IsBought(WeaponType.Type.TheNet));   // its own paid flag keeps it
		TestKit.Then("wait 3");
		Fire(1);
		Assert.True(HUDController.current.wpnPurchaseLayer.weaponsBuyLayer.show);
	}
}
