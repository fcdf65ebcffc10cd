/*
 * Tracks long-running player statistics and turns them into Heyzap achievement check-ins. Counters
 * and sail time live in SecurePlayerPrefs under fixed string keys. The Add methods bump each one
 * by reading the current value through the matching property and writing it back plus the
 * increment. UnlockAllAchievements compares those values, per-chapter star results from StarScores
 * and the per-level hit flag against thresholds. Each passing check calls a private helper that
 * reports through HeyzapLib.checkin and marks the achievement in SecurePlayerPrefs. The hit flag
 * is held only in memory, so the unlock pass has to run after a level is played and before
 * ResetHitThisLevel clears the flag for the next one.
 */
using UnityEngine;

public class Achievements
{
	//Achievements
	private const string UNTOUCHABLE = "Untouchable!"; //No damage on level 1
	private const string UNBREAKABLE = "Unbreakable!"; //No damage on level 2
	private const string UNBEATABLE = "Unbeatable!"; //No damage on level 3
	
	/// <summary>
	/// Both time achievements compare against SailTime, the total that AddSailTime accumulates in
	/// SecurePlayerPrefs.
	/// </summary>
	private const string HOISTTHESAILS = "Hoist the sails!"; //Uptime 10 min
	private const string NOREVERSEGEAR = "No reverse gear?"; //Uptime 30 min
	
	/// <summary>
	/// Each Chapter Completed achievement is unlocked on every branch of its chapter's chain in
	/// UnlockChapterStars, including the branch passing HaveAllLevelsNrStars(chapter, 1). It comes
	/// together with GETAWAY, GETOFFMYCHEST or ALLYOURGOLD for chapters 1, 2 and 3.
	/// </summary>
	private const string CHAPTER1COMPLETED = "Chapter 1 Completed"; //All Level 1 stars
	private const string CHAPTER2COMPLETED = "Chapter 2 Completed"; //All Level 2 stars
	private const string CHAPTER3COMPLETED = "Chapter 3 Completed"; //All Level 3 stars
	
	private const string TOOMANYSTARS = "2 many stars!"; //2/3 stars for all chapter 1 levels
	private const string TWOBYTWOISTWO = "Two by two is two"; //2/3 stars for all chapter 2 levels
	private const string STARDOM = "Stardom!"; //2/3 stars for all chapter 3 levels
	
	/// <summary>
	/// STARMAN, STARGAZER and THREESTARQUALITY are unlocked only on the branch where the star
	/// argument is 3.
	/// </summary>
	private const string STARMAN = "Starman!"; //3 stars for all chapter 1 levels
	private const string STARGAZER = "Stargazer!"; //3 stars for all chapter 2 levels
	private const string THREESTARQUALITY = "Three star quality!"; //3 stars for all chapter 3 levels
	
	private const string BLUEBALLSOFSTEEL = "Blue Balls of Steel and Fire!"; //Kill 20 enemies with special cannon
	private const string GREATBALLS = "Great Balls!"; //Kill 50 enemies with special cannon
	private const string MAGNIFICENTBALLS = "Magnificent balls!"; //Kill 100 enemies with special cannon
	private const string EATMYMORTAR = "Eat my mortar!"; //Kill 5/20 enemies with special weapon
	private const string INEEDAFARTBOMB = "I need a fart bomb!"; //Kill 20/50 enemies with special weapon
	private const string WHERESMEROCKETS = "Where's me rockets?!"; //Kill 50 enemies with special weapon
	private const string YARRHARR = "YARR-HARR!"; //Kill 50 enemies with special weapon
	private const string LOCKNLOAD = "Lock 'n load!"; //Blow 1/2/3 packages
	private const string DEMOLITIONMAN = "Demolition man!"; //Blow 2/3 packages
	private const string SAYHELLOTOMYFRIENDS = "Say hello to my friends!"; //Blow 3 packages
	
	private const string MAMAALWAYS = "Mama Always said life was like a box of chocolates"; //Random boxes (20x)
	private const string BADTOUCH = "Bad Touch!"; //Destroy bad boxes (10x)
	private const string GOODSTUFF = "Good Stuff!"; //Find good boxes (20x)
	
