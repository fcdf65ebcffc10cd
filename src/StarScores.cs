/*
 * Keeps the best star rating of each level in SecurePlayerPrefs, one key per level, and answers
 * progress queries from those values. Each read-only property returns its stored count, or 0 when
 * its key is absent. Each private updater writes only when the new count beats the stored one, so
 * a rating never goes down. GetStarsOfLevel maps a Loader.Level to its property, and GetStarCount
 * and HaveAllLevelsNrStars build totals and chapter checks on it. UpdateScore chooses the updater
 * from the index of the currently loaded scene.
 */
using UnityEngine;

/// <summary>
/// All members are static and state lives in SecurePlayerPrefs rather than fields, so every caller
/// sees the same persisted values.
/// </summary>
public class StarScores  {
    //PlayerPrefs keys.
	private const string LEVEL1 		= "Level 1 - StarScore";
	/// <summary>
	/// The key string is the only link between a level and its saved value; changing one makes
	/// earlier ratings for that level read as 0.
	/// </summary>
	private const string LEVEL2 		= "Level 2 - StarScore";
	private const string LEVEL3 		= "Level 3 - StarScore";
	private const string LEVEL4 		= "Level 4 - StarScore";
	private const string LEVEL5 		= "Level 5 - StarScore";
	private const string LEVEL6 		= "Level 6 - StarScore";
	private const string LEVEL7 		= "Level 7 - StarScore";
	private const string LEVEL8 		= "Level 8 - StarScore";
	private const string LEVEL9 		= "Level 9 - StarScore";
	private const string LEVEL10		= "Level 10 - StarScore";
	private const string LEVEL11		= "Level 11 - StarScore";
	private const string LEVEL12		= "Level 12 - StarScore";
	private const string LEVEL13		= "Level 13 - StarScore";
	private const string LEVEL14		= "Level 14 - StarScore";
	private const string LEVEL15		= "Level 15 - StarScore";
	private const string LEVEL16		= "Level 16 - StarScore";
	private const string LEVEL17		= "Level 17 - StarScore";
	private const string LEVEL18		= "Level 18 - StarScore";
	private const string LEVEL19		= "Level 19 - StarScore";
	/// <summary>
	/// The tutorial levels use keys continuing the level 19 numbering; GetStarsOfLevel and
	/// UpdateScore map Tutorial1 to Tutorial6 onto these.
	/// </summary>
	private const string LEVEL19_2		= "Level 19_2 - StarScore";
	private const string LEVEL19_3		= "Level 19_3 - StarScore";
	private const string LEVEL19_4		= "Level 19_4 - StarScore";
	private const string LEVEL19_5		= "Level 19_5 - StarScore";
	private const string LEVEL19_6		= "Level 19_6 - StarScore";


	/// <summary>
	/// Chapter 4 keys, read through levelCh4_1 to levelCh4_6.
	/// </summary>
	private const string LEVELCH4_1 	= "Level Ch4_1 - StarScore";
	private const string LEVELCH4_2 	= "Level Ch4_2 - StarScore";
	private const string LEVELCH4_3 	= "Level Ch4_3 - StarScore";
	private const string LEVELCH4_4 	= "Level Ch4_4 - StarScore";
	private const string LEVELCH4_5 	= "Level Ch4_5 - StarScore";
	private const string LEVELCH4_6 	= "Level Ch4_6 - StarScore";

	/// <summary>
	/// Extra-level keys, read through levelExtra1 to levelExtra7.
	/// </summary>
	private const string LEVELEXTRA1 = "Level x1 - StarScore";
	private const string LEVELEXTRA2 = "Level x2 - StarScore";
	private const string LEVELEXTRA3 = "Level x3 - StarScore";
	private const string LEVELEXTRA4 = "Level x4 - StarScore";
	private const string LEVELEXTRA5 = "Level x5 - StarScore";
	private const string LEVELEXTRA6 = "Level x6 - StarScore";
	private const string LEVELEXTRA7 = "Level x7 - StarScore";