	private const string GETAWAY = "Getaway!"; //All chapter 1 levels completed
	private const string GETOFFMYCHEST = "Get off my chest!"; //All chapter 2 levels completed
	private const string ALLYOURGOLD = "All your gold are belong to us!"; //All chapter 3 levels completed
	
	/// <summary>
	/// Every Unlock helper below follows this same pattern. When there is no stored key, it checks
	/// in and stores 1, so later calls for that achievement do nothing. When a key is stored, it
	/// checks in only if the value is 0, and it leaves that value unchanged.
	/// </summary>
	private static void UnlockUntouchable()
	{
		if(SecurePlayerPrefs.HasKey(UNTOUCHABLE))
		{
			if(SecurePlayerPrefs.GetInt(UNTOUCHABLE) == 0)
				HeyzapLib.checkin(UNTOUCHABLE);
		}
		else
		{
			HeyzapLib.checkin(UNTOUCHABLE);
			SecurePlayerPrefs.SetInt(UNTOUCHABLE, 1);
		}
	}
	
	private static void UnlockUnbreakable()
	{
		if(SecurePlayerPrefs.HasKey(UNBREAKABLE))
		{
			if(SecurePlayerPrefs.GetInt(UNBREAKABLE) == 0)
				HeyzapLib.checkin(UNBREAKABLE);
		}
		else
		{
			HeyzapLib.checkin(UNBREAKABLE);
			SecurePlayerPrefs.SetInt(UNBREAKABLE, 1);
		}
	}
	
	private static void UnlockUnbeatable()
	{
		if(SecurePlayerPrefs.HasKey(UNBEATABLE))
		{
			if(SecurePlayerPrefs.GetInt(UNBEATABLE) == 0)
				HeyzapLib.checkin(UNBEATABLE);
		}
		else
		{
			HeyzapLib.checkin(UNBEATABLE);
			SecurePlayerPrefs.SetInt(UNBEATABLE, 1);
		}
	}
	
	private static void UnlockHoistTheSails()
	{
		if(SecurePlayerPrefs.HasKey(HOISTTHESAILS))
		{
			if(SecurePlayerPrefs.GetInt(HOISTTHESAILS) == 0)
				HeyzapLib.checkin(HOISTTHESAILS);
		}
		else
		{
			HeyzapLib.checkin(HOISTTHESAILS);
			SecurePlayerPrefs.SetInt(HOISTTHESAILS, 1);
		}
	}
	
	private static void UnlockReverseGear()
	{
		if(SecurePlayerPrefs.HasKey(NOREVERSEGEAR))
		{
			if(SecurePlayerPrefs.GetInt(NOREVERSEGEAR) == 0)
				HeyzapLib.checkin(NOREVERSEGEAR);
		}
		else
		{
			HeyzapLib.checkin(NOREVERSEGEAR);
			SecurePlayerPrefs.SetInt(NOREVERSEGEAR, 1);
		}
	}
	
	private static void UnlockChapter1Complete()
	{
		if(SecurePlayerPrefs.HasKey(CHAPTER1COMPLETED))
		{
			if(SecurePlayerPrefs.GetInt(CHAPTER1COMPLETED) == 0)
				HeyzapLib.checkin(CHAPTER1COMPLETED);
		}
		else
		{
			HeyzapLib.checkin(CHAPTER1COMPLETED);
			SecurePlayerPrefs.SetInt(CHAPTER1COMPLETED, 1);
		}
	}
	
	private static void UnlockChapter2Complete()
	{
		if(SecurePlayerPrefs.HasKey(CHAPTER2COMPLETED))
		{
			if(SecurePlayerPrefs.GetInt(CHAPTER2COMPLETED) == 0)
				HeyzapLib.checkin(CHAPTER2COMPLETED);
		}
		else
		{
			HeyzapLib.checkin(CHAPTER2COMPLETED);
			SecurePlayerPrefs.SetInt(CHAPTER2COMPLETED, 1);
		}
	}
	
	private static void UnlockChapter3Complete()
	{
		if(SecurePlayerPrefs.HasKey(CHAPTER3COMPLETED))
		{
			if(SecurePlayerPrefs.GetInt(CHAPTER3COMPLETED) == 0)
				HeyzapLib.checkin(CHAPTER3COMPLETED);
		}
		else
		{
			HeyzapLib.checkin(CHAPTER3COMPLETED);
			SecurePlayerPrefs.SetInt(CHAPTER3COMPLETED, 1);
		}
	}
	
	private static void Unlock2ManyStars()
	{
		if(SecurePlayerPrefs.HasKey(TOOMANYSTARS))
		{
			if(SecurePlayerPrefs.GetInt(TOOMANYSTARS) == 0)
				HeyzapLib.checkin(TOOMANYSTARS);
		}
		else
		{
			HeyzapLib.checkin(TOOMANYSTARS);
			SecurePlayerPrefs.SetInt(TOOMANYSTARS, 1);
		}
	}
	
	private static void UnlockTwoByTwo()
	{
		if(SecurePlayerPrefs.HasKey(TWOBYTWOISTWO))
		{
			if(SecurePlayerPrefs.GetInt(TWOBYTWOISTWO) == 0)
				HeyzapLib.checkin(TWOBYTWOISTWO);
		}
		else
		{
			HeyzapLib.checkin(TWOBYTWOISTWO);
			SecurePlayerPrefs.SetInt(TWOBYTWOISTWO, 1);
		}
	}	
	
	private static void UnlockStardom()
	{
		if(SecurePlayerPrefs.HasKey(STARDOM))
		{
			if(SecurePlayerPrefs.GetInt(STARDOM) == 0)
				HeyzapLib.checkin(STARDOM);
		}
		else
		{
			HeyzapLib.checkin(STARDOM);
			SecurePlayerPrefs.SetInt(STARDOM, 1);
		}
	}
	
	private static void UnlockStarman()
	{
		if(SecurePlayerPrefs.HasKey(STARMAN))
		{
			if(SecurePlayerPrefs.GetInt(STARMAN) == 0)
				HeyzapLib.checkin(STARMAN);
		}
		else
		{
			SecurePlayerPrefs.SetInt(STARMAN, 1);
			HeyzapLib.checkin(STARMAN);
		}
	}
	
	private static void UnlockStargazer()
	{
		if(SecurePlayerPrefs.HasKey(STARGAZER))
		{
			if(SecurePlayerPrefs.GetInt(STARGAZER) == 0)
				HeyzapLib.checkin(STARGAZER);
		}
		else
		{
			SecurePlayerPrefs.SetInt(STARGAZER, 1);
			HeyzapLib.checkin(STARGAZER);
		}
	}
	
	private static void UnlockThreeStarQuality()
	{
		if(SecurePlayerPrefs.HasKey(THREESTARQUALITY))
		{
			if(SecurePlayerPrefs.GetInt(THREESTARQUALITY) == 0)
				HeyzapLib.checkin(THREESTARQUALITY);
		}
		else
		{
			SecurePlayerPrefs.SetInt(THREESTARQUALITY, 1);
			HeyzapLib.checkin(THREESTARQUALITY);
		}
	}
	
	private static void UnlockBlueBalls()
	{
		if(SecurePlayerPrefs.HasKey(BLUEBALLSOFSTEEL))
		{
			if(SecurePlayerPrefs.GetInt(BLUEBALLSOFSTEEL) == 0)
				HeyzapLib.checkin(BLUEBALLSOFSTEEL);
		}
		else
		{
			SecurePlayerPrefs.SetInt(BLUEBALLSOFSTEEL, 1);
			HeyzapLib.checkin(BLUEBALLSOFSTEEL);
		}
	}
	
	private static void UnlockGreatBalls()
	{
		if(SecurePlayerPrefs.HasKey(GREATBALLS))
		{
			if(SecurePlayerPrefs.GetInt(GREATBALLS) == 0)
				HeyzapLib.checkin(GREATBALLS);
		}
		else
		{
			SecurePlayerPrefs.SetInt(GREATBALLS, 1);
			HeyzapLib.checkin(GREATBALLS);
		}
	}
	
	private static void UnlockMagnificentBalls()
	{
		if(SecurePlayerPrefs.HasKey(MAGNIFICENTBALLS))
		{
			if(SecurePlayerPrefs.GetInt(MAGNIFICENTBALLS) == 0)
				HeyzapLib.checkin(MAGNIFICENTBALLS);
		}
		else
		{
			SecurePlayerPrefs.SetInt(MAGNIFICENTBALLS, 1);
			HeyzapLib.checkin(MAGNIFICENTBALLS);
		}
	}
	