	/// <summary>
	/// HasKey is checked first so an unplayed level yields 0 explicitly instead of relying on
	/// GetInt's own default.
	/// </summary>
	public static int level1
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL1)){
				return SecurePlayerPrefs.GetInt(LEVEL1);
			}else{
				// 0 is also the baseline the updaters compare against, so the first positive
				// rating for a level is always saved.
				return 0 ;
			}
		}
	}
	
	/// <summary>
	/// Each level property below repeats this pattern on its own key: return the stored int, or 0
	/// when absent.
	/// </summary>
	public static int level2
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL2)){
				return SecurePlayerPrefs.GetInt(LEVEL2);
			}else{
				return 0;
			}
		}
	}
	
	public static int level3
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL3)){
				return SecurePlayerPrefs.GetInt(LEVEL3);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int level4
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL4)){
				return SecurePlayerPrefs.GetInt(LEVEL4);
			}else{
				
				return 0 ;
			}
		}
	}
	
	public static int level5
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL5)){
				return SecurePlayerPrefs.GetInt(LEVEL5);
			}else{
				return 0;
			}
		}
	}
	
	public static int level6
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL6)){
				return SecurePlayerPrefs.GetInt(LEVEL6);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int level7
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL7)){
				return SecurePlayerPrefs.GetInt(LEVEL7);
			}else{
				return 0 ;
			}
		}
	}
	
	public static int level8
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL8)){
				return SecurePlayerPrefs.GetInt(LEVEL8);
			}else{
				return 0;
			}
		}
	}
	
	public static int level9
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL9)){
				return SecurePlayerPrefs.GetInt(LEVEL9);
			}else{
				return 0 ;
			}
		}
	}
	
	
	/// <summary>
	/// Properties have getters only; within this class, writes happen solely through the private
	/// updaters, which UpdateScore alone calls.
	/// </summary>
	public static int level10
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL10)){
				return SecurePlayerPrefs.GetInt(LEVEL10);
			}else{
				
				return 0 ;
			}
		}
	}
	
	public static int level11
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL11)){
				return SecurePlayerPrefs.GetInt(LEVEL11);
			}else{
				return 0;
			}
		}
	}
	
	public static int level12
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL12)){
				return SecurePlayerPrefs.GetInt(LEVEL12);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int level13
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL13)){
				return SecurePlayerPrefs.GetInt(LEVEL13);
			}else{
				return 0 ;
			}
		}
	}
	
	public static int level14
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL14)){
				return SecurePlayerPrefs.GetInt(LEVEL14);
			}else{
				return 0;
			}
		}
	}
	
	public static int level15
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL15)){
				return SecurePlayerPrefs.GetInt(LEVEL15);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int level16
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL16)){
				return SecurePlayerPrefs.GetInt(LEVEL16);
			}else{
				
				return 0 ;
			}
		}
	}
	
	public static int level17
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL17)){
				return SecurePlayerPrefs.GetInt(LEVEL17);
			}else{
				return 0;
			}
		}
	}
	
	public static int level18
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL18)){
				return SecurePlayerPrefs.GetInt(LEVEL18);
			}else{
				return 0 ;
			}
		}
	}
	
	
	/// <summary>
	/// Backs Loader.Level.Tutorial1 in both GetStarsOfLevel and UpdateScore, not a Level19 enum
	/// value.
	/// </summary>
	public static int level19
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL19)){
				return SecurePlayerPrefs.GetInt(LEVEL19);
			}else{
				return 0 ;
			}
		}
	}
	/// <summary>
	/// Backs Tutorial2; the suffix continues up to level19_6 for Tutorial6.
	/// </summary>
	public static int level19_2
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL19_2)){
				return SecurePlayerPrefs.GetInt(LEVEL19_2);
			}else{
				return 0;
			}
		}
	}
	
	public static int level19_3
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL19_3)){
				return SecurePlayerPrefs.GetInt(LEVEL19_3);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int level19_4
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL19_4)){
				return SecurePlayerPrefs.GetInt(LEVEL19_4);
			}else{
				
				return 0 ;
			}
		}
	}
	
	public static int level19_5
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL19_5)){
				return SecurePlayerPrefs.GetInt(LEVEL19_5);
			}else{
				return 0;
			}
		}
	}
	
	public static int level19_6
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVEL19_6)){
				return SecurePlayerPrefs.GetInt(LEVEL19_6);
			}else{
				return 0 ;
			}
		}
	}
	
	/// <summary>
	/// Chapter 4 ratings count toward GetStarCount but are not checked by HaveAllLevelsNrStars,
	/// which covers chapters 1 to 3 only.
	/// </summary>
	public static int levelCh4_1
	{
		get{
			
			if(SecurePlayerPrefs.HasKey(LEVELCH4_1)){
				return SecurePlayerPrefs.GetInt(LEVELCH4_1);
			}else{
				return 0 ;
			}
		}
	}
	
	public static int levelCh4_2
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELCH4_2)){
				return SecurePlayerPrefs.GetInt(LEVELCH4_2);
			}else{
				return 0;
			}
		}
	}
	
	public static int levelCh4_3
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELCH4_3)){
				return SecurePlayerPrefs.GetInt(LEVELCH4_3);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int levelCh4_4
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELCH4_4)){
				return SecurePlayerPrefs.GetInt(LEVELCH4_4);
			}else{
				
				return 0 ;
			}
		}
	}
	
	public static int levelCh4_5
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELCH4_5)){
				return SecurePlayerPrefs.GetInt(LEVELCH4_5);
			}else{
				return 0;
			}
		}
	}
	
	public static int levelCh4_6
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELCH4_6)){
				return SecurePlayerPrefs.GetInt(LEVELCH4_6);
			}else{
				return 0 ;
			}
		}
	}
	/// <summary>
	/// Extra levels, like the tutorials and chapter 4, count toward GetStarCount only if their
	/// Loader.Level value is below 39.
	/// </summary>
	public static int levelExtra1
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA1)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA1);
			}else{
				return 0 ;
			}
		}
	}
	
	public static int levelExtra2
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA2)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA2);
			}else{
				return 0;
			}
		}
	}
	
	public static int levelExtra3
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA3)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA3);
			}else{
				return 0 ;
			}
		}
	}
	
	
	public static int levelExtra4
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA4)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA4);
			}else{
				
				return 0 ;
			}
		}
	}
	
	public static int levelExtra5
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA5)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA5);
			}else{
				return 0;
			}
		}
	}
	
	public static int levelExtra6
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA6)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA6);
			}else{
				return 0 ;
			}
		}
	}

	public static int levelExtra7
	{
		get{
			if(SecurePlayerPrefs.HasKey(LEVELEXTRA7)){
				return SecurePlayerPrefs.GetInt(LEVELEXTRA7);
			}else{
				return 0 ;
			}
		}
	}

	/// <summary>
	/// Maps each named level to its property; the tutorial cases read the level19 keys.
	/// </summary>
	public static int GetStarsOfLevel(Loader.Level LevelNr){
		switch(LevelNr){
            case Loader.Level.Level1:  return level1;
            case Loader.Level.Level2:  return level2;
            case Loader.Level.Level3:  return level3;
            case Loader.Level.Level4:  return level4;
            case Loader.Level.Level5:  return level5;
            case Loader.Level.Level6:  return level6;
            case Loader.Level.Level7:  return level7;
            case Loader.Level.Level8:  return level8;
            case Loader.Level.Level9:  return level9;
            case Loader.Level.Level10: return level10;
            case Loader.Level.Level11: return level11;
            case Loader.Level.Level12: return level12;
            case Loader.Level.Level13: return level13;
            case Loader.Level.Level14: return level14;
            case Loader.Level.Level15: return level15;
            case Loader.Level.Level16: return level16;
            case Loader.Level.Level17: return level17;
            case Loader.Level.Level18: return level18;
            case Loader.Level.Tutorial1: return level19;
            case Loader.Level.Tutorial2: return level19_2;
            case Loader.Level.Tutorial3: return level19_3;
            case Loader.Level.Tutorial4: return level19_4;
            case Loader.Level.Tutorial5: return level19_5;
            case Loader.Level.Tutorial6: return level19_6;
            case Loader.Level.Chapter4Level1: return levelCh4_1;
            case Loader.Level.Chapter4Level2: return levelCh4_2;
            case Loader.Level.Chapter4Level3: return levelCh4_3;
            case Loader.Level.Chapter4Level4: return levelCh4_4;
            case Loader.Level.Chapter4Level5: return levelCh4_5;
            case Loader.Level.Chapter4Level6: return levelCh4_6;
            case Loader.Level.LevelExtra1: return levelExtra1;
            case Loader.Level.LevelExtra2: return levelExtra2;
            case Loader.Level.LevelExtra3: return levelExtra3;
            case Loader.Level.LevelExtra4: return levelExtra4;
            case Loader.Level.LevelExtra5: return levelExtra5;
            case Loader.Level.LevelExtra6: return levelExtra6;
            case Loader.Level.LevelExtra7: return levelExtra7;

            // Any value without a case, including ints cast to Loader.Level with no named member,
            // counts as 0 stars.
            default: return 0;
        }
    }

    /// <summary>
    /// Keeps the best result: with 2 stored, UpdateLevel1(1) writes nothing and UpdateLevel1(3)
    /// stores 3; an equal rating is not rewritten.
    /// </summary>
    private static void UpdateLevel1(int stars) {
        if(level1<stars)
            SecurePlayerPrefs.SetInt(LEVEL1,stars);
    }

    /// <summary>
    /// Every updater below repeats this compare-then-write on its own key, reading through its
    /// property so an absent key compares as 0.
    /// </summary>
    private static void UpdateLevel2(int stars) {
        if(level2<stars)
            SecurePlayerPrefs.SetInt(LEVEL2,stars);
    }

     private static void UpdateLevel3(int stars) {
        if(level3<stars)
            SecurePlayerPrefs.SetInt(LEVEL3,stars);
    }

    private static void UpdateLevel4(int stars) {
        if(level4<stars)
            SecurePlayerPrefs.SetInt(LEVEL4,stars);
    }

     private static void UpdateLevel5(int stars) {
        if(level5<stars)
            SecurePlayerPrefs.SetInt(LEVEL5,stars);
    }

    private static void UpdateLevel6(int stars) {
        if(level6<stars)
            SecurePlayerPrefs.SetInt(LEVEL6,stars);
    }

    private static void UpdateLevel7(int stars) {
        if(level7<stars)
            SecurePlayerPrefs.SetInt(LEVEL7,stars);
    }

    private static void UpdateLevel8(int stars) {
        if(level8<stars)
            SecurePlayerPrefs.SetInt(LEVEL8,stars);
    }

    private static void UpdateLevel9(int stars) {
        if(level9<stars)
            SecurePlayerPrefs.SetInt(LEVEL9,stars);
    }

    private static void UpdateLevel10(int stars) {
        if(level10<stars)
            SecurePlayerPrefs.SetInt(LEVEL10,stars);
    }

     private static void UpdateLevel11(int stars) {
        if(level11<stars)
            SecurePlayerPrefs.SetInt(LEVEL11,stars);
    }

    private static void UpdateLevel12(int stars) {
        if(level12<stars)
            SecurePlayerPrefs.SetInt(LEVEL12,stars);
    }

    private static void UpdateLevel13(int stars) {
        if(level13<stars)
            SecurePlayerPrefs.SetInt(LEVEL13,stars);
    }

    private static void UpdateLevel14(int stars) {
        if(level14<stars)
            SecurePlayerPrefs.SetInt(LEVEL14,stars);
    }

     private static void UpdateLevel15(int stars) {
        if(level15<stars)
            SecurePlayerPrefs.SetInt(LEVEL15,stars);
    }

    private static void UpdateLevel16(int stars) {
        if(level16<stars)
            SecurePlayerPrefs.SetInt(LEVEL16,stars);
    }

    private static void UpdateLevel17(int stars) {
        if(level17<stars)
            SecurePlayerPrefs.SetInt(LEVEL17,stars);
    }

    private static void UpdateLevel18(int stars) {
        if(level18<stars)
            SecurePlayerPrefs.SetInt(LEVEL18,stars);
    }

    /// <summary>
    /// Reached from UpdateScore when the loaded scene index equals Tutorial1's enum value.
    /// </summary>
    private static void UpdateLevel19(int stars) {
        if(level19<stars)
            SecurePlayerPrefs.SetInt(LEVEL19,stars);
    }

    private static void UpdateLevel19_2(int stars) {
        if(level19_2<stars)
            SecurePlayerPrefs.SetInt(LEVEL19_2,stars);
    }

    private static void UpdateLevel19_3(int stars) {
        if(level19_3<stars)
            SecurePlayerPrefs.SetInt(LEVEL19_3,stars);
    }

    private static void UpdateLevel19_4(int stars) {
        if(level19_4<stars)
            SecurePlayerPrefs.SetInt(LEVEL19_4,stars);
    }

    private static void UpdateLevel19_5(int stars) {
        if(level19_5<stars)
            SecurePlayerPrefs.SetInt(LEVEL19_5,stars);
    }

    private static void UpdateLevel19_6(int stars) {
        if(level19_6<stars)
            SecurePlayerPrefs.SetInt(LEVEL19_6,stars);
    }


	/// <summary>
	/// Chapter 4 updaters follow the same higher-only rule.
	/// </summary>
	private static void UpdateLevelCh4_1(int stars) {
		if(levelCh4_1<stars)
			SecurePlayerPrefs.SetInt(LEVELCH4_1,stars);
	}
	
	private static void UpdateLevelCh4_2(int stars) {
		if(levelCh4_2<stars)
			SecurePlayerPrefs.SetInt(LEVELCH4_2,stars);
	}
	
	private static void UpdateLevelCh4_3(int stars) {
		if(levelCh4_3<stars)
			SecurePlayerPrefs.SetInt(LEVELCH4_3,stars);
	}
	
	private static void UpdateLevelCh4_4(int stars) {
		if(levelCh4_4<stars)
			SecurePlayerPrefs.SetInt(LEVELCH4_4,stars);
	}
	
	private static void UpdateLevelCh4_5(int stars) {
		if(levelCh4_5<stars)
			SecurePlayerPrefs.SetInt(LEVELCH4_5,stars);
	}
	
	private static void UpdateLevelCh4_6(int stars) {
		if(levelCh4_6<stars)
			SecurePlayerPrefs.SetInt(LEVELCH4_6,stars);
	}
	
	/// <summary>
	/// Extra-level updaters follow the same higher-only rule.
	/// </summary>
	private static void UpdateLevelExtra1(int stars) {
		if(levelExtra1<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA1,stars);
	}
	
	private static void UpdateLevelExtra2(int stars) {
		if(levelExtra2<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA2,stars);
	}
	
	private static void UpdateLevelExtra3(int stars) {
		if(levelExtra3<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA3,stars);
	}
	
	private static void UpdateLevelExtra4(int stars) {
		if(levelExtra4<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA4,stars);
	}
	
	private static void UpdateLevelExtra5(int stars) {
		if(levelExtra5<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA5,stars);
	}
	
	private static void UpdateLevelExtra6(int stars) {
		if(levelExtra6<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA6,stars);
	}

	private static void UpdateLevelExtra7(int stars) {
		if(levelExtra7<stars)
			SecurePlayerPrefs.SetInt(LEVELEXTRA7,stars);
	}
	
	/// <summary>
	/// Despite the name, the check is inclusive. A total of 10 stars satisfies
	/// HasMoreStarsThan(10).
	/// </summary>
	public static bool HasMoreStarsThan(int NrStars){
		// Calls GetStarCount, so every level key is re-read on each call.
		if(GetStarCount()>=NrStars)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Sums GetStarsOfLevel over the Loader.Level values 0 to 38. A level is counted only if its
	/// enum value lies in that range, and values in the range with no case add 0.
	/// </summary>
	public static int GetStarCount(){
		int total=0;
		
        // The bound 39 is a fixed number, not derived from the enum. For example, three in-range
        // levels holding 3, 2 and 0 stars, with no other keys set, total 5.
        for (int i = 0; i < 39; i++)
        {
        	total+=GetStarsOfLevel((Loader.Level)i);
        	
        }
		return total;
	}
	
	/// <summary>
	/// Chapter 1 is Level1–6, chapter 2 Level7–12 and chapter 3 Level13–18; any other chapter
	/// number returns false, even when MinStarAmount is 0.
	/// </summary>
	public static bool HaveAllLevelsNrStars(int ChapterNr,int MinStarAmount){
		switch(ChapterNr){
        case 1:
            // All six levels must meet the threshold: with MinStarAmount 2, ratings 3, 3, 2, 2, 3,
            // 1 fail on the last one.
            if (level1 >= MinStarAmount && level2 >= MinStarAmount && level3 >= MinStarAmount && level4 >= MinStarAmount && level5 >= MinStarAmount && level6 >= MinStarAmount)
                return true;
            else
                return false;
        case 2:
            if (level7 >= MinStarAmount && level8 >= MinStarAmount && level9 >= MinStarAmount && level10 >= MinStarAmount && level11 >= MinStarAmount && level12 >= MinStarAmount)
                return true;
            else
                return false;
        case 3:
            if (level13 >= MinStarAmount && level14 >= MinStarAmount && level15 >= MinStarAmount && level16 >= MinStarAmount && level17 >= MinStarAmount && level18 >= MinStarAmount)
                return true;
            else
                return false;
        default:
            return false;
        }
	}
	
	
	/// <summary>
	/// The level comes from Application.loadedLevel, the build index of the loaded scene, cast to
	/// Loader.Level. This must run while the level's own scene is loaded, and that scene's build
	/// index must equal its enum value.
	/// </summary>
	public static void UpdateScore(int stars,string modeID){
        switch ((Loader.Level)Application.loadedLevel)
        {
            case Loader.Level.Level1:   UpdateLevel1(stars); break;
            case Loader.Level.Level2:   UpdateLevel2(stars); break;
            case Loader.Level.Level3:   UpdateLevel3(stars); break;
            case Loader.Level.Level4:   UpdateLevel4(stars); break;
            case Loader.Level.Level5:   UpdateLevel5(stars); break;
            case Loader.Level.Level6:   UpdateLevel6(stars); break;
            case Loader.Level.Level7:   UpdateLevel7(stars); break;
            case Loader.Level.Level8:   UpdateLevel8(stars); break;
            case Loader.Level.Level9:   UpdateLevel9(stars); break;
            case Loader.Level.Level10:  UpdateLevel10(stars); break;
            case Loader.Level.Level11:  UpdateLevel11(stars); break;
            case Loader.Level.Level12:  UpdateLevel12(stars); break;
            case Loader.Level.Level13:  UpdateLevel13(stars); break;
            case Loader.Level.Level14:  UpdateLevel14(stars); break;
            case Loader.Level.Level15:  UpdateLevel15(stars); break;
            case Loader.Level.Level16:  UpdateLevel16(stars); break;
            case Loader.Level.Level17:  UpdateLevel17(stars); break;
            case Loader.Level.Level18:  UpdateLevel18(stars); break;
            // Tutorial scenes write to the level19 keys, matching the mapping in GetStarsOfLevel
            // so reads and writes agree.
            case Loader.Level.Tutorial1: UpdateLevel19(stars); break;
            case Loader.Level.Tutorial2: UpdateLevel19_2(stars); break;
            case Loader.Level.Tutorial3: UpdateLevel19_3(stars); break;
            case Loader.Level.Tutorial4: UpdateLevel19_4(stars); break;
            case Loader.Level.Tutorial5: UpdateLevel19_5(stars); break;
            case Loader.Level.Tutorial6: UpdateLevel19_6(stars); break;
            case Loader.Level.Chapter4Level1: UpdateLevelCh4_1(stars); break;
            case Loader.Level.Chapter4Level2: UpdateLevelCh4_2(stars); break;
            case Loader.Level.Chapter4Level3: UpdateLevelCh4_3(stars); break;
            case Loader.Level.Chapter4Level4: UpdateLevelCh4_4(stars); break;
            case Loader.Level.Chapter4Level5: UpdateLevelCh4_5(stars); break;
            case Loader.Level.Chapter4Level6: UpdateLevelCh4_6(stars); break;
            case Loader.Level.LevelExtra1: UpdateLevelExtra1(stars); break;
            case Loader.Level.LevelExtra2: UpdateLevelExtra2(stars); break;
            case Loader.Level.LevelExtra3: UpdateLevelExtra3(stars); break;
            case Loader.Level.LevelExtra4: UpdateLevelExtra4(stars); break;
            case Loader.Level.LevelExtra5: UpdateLevelExtra5(stars); break;
            case Loader.Level.LevelExtra6: UpdateLevelExtra6(stars); break;
            // A scene index matching no case falls out of the switch and nothing is written.
            case Loader.Level.LevelExtra7: UpdateLevelExtra7(stars); break;
        }
    }
}