	private static void UnlockEatMyMortar()
	{
		if(SecurePlayerPrefs.HasKey(EATMYMORTAR))
		{
			if(SecurePlayerPrefs.GetInt(EATMYMORTAR) == 0)
				HeyzapLib.checkin(EATMYMORTAR);
		}
		else
		{
			SecurePlayerPrefs.SetInt(EATMYMORTAR, 1);
			HeyzapLib.checkin(EATMYMORTAR);
		}
	}
	
	private static void UnlockINeedAFartBomb()
	{
		if(SecurePlayerPrefs.HasKey(INEEDAFARTBOMB))
		{
			if(SecurePlayerPrefs.GetInt(INEEDAFARTBOMB) == 0)
				HeyzapLib.checkin(INEEDAFARTBOMB);
		}
		else
		{
			SecurePlayerPrefs.SetInt(INEEDAFARTBOMB, 1);
			HeyzapLib.checkin(INEEDAFARTBOMB);
		}
	}
	
	private static void UnlockWhereMeRockets()
	{
		if(SecurePlayerPrefs.HasKey(WHERESMEROCKETS))
		{
			if(SecurePlayerPrefs.GetInt(WHERESMEROCKETS) == 0)
				HeyzapLib.checkin(WHERESMEROCKETS);
		}
		else
		{
			SecurePlayerPrefs.SetInt(WHERESMEROCKETS, 1);
			HeyzapLib.checkin(WHERESMEROCKETS);
		}
	}
	
	private static void UnlockYarrHarr()
	{
		if(SecurePlayerPrefs.HasKey(YARRHARR))
		{
			if(SecurePlayerPrefs.GetInt(YARRHARR) == 0)
				HeyzapLib.checkin(YARRHARR);
		}
		else
		{
			SecurePlayerPrefs.SetInt(YARRHARR, 1);
			HeyzapLib.checkin(YARRHARR);
		}
	}
	
	private static void UnlockLockNLoad()
	{
		if(SecurePlayerPrefs.HasKey(LOCKNLOAD))
		{
			if(SecurePlayerPrefs.GetInt(LOCKNLOAD) == 0)
				HeyzapLib.checkin(LOCKNLOAD);
		}
		else
		{
			SecurePlayerPrefs.SetInt(LOCKNLOAD, 1);
			HeyzapLib.checkin(LOCKNLOAD);
		}
	}
	
	private static void UnlockDemolitionMan()
	{
		if(SecurePlayerPrefs.HasKey(DEMOLITIONMAN))
		{
			if(SecurePlayerPrefs.GetInt(DEMOLITIONMAN) == 0)
				HeyzapLib.checkin(DEMOLITIONMAN);
		}
		else
		{
			SecurePlayerPrefs.SetInt(DEMOLITIONMAN, 1);
			HeyzapLib.checkin(DEMOLITIONMAN);
		}
	}
	
	private static void UnlockSayHello()
	{
		if(SecurePlayerPrefs.HasKey(SAYHELLOTOMYFRIENDS))
		{
			if(SecurePlayerPrefs.GetInt(SAYHELLOTOMYFRIENDS) == 0)
				HeyzapLib.checkin(SAYHELLOTOMYFRIENDS);
		}
		else
		{
			SecurePlayerPrefs.SetInt(SAYHELLOTOMYFRIENDS, 1);
			HeyzapLib.checkin(SAYHELLOTOMYFRIENDS);
		}
	}
	
	private static void UnlockMamaAlwaysSaid()
	{
		if(SecurePlayerPrefs.HasKey(MAMAALWAYS))
		{
			if(SecurePlayerPrefs.GetInt(MAMAALWAYS) == 0)
				HeyzapLib.checkin(MAMAALWAYS);
		}
		else
		{
			SecurePlayerPrefs.SetInt(MAMAALWAYS, 1);
			HeyzapLib.checkin(MAMAALWAYS);
		}
		
	}
	
	private static void UnlockBadTouch()
	{
		if(SecurePlayerPrefs.HasKey(BADTOUCH))
		{
			if(SecurePlayerPrefs.GetInt(BADTOUCH) == 0)
				HeyzapLib.checkin(BADTOUCH);
		}
		else
		{
			SecurePlayerPrefs.SetInt(BADTOUCH, 1);
			HeyzapLib.checkin(BADTOUCH);
		}
	}
	
	private static void UnlockGoodStuff()
	{
		if(SecurePlayerPrefs.HasKey(GOODSTUFF))
		{
			if(SecurePlayerPrefs.GetInt(GOODSTUFF) == 0)
				HeyzapLib.checkin(GOODSTUFF);
		}
		else
		{
			SecurePlayerPrefs.SetInt(GOODSTUFF, 1);
			HeyzapLib.checkin(GOODSTUFF);
		}
	}
	
	private static void UnlockGetaway()
	{
		if(SecurePlayerPrefs.HasKey(GETAWAY))
		{
			if(SecurePlayerPrefs.GetInt(GETAWAY) == 0)
				HeyzapLib.checkin(GETAWAY);
		}
		else
		{
			SecurePlayerPrefs.SetInt(GETAWAY, 1);
			HeyzapLib.checkin(GETAWAY);
		}
	}
	
	/// <summary>
	/// The whole unlock pass does nothing unless AppInfo.USEHEYZAP is true. The Add counters
	/// accumulate either way, so a later pass with the flag set unlocks everything already earned.
	/// Calling it repeatedly adds no check-ins for achievements already stored as 1, because their
	/// helpers skip them.
	/// </summary>
	public static void UnlockAllAchievements()
	{
		if(AppInfo.USEHEYZAP)
		{
			UnlockChapterStars();
			UnlockTimeAchievements();
			UnlockNoDamage();
			UnlockSpecialCannon();
			UnlockSpecialWeapon();
			UnlockWeaponPackage();
			
			// Box achievements have single thresholds, each met at that count or above: 20 random
			// boxes, 10 bad boxes, 20 good boxes.
			if(RandomBoxes >= 20)
				UnlockMamaAlwaysSaid();
			if(BadBoxes >= 10)
				UnlockBadTouch();
			if(GoodBoxes >= 20)
				UnlockGoodStuff();
		}
	}
	
	/// <summary>
	/// The tiers sit at 20, 50 and 100 special-cannon kills. Higher branches re-run the lower
	/// helpers, so a count that jumps past several tiers between passes still unlocks each of them.
	/// Example: 60 kills takes the middle branch and unlocks Great Balls and Blue Balls, while 19
	/// unlocks nothing.
	/// </summary>
	private static void UnlockSpecialCannon()
	{
		if(EnemiesKilledSpecialCannon >= 100)
		{
			UnlockMagnificentBalls();
			UnlockGreatBalls();
			UnlockBlueBalls();
		}
		else if(EnemiesKilledSpecialCannon >= 50)
		{
			UnlockGreatBalls();
			UnlockBlueBalls();
		}
		else if(EnemiesKilledSpecialCannon >= 20)
			UnlockBlueBalls();
	}
	
	/// <summary>
	/// The tiers here do not match the constant comments: 5 kills unlocks Eat My Mortar, 20 adds
	/// Fart Bomb, 50 adds the other two, and each tier also unlocks every lower one.
	/// </summary>
	private static void UnlockSpecialWeapon()
	{
		// Example: 30 kills misses the 100 and 50 branches and lands in the 20 branch; 4 kills
		// unlocks nothing.
		if(EnemiesKilledSpecialWeapon >= 100)
		{
			UnlockEatMyMortar();
			UnlockINeedAFartBomb();
			UnlockWhereMeRockets();
			UnlockYarrHarr();
		}
		else if(EnemiesKilledSpecialWeapon >= 50)
		{
			UnlockEatMyMortar();
			UnlockINeedAFartBomb();
			UnlockWhereMeRockets();
			UnlockYarrHarr();
		}
		else if(EnemiesKilledSpecialWeapon >= 20)
		{
			UnlockEatMyMortar();
			UnlockINeedAFartBomb();
		}
		else if(EnemiesKilledSpecialWeapon >= 5)
			UnlockEatMyMortar();
	}
	
	/// <summary>
	/// One, two and three weapon packages map to Lock 'n load, then Demolition man, then Say hello,
	/// each tier including the lower ones. Example: 2 packages unlocks the first two, and any count
	/// above 3 acts like 3.
	/// </summary>
	private static void UnlockWeaponPackage()
	{
		if(WeaponPackages >= 3)
		{
			UnlockSayHello();
			UnlockDemolitionMan();
			UnlockLockNLoad();
		}
		else if(WeaponPackages >= 2)
		{
			UnlockDemolitionMan();
			UnlockLockNLoad();
		}
		else if(WeaponPackages >= 1)
			UnlockLockNLoad();
	}
	
	/// <summary>
	/// Reads the in-memory hit flag against the level in Game.selectedLevel, so the result depends
	/// on calling this before ResetHitThisLevel clears the flag.
	/// </summary>
	private static void UnlockNoDamage()
	{
		//Level cleared without taking any damage
		if(!bIsHitThisLevel)
		{
			// Enum ranges rely on declaration order in Loader.Level. Chapter 2 (Level7-12) maps to
			// Untouchable, chapter 3 (Level13-18) to Unbreakable and chapter 4 to Unbeatable; any
			// level outside these ranges unlocks nothing.
			if(Game.selectedLevel >= Loader.Level.Level7 &&
				Game.selectedLevel <= Loader.Level.Level12)
				UnlockUntouchable();
			else if(Game.selectedLevel >= Loader.Level.Level13 &&
				Game.selectedLevel <= Loader.Level.Level18)
				UnlockUnbreakable();
			else if(Game.selectedLevel >= Loader.Level.Chapter4Level1 && 
					Game.selectedLevel <= Loader.Level.Chapter4Level6)
				UnlockUnbeatable();
		}
	}
	
	/// <summary>
	/// SailTime is compared in seconds, per the inline notes, with strict bounds, so exactly 600
	/// unlocks nothing. Only one branch runs: 2000 unlocks No reverse gear without calling the
	/// Hoist the sails helper.
	/// </summary>
	private static void UnlockTimeAchievements()
	{
		if(SailTime > 1800) //30 minutes
			UnlockReverseGear();
		else if(SailTime > 600) //10 minutes
			UnlockHoistTheSails();
	}
	
	/// <summary>
	/// Runs three independent chains, one per chapter, each trying 3, then 2, then 1 as the star
	/// argument and taking the first that passes. Example: if chapter 2 passes only the 2-star
	/// check, it unlocks Chapter 2 Completed, Two by two and Get off my chest but not Stargazer. A
	/// single pass can make up to nine StarScores calls.
	/// </summary>
	private static void UnlockChapterStars()
	{
		if(StarScores.HaveAllLevelsNrStars(1, 3))
		{
			UnlockChapter1Complete();
			Unlock2ManyStars();
			UnlockStarman();
			UnlockGetaway();
		}
		else if(StarScores.HaveAllLevelsNrStars(1, 2))
		{
			UnlockChapter1Complete();
			Unlock2ManyStars();
			UnlockGetaway();
		}
		else if(StarScores.HaveAllLevelsNrStars(1, 1))
		{
			UnlockChapter1Complete();
			UnlockGetaway();
		}
		
		if(StarScores.HaveAllLevelsNrStars(2, 3))
		{
			UnlockChapter2Complete();
			UnlockTwoByTwo();
			UnlockStargazer();
			UnlockGetOffMyChest();
		}
		else if(StarScores.HaveAllLevelsNrStars(2, 2))
		{
			UnlockChapter2Complete();
			UnlockTwoByTwo();
			UnlockGetOffMyChest();
		}
		else if(StarScores.HaveAllLevelsNrStars(2, 1))
		{
			UnlockChapter2Complete();
			UnlockGetOffMyChest();
		}
		
		if(StarScores.HaveAllLevelsNrStars(3, 3))
		{
			UnlockChapter3Complete();
			UnlockStardom();
			UnlockThreeStarQuality();
			UnlockAllYourGold();
		}
		else if(StarScores.HaveAllLevelsNrStars(3, 2))
		{
			UnlockChapter3Complete();
			UnlockStardom();
			UnlockAllYourGold();
		}
		else if(StarScores.HaveAllLevelsNrStars(3, 1))
		{
			UnlockChapter3Complete();
			UnlockAllYourGold();
		}
	}
	
	private static void UnlockGetOffMyChest()
	{
		if(SecurePlayerPrefs.HasKey(GETOFFMYCHEST))
		{
			if(SecurePlayerPrefs.GetInt(GETOFFMYCHEST) == 0)
				HeyzapLib.checkin(GETOFFMYCHEST);
		}
		else
		{
			SecurePlayerPrefs.SetInt(GETOFFMYCHEST, 1);
			HeyzapLib.checkin(GETOFFMYCHEST);
		}
	}
	
	private static void UnlockAllYourGold()
	{
		if(SecurePlayerPrefs.HasKey(ALLYOURGOLD))
		{
			if(SecurePlayerPrefs.GetInt(ALLYOURGOLD) == 0)
				HeyzapLib.checkin(ALLYOURGOLD);
		}
		else
		{
			SecurePlayerPrefs.SetInt(ALLYOURGOLD, 1);
			HeyzapLib.checkin(ALLYOURGOLD);
		}
	}
	
	/// <summary>
	/// Returns 0 when no time has been stored; the stored total grows through AddSailTime.
	/// </summary>
	public static float SailTime
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Sail Time") ? SecurePlayerPrefs.GetFloat("Sail Time") : 0;
		}
		set
		{
		}
	}
	
	/// <summary>
	/// Like the other counters below, this reads 0 when its key is absent, so the first Add call
	/// stores 1.
	/// </summary>
	public static int RandomBoxes
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Random Boxes") ? SecurePlayerPrefs.GetInt("Random Boxes") : 0;
		}
	}
	public static int BadBoxes
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Bad Boxes") ? SecurePlayerPrefs.GetInt("Bad Boxes") : 0;
		}
	}
	public static int GoodBoxes
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Good Boxes") ? SecurePlayerPrefs.GetInt("Good Boxes") : 0;
		}
	}
	public static int EnemiesKilledSpecialWeapon
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Special Weapon") ? SecurePlayerPrefs.GetInt("Special Weapon") : 0;
		}
	}
	public static int EnemiesKilledSpecialCannon
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Special Cannon") ? SecurePlayerPrefs.GetInt("Special Cannon") : 0;
		}
	}
	public static int WeaponPackages
	{
		get
		{
			return SecurePlayerPrefs.HasKey("Weapon Package") ? SecurePlayerPrefs.GetInt("Weapon Package") : 0;
		}
	}
	
	/// <summary>
	/// Held in memory only, not in SecurePlayerPrefs, so it covers the level being played;
	/// ResetHitThisLevel clears it and UnlockNoDamage reads it.
	/// </summary>
	public static bool bIsHitThisLevel { get; set; }
	public static bool bGoldStolenThisLevel { get; set; }
	
	/// <summary>
	/// Adds to the stored total rather than replacing it. Example: 590 stored plus 15 gives 605,
	/// which passes the 600 check on the next unlock pass. This method does not trigger any unlock
	/// by itself.
	/// </summary>
	public static void AddSailTime(float AddTime)
	{
		SecurePlayerPrefs.SetFloat("Sail Time", SailTime + AddTime);
	}
	
	/// <summary>
	/// Each Add method reads its counter, increments it and writes it back. None of them runs the
	/// unlock checks, which wait for UnlockAllAchievements.
	/// </summary>
	public static void AddRandomBox()
	{
		SecurePlayerPrefs.SetInt("Random Boxes", RandomBoxes + 1);
	}
	
	public static void AddBadBox()
	{
		SecurePlayerPrefs.SetInt("Bad Boxes", BadBoxes + 1);
	}
	
	public static void AddGoodBox()
	{
		SecurePlayerPrefs.SetInt("Good Boxes", GoodBoxes + 1);
	}
	
	public static void AddKillSpecialWeapon()
	{
		SecurePlayerPrefs.SetInt("Special Weapon", EnemiesKilledSpecialWeapon + 1);
	}
	
	public static void AddKillSpecialCannon()
	{
		SecurePlayerPrefs.SetInt("Special Cannon", EnemiesKilledSpecialCannon + 1);
	}
	
	public static void AddWeaponPackage()
	{
		SecurePlayerPrefs.SetInt("Weapon Package", WeaponPackages + 1);
	}
	
	/// <summary>
	/// Clears both per-level flags together, so both start false for the next level.
	/// </summary>
	public static void ResetHitThisLevel()
	{
		bIsHitThisLevel = false;
		bGoldStolenThisLevel = false;
	}
}
