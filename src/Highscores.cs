/*
 * Keeps one best score per level in SecurePlayerPrefs under fixed string keys, and adds those
 * bests up per chapter. Every read goes through a static property that returns 0 when its key is
 * absent, so an unplayed level counts as 0. UpdateLevelHighscore sends a Loader.Level to its
 * private updater, which reads the property and writes only a strictly higher score.
 * GetLevelHighscore sends the same level to the same property, and GetChapterHighscore adds up the
 * properties of one chapter's levels. Adding a level means a new key, property, updater and branch
 * in every dispatch chain.
 */
using UnityEngine;

/// <summary>
/// Holds no instance state and every member is static, so all highscore state lives in the stored
/// keys and any caller sees the same values.
/// </summary>
public class Highscores
{
	// PlayerPrefs
	private const string STORY = "StoryMode - Highscore";
	/// <summary>
	/// Keys for levels 1 to 18, one per level. Renaming a string strands whatever was stored under
	/// the old name, because reads of the new key fall back to 0.
	/// </summary>
	private const string LEVEL1 = "Level 1 - Highscore";
	/// <summary>
	/// Every key string must be distinct, or two levels would read and overwrite one shared best.
	/// </summary>
	private const string LEVEL2 = "Level 2 - Highscore";
	private const string LEVEL3 = "Level 3 - Highscore";
	private const string LEVEL4 = "Level 4 - Highscore";
	private const string LEVEL5 = "Level 5 - Highscore";
	private const string LEVEL6 = "Level 6 - Highscore";
	private const string LEVEL7 = "Level 7 - Highscore";
	private const string LEVEL8 = "Level 8 - Highscore";
	private const string LEVEL9 = "Level 9 - Highscore";
	private const string LEVEL10 = "Level 10 - Highscore";
	/// <summary>
	/// Levels 13 to 18 make up Chapter3 in GetChapterHighscore, just as 1 to 6 make up Chapter1 and
	/// 7 to 12 make up Chapter2.
	/// </summary>
	private const string LEVEL11 = "Level 11 - Highscore";
	private const string LEVEL12 = "Level 12 - Highscore";
	private const string LEVEL13 = "Level 13 - Highscore";
	private const string LEVEL14 = "Level 14 - Highscore";
	private const string LEVEL15 = "Level 15 - Highscore";
	private const string LEVEL16 = "Level 16 - Highscore";
	private const string LEVEL17 = "Level 17 - Highscore";
	private const string LEVEL18 = "Level 18 - Highscore";

	/// <summary>
	/// The dispatchers map Loader.Level.Tutorial1 to this key and Tutorial2 to Tutorial6 to the _2
	/// to _6 keys below, so tutorial bests are stored under Level 19 names.
	/// </summary>
	private const string LEVEL19 = "Level 19 - Highscore";
	//2
	private const string LEVEL19_2 = "Level 19_2 - Highscore";
	//3
	private const string LEVEL19_3 = "Level 19_3 - Highscore";
	//4
	private const string LEVEL19_4 = "Level 19_4 - Highscore";
	//5
	private const string LEVEL19_5 = "Level 19_5 - Highscore";
	//6
	private const string LEVEL19_6 = "Level 19_6 - Highscore";

	/// <summary>
	/// Keys for Chapter4Level1 to Chapter4Level6, in order; GetChapterHighscore sums all six for
	/// Loader.Chapter.Chapter4.
	/// </summary>
	private const string LEVELCH4_1 = "Level CH4_1 - Highscore";
	private const string LEVELCH4_2 = "Level CH4_2 - Highscore";
	private const string LEVELCH4_3 = "Level CH4_3 - Highscore";
	private const string LEVELCH4_4 = "Level CH4_4 - Highscore";
	private const string LEVELCH4_5 = "Level CH4_5 - Highscore";
	private const string LEVELCH4_6 = "Level CH4_6 - Highscore";

	/// <summary>
	/// Seven extra-level keys; ChapterExtra is the only chapter that sums seven values and not six.
	/// </summary>
	private const string LEVELEXTRA1 = "LevelExtra1 - Highscore";
	private const string LEVELEXTRA2 = "LevelExtra2 - Highscore";
	private const string LEVELEXTRA3 = "LevelExtra3 - Highscore";
	private const string LEVELEXTRA4 = "LevelExtra4 - Highscore";
	private const string LEVELEXTRA5 = "LevelExtra5 - Highscore";
	private const string LEVELEXTRA6 = "LevelExtra6 - Highscore";
	private const string LEVELEXTRA7 = "LevelExtra7 - Highscore";

	/// <summary>
	/// Each property calls HasKey and then GetInt on every access, with nothing cached, so a value
	/// written a moment earlier is read back at once. For example, before any play story is 0, so a
	/// first UpdateStory(250) stores 250.
	/// </summary>
	public static int story { get { return SecurePlayerPrefs.HasKey(STORY) ? SecurePlayerPrefs.GetInt(STORY) : 0; } }

	/// <summary>
	/// Level 1 to 18 reads use the same absent-means-0 rule. The tutorial properties below that
	/// follow the same pattern back Chapter0.
	/// </summary>
	public static int level1 { get { return SecurePlayerPrefs.HasKey(LEVEL1) ? SecurePlayerPrefs.GetInt(LEVEL1) : 0; } }
	public static int level2 { get { return SecurePlayerPrefs.HasKey(LEVEL2) ? SecurePlayerPrefs.GetInt(LEVEL2) : 0; } }
	public static int level3 { get { return SecurePlayerPrefs.HasKey(LEVEL3) ? SecurePlayerPrefs.GetInt(LEVEL3) : 0; } }
	public static int level4 { get { return SecurePlayerPrefs.HasKey(LEVEL4) ? SecurePlayerPrefs.GetInt(LEVEL4) : 0; } }
	public static int level5 { get { return SecurePlayerPrefs.HasKey(LEVEL5) ? SecurePlayerPrefs.GetInt(LEVEL5) : 0; } }
	public static int level6 { get { return SecurePlayerPrefs.HasKey(LEVEL6) ? SecurePlayerPrefs.GetInt(LEVEL6) : 0; } }
	public static int level7 { get { return SecurePlayerPrefs.HasKey(LEVEL7) ? SecurePlayerPrefs.GetInt(LEVEL7) : 0; } }
	public static int level8 { get { return SecurePlayerPrefs.HasKey(LEVEL8) ? SecurePlayerPrefs.GetInt(LEVEL8) : 0; } }
	public static int level9 { get { return SecurePlayerPrefs.HasKey(LEVEL9) ? SecurePlayerPrefs.GetInt(LEVEL9) : 0; } }
	public static int level10 { get { return SecurePlayerPrefs.HasKey(LEVEL10) ? SecurePlayerPrefs.GetInt(LEVEL10) : 0; } }
	public static int level11 { get { return SecurePlayerPrefs.HasKey(LEVEL11) ? SecurePlayerPrefs.GetInt(LEVEL11) : 0; } }
	public static int level12 { get { return SecurePlayerPrefs.HasKey(LEVEL12) ? SecurePlayerPrefs.GetInt(LEVEL12) : 0; } }
	public static int level13 { get { return SecurePlayerPrefs.HasKey(LEVEL13) ? SecurePlayerPrefs.GetInt(LEVEL13) : 0; } }
	public static int level14 { get { return SecurePlayerPrefs.HasKey(LEVEL14) ? SecurePlayerPrefs.GetInt(LEVEL14) : 0; } }
	public static int level15 { get { return SecurePlayerPrefs.HasKey(LEVEL15) ? SecurePlayerPrefs.GetInt(LEVEL15) : 0; } }
	public static int level16 { get { return SecurePlayerPrefs.HasKey(LEVEL16) ? SecurePlayerPrefs.GetInt(LEVEL16) : 0; } }
	public static int level17 { get { return SecurePlayerPrefs.HasKey(LEVEL17) ? SecurePlayerPrefs.GetInt(LEVEL17) : 0; } }
	/// <summary>
	/// level18 closes Chapter3's group of six in GetChapterHighscore.
	/// </summary>
	public static int level18 { get { return SecurePlayerPrefs.HasKey(LEVEL18) ? SecurePlayerPrefs.GetInt(LEVEL18) : 0; } }
	//1
	public static int level19 { get { return SecurePlayerPrefs.HasKey(LEVEL19) ? SecurePlayerPrefs.GetInt(LEVEL19) : 0; } }
	//2
	public static int level19_2 { get { return SecurePlayerPrefs.HasKey(LEVEL19_2) ? SecurePlayerPrefs.GetInt(LEVEL19_2) : 0; } }
	//3
	public static int level19_3 { get { return SecurePlayerPrefs.HasKey(LEVEL19_3) ? SecurePlayerPrefs.GetInt(LEVEL19_3) : 0; } }
	//4
	public static int level19_4 { get { return SecurePlayerPrefs.HasKey(LEVEL19_4) ? SecurePlayerPrefs.GetInt(LEVEL19_4) : 0; } }
	//5
	public static int level19_5 { get { return SecurePlayerPrefs.HasKey(LEVEL19_5) ? SecurePlayerPrefs.GetInt(LEVEL19_5) : 0; } }
	//6
	public static int level19_6 { get { return SecurePlayerPrefs.HasKey(LEVEL19_6) ? SecurePlayerPrefs.GetInt(LEVEL19_6) : 0; } }

	/// <summary>
	/// Chapter 4 reads, returned by GetLevelHighscore for Chapter4Level1 to Chapter4Level6 and
	/// summed for Chapter4.
	/// </summary>
	public static int levelCH4_1 { get { return SecurePlayerPrefs.HasKey(LEVELCH4_1) ? SecurePlayerPrefs.GetInt(LEVELCH4_1) : 0; } }
	public static int levelCH4_2 { get { return SecurePlayerPrefs.HasKey(LEVELCH4_2) ? SecurePlayerPrefs.GetInt(LEVELCH4_2) : 0; } }
	public static int levelCH4_3 { get { return SecurePlayerPrefs.HasKey(LEVELCH4_3) ? SecurePlayerPrefs.GetInt(LEVELCH4_3) : 0; } }
	public static int levelCH4_4 { get { return SecurePlayerPrefs.HasKey(LEVELCH4_4) ? SecurePlayerPrefs.GetInt(LEVELCH4_4) : 0; } }
	public static int levelCH4_5 { get { return SecurePlayerPrefs.HasKey(LEVELCH4_5) ? SecurePlayerPrefs.GetInt(LEVELCH4_5) : 0; } }
	public static int levelCH4_6 { get { return SecurePlayerPrefs.HasKey(LEVELCH4_6) ? SecurePlayerPrefs.GetInt(LEVELCH4_6) : 0; } }

	/// <summary>
	/// Extra-level reads, returned for LevelExtra1 to LevelExtra7 and summed for ChapterExtra.
	/// </summary>
	public static int levelExtra1 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA1) ? SecurePlayerPrefs.GetInt(LEVELEXTRA1) : 0; } }
	public static int levelExtra2 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA2) ? SecurePlayerPrefs.GetInt(LEVELEXTRA2) : 0; } }
	public static int levelExtra3 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA3) ? SecurePlayerPrefs.GetInt(LEVELEXTRA3) : 0; } }
	public static int levelExtra4 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA4) ? SecurePlayerPrefs.GetInt(LEVELEXTRA4) : 0; } }
	public static int levelExtra5 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA5) ? SecurePlayerPrefs.GetInt(LEVELEXTRA5) : 0; } }
	public static int levelExtra6 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA6) ? SecurePlayerPrefs.GetInt(LEVELEXTRA6) : 0; } }
	public static int levelExtra7 { get { return SecurePlayerPrefs.HasKey(LEVELEXTRA7) ? SecurePlayerPrefs.GetInt(LEVELEXTRA7) : 0; } }

	/// <summary>
	/// Writes only when score is strictly greater than the stored best, so an equal score leaves
	/// storage untouched. While the key is absent it reads as 0, so a score of 0 or below is never
	/// written.
	/// </summary>
	private static void UpdateStory(int score)
	{
		if (story < score)
			SecurePlayerPrefs.SetInt(STORY, score);
	}

	// local highscores
	private static void UpdateLevel1(int score)
	{
		// Every updater compares through its property, which covers the absent-key case. With
		// nothing stored, level1 is 0 and a score of 120 is written; a later 90 is dropped; a
		// later 150 replaces the 120.
		if (level1 < score)
			SecurePlayerPrefs.SetInt(LEVEL1, score);
	}
	/// <summary>
	/// The same compare-then-write pattern repeats for each level. The best can only rise and is
	/// never lowered or cleared here.
	/// </summary>
	private static void UpdateLevel2(int score)
	{
		if (level2 < score)
			SecurePlayerPrefs.SetInt(LEVEL2, score);
	}
	private static void UpdateLevel3(int score)
	{
		if (level3 < score)
			SecurePlayerPrefs.SetInt(LEVEL3, score);
	}
	private static void UpdateLevel4(int score)
	{
		if (level4 < score)
			SecurePlayerPrefs.SetInt(LEVEL4, score);
	}
	private static void UpdateLevel5(int score)
	{
		if (level5 < score)
			SecurePlayerPrefs.SetInt(LEVEL5, score);
	}
	private static void UpdateLevel6(int score)
	{
		if (level6 < score)
			SecurePlayerPrefs.SetInt(LEVEL6, score);
	}
	private static void UpdateLevel7(int score)
	{
		if (level7 < score)
			SecurePlayerPrefs.SetInt(LEVEL7, score);
	}
	/// <summary>
	/// The comparison and the write are separate storage calls, so the write goes through only if
	/// the property still reads below score at the moment of comparing.
	/// </summary>
	private static void UpdateLevel8(int score)
	{
		if (level8 < score)
			SecurePlayerPrefs.SetInt(LEVEL8, score);
	}
	private static void UpdateLevel9(int score)
	{
		if (level9 < score)
			SecurePlayerPrefs.SetInt(LEVEL9, score);
	}
	private static void UpdateLevel10(int score)
	{
		if (level10 < score)
			SecurePlayerPrefs.SetInt(LEVEL10, score);
	}
	private static void UpdateLevel11(int score)
	{
		if (level11 < score)
			SecurePlayerPrefs.SetInt(LEVEL11, score);
	}
	private static void UpdateLevel12(int score)
	{
		if (level12 < score)
			SecurePlayerPrefs.SetInt(LEVEL12, score);
	}
	private static void UpdateLevel13(int score)
	{
		if (level13 < score)
			SecurePlayerPrefs.SetInt(LEVEL13, score);
	}
	private static void UpdateLevel14(int score)
	{
		if (level14 < score)
			SecurePlayerPrefs.SetInt(LEVEL14, score);
	}
	private static void UpdateLevel15(int score)
	{
		if (level15 < score)
			SecurePlayerPrefs.SetInt(LEVEL15, score);
	}
	private static void UpdateLevel16(int score)
	{
		if (level16 < score)
			SecurePlayerPrefs.SetInt(LEVEL16, score);
	}
	private static void UpdateLevel17(int score)
	{
		if (level17 < score)
			SecurePlayerPrefs.SetInt(LEVEL17, score);
	}
	private static void UpdateLevel18(int score)
	{
		if (level18 < score)
			SecurePlayerPrefs.SetInt(LEVEL18, score);
	}
	/// <summary>
	/// Called for Loader.Level.Tutorial1, not for any Level19 value; the _2 to _6 updaters below
	/// serve Tutorial2 to Tutorial6.
	/// </summary>
	private static void UpdateLevel19(int score)
	{
		if (level19 < score)
			SecurePlayerPrefs.SetInt(LEVEL19, score);
	}

	/// <summary>
	/// Tutorial2's updater. Its key is the second one summed for Chapter0.
	/// </summary>
	private static void UpdateLevel19_2(int score)
	{
		if (level19_2 < score)
			SecurePlayerPrefs.SetInt(LEVEL19_2, score);
	}
	private static void UpdateLevel19_3(int score)
	{
		if (level19_3 < score)
			SecurePlayerPrefs.SetInt(LEVEL19_3, score);
	}
	private static void UpdateLevel19_4(int score)
	{
		if (level19_4 < score)
			SecurePlayerPrefs.SetInt(LEVEL19_4, score);
	}
	private static void UpdateLevel19_5(int score)
	{
		if (level19_5 < score)
			SecurePlayerPrefs.SetInt(LEVEL19_5, score);
	}
	private static void UpdateLevel19_6(int score)
	{
		if (level19_6 < score)
			SecurePlayerPrefs.SetInt(LEVEL19_6, score);
	}

	/// <summary>
	/// Chapter 4 updaters, one per Chapter4LevelN, each writing only a strictly higher score.
	/// </summary>
	private static void UpdateLevelCH4_1(int score)
	{
		if (levelCH4_1 < score)
			SecurePlayerPrefs.SetInt(LEVELCH4_1, score);
	}
	private static void UpdateLevelCH4_2(int score)
	{
		if (levelCH4_2 < score)
			SecurePlayerPrefs.SetInt(LEVELCH4_2, score);
	}
	private static void UpdateLevelCH4_3(int score)
	{
		if (levelCH4_3 < score)
			SecurePlayerPrefs.SetInt(LEVELCH4_3, score);
	}
	private static void UpdateLevelCH4_4(int score)
	{
		if (levelCH4_4 < score)
			SecurePlayerPrefs.SetInt(LEVELCH4_4, score);
	}
	private static void UpdateLevelCH4_5(int score)
	{
		if (levelCH4_5 < score)
			SecurePlayerPrefs.SetInt(LEVELCH4_5, score);
	}
	private static void UpdateLevelCH4_6(int score)
	{
		if (levelCH4_6 < score)
			SecurePlayerPrefs.SetInt(LEVELCH4_6, score);
	}
		
	/// <summary>
	/// Extra-level updaters for LevelExtra1 to LevelExtra7, under the same strictly-higher rule.
	/// </summary>
	private static void UpdateLevelExtra1(int score)
	{
		if (levelExtra1 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA1, score);
	}
	private static void UpdateLevelExtra2(int score)
	{
		if (levelExtra2 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA2, score);
	}
	private static void UpdateLevelExtra3(int score)
	{
		if (levelExtra3 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA3, score);
	}
	private static void UpdateLevelExtra4(int score)
	{
		if (levelExtra4 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA4, score);
	}
	private static void UpdateLevelExtra5(int score)
	{
		if (levelExtra5 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA5, score);
	}
	private static void UpdateLevelExtra6(int score)
	{
		if (levelExtra6 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA6, score);
	}
	private static void UpdateLevelExtra7(int score)
	{
		if (levelExtra7 < score)
			SecurePlayerPrefs.SetInt(LEVELEXTRA7, score);
	}

	/// <summary>
	/// Tests the level against each enum value in turn with an if/else chain, so at most one
	/// updater runs per call. A Loader.Level value with no branch falls through every test and
	/// stores nothing, without any error.
	/// </summary>
	public static void UpdateLevelHighscore(Loader.Level level, int score, string modeID)
	{
		// you can enter only one
		if (level == Loader.Level.Level1)
			UpdateLevel1(score);
		else if (level == Loader.Level.Level2)
			UpdateLevel2(score);
		else if (level == Loader.Level.Level3)
			UpdateLevel3(score);
		else if (level == Loader.Level.Level4)
			UpdateLevel4(score);
		else if (level == Loader.Level.Level5)
			UpdateLevel5(score);
		else if (level == Loader.Level.Level6)
			UpdateLevel6(score);
		else if (level == Loader.Level.Level7)
			UpdateLevel7(score);
		else if (level == Loader.Level.Level8)
			UpdateLevel8(score);
		else if (level == Loader.Level.Level9)
			UpdateLevel9(score);
		else if (level == Loader.Level.Level10)
			UpdateLevel10(score);
		else if (level == Loader.Level.Level11)
			UpdateLevel11(score);
		else if (level == Loader.Level.Level12)
			UpdateLevel12(score);
		else if (level == Loader.Level.Level13)
			UpdateLevel13(score);
		else if (level == Loader.Level.Level14)
			UpdateLevel14(score);
		else if (level == Loader.Level.Level15)
			UpdateLevel15(score);
		else if (level == Loader.Level.Level16)
			UpdateLevel16(score);
		else if (level == Loader.Level.Level17)
			UpdateLevel17(score);
		else if (level == Loader.Level.Level18)
			UpdateLevel18(score);
		else if (level == Loader.Level.Tutorial1)
			UpdateLevel19(score);
		else if (level == Loader.Level.Tutorial2)
			UpdateLevel19_2(score);
		else if (level == Loader.Level.Tutorial3)
			UpdateLevel19_3(score);
		else if (level == Loader.Level.Tutorial4)
			UpdateLevel19_4(score);
		else if (level == Loader.Level.Tutorial5)
			UpdateLevel19_5(score);
		else if (level == Loader.Level.Tutorial6)
			UpdateLevel19_6(score);
		else if (level == Loader.Level.Chapter4Level1)
			UpdateLevelCH4_1(score);
		else if (level == Loader.Level.Chapter4Level2)
			UpdateLevelCH4_2(score);
		else if (level == Loader.Level.Chapter4Level3)
			UpdateLevelCH4_3(score);
		else if (level == Loader.Level.Chapter4Level4)
			UpdateLevelCH4_4(score);
		else if (level == Loader.Level.Chapter4Level5)
			UpdateLevelCH4_5(score);
		else if (level == Loader.Level.Chapter4Level6)
			UpdateLevelCH4_6(score);
		else if (level == Loader.Level.LevelExtra1)
			UpdateLevelExtra1(score);
		else if (level == Loader.Level.LevelExtra2)
			UpdateLevelExtra2(score);
		else if (level == Loader.Level.LevelExtra3)
			UpdateLevelExtra3(score);
		else if (level == Loader.Level.LevelExtra4)
			UpdateLevelExtra4(score);
		else if (level == Loader.Level.LevelExtra5)
			UpdateLevelExtra5(score);
		else if (level == Loader.Level.LevelExtra6)
			UpdateLevelExtra6(score);
		else if (level == Loader.Level.LevelExtra7)
			UpdateLevelExtra7(score);

		Loader.Chapter chapter = Loader.GetChapterByLevel(level);
	}

	/// <summary>
	/// Mirrors UpdateLevelHighscore branch for branch, so a level's read and write hit the same
	/// key. For example, Tutorial1 reads level19, the value UpdateLevel19 compares against.
	/// </summary>
	public static int GetLevelHighscore(Loader.Level level)
	{
		// Each branch returns the property's value read fresh from storage, so the result reflects
		// any update made earlier in the same frame.
		if (level == Loader.Level.Level1)
			return level1;
		else if (level == Loader.Level.Level2)
			return level2;
		else if (level == Loader.Level.Level3)
			return level3;
		else if (level == Loader.Level.Level4)
			return level4;
		else if (level == Loader.Level.Level5)
			return level5;
		else if (level == Loader.Level.Level6)
			return level6;
		else if (level == Loader.Level.Level7)
			return level7;
		else if (level == Loader.Level.Level8)
			return level8;
		else if (level == Loader.Level.Level9)
			return level9;
		else if (level == Loader.Level.Level10)
			return level10;
		else if (level == Loader.Level.Level11)
			return level11;
		else if (level == Loader.Level.Level12)
			return level12;
		else if (level == Loader.Level.Level13)
			return level13;
		else if (level == Loader.Level.Level14)
			return level14;
		else if (level == Loader.Level.Level15)
			return level15;
		else if (level == Loader.Level.Level16)
			return level16;
		else if (level == Loader.Level.Level17)
			return level17;
		else if (level == Loader.Level.Level18)
			return level18;
		else if (level == Loader.Level.Tutorial1)
			return level19;
		else if (level == Loader.Level.Tutorial2)
			return level19_2;
		else if (level == Loader.Level.Tutorial3)
			return level19_3;
		else if (level == Loader.Level.Tutorial4)
			return level19_4;
		else if (level == Loader.Level.Tutorial5)
			return level19_5;
		else if (level == Loader.Level.Tutorial6)
			return level19_6;
		else if (level == Loader.Level.Chapter4Level1)
			return levelCH4_1;
		else if (level == Loader.Level.Chapter4Level2)
			return levelCH4_2;
		else if (level == Loader.Level.Chapter4Level3)
			return levelCH4_3;
		else if (level == Loader.Level.Chapter4Level4)
			return levelCH4_4;
		else if (level == Loader.Level.Chapter4Level5)
			return levelCH4_5;
		else if (level == Loader.Level.Chapter4Level6)
			return levelCH4_6;
		else if (level == Loader.Level.LevelExtra1)
			return levelExtra1;
		else if (level == Loader.Level.LevelExtra2)
			return levelExtra2;
		else if (level == Loader.Level.LevelExtra3)
			return levelExtra3;
		else if (level == Loader.Level.LevelExtra4)
			return levelExtra4;
		else if (level == Loader.Level.LevelExtra5)
			return levelExtra5;
		else if (level == Loader.Level.LevelExtra6)
			return levelExtra6;
		else if (level == Loader.Level.LevelExtra7)
			return levelExtra7;

		// Reached by any level without a branch. The 0 returned here looks the same as a level
		// never stored above 0.
		return 0;
	}

	/// <summary>
	/// Adds up the stored bests of a chapter's levels, each read fresh, with unplayed levels
	/// counting 0. For example, Chapter1 with level1 = 300, level2 = 150 and levels 3 to 6 unplayed
	/// gives 450. The grouping is fixed here and must match how levels are assigned to chapters
	/// elsewhere.
	/// </summary>
	public static int GetChapterHighscore(Loader.Chapter chapter)
	{
		// Chapter0 is made of the six tutorial keys, level19 and level19_2 to level19_6.
		if (chapter == Loader.Chapter.Chapter0)
			return level19 + level19_2 + level19_3 + level19_4 + level19_5 + level19_6;
		else if (chapter == Loader.Chapter.Chapter1)
			return level1 + level2 + level3 + level4 + level5 + level6;
		else if (chapter == Loader.Chapter.Chapter2)
			return level7 + level8 + level9 + level10 + level11 + level12;
		else if (chapter == Loader.Chapter.Chapter3)
			return level13 + level14 + level15 + level16 + level17 + level18;
		else if (chapter == Loader.Chapter.Chapter4)
			return levelCH4_1 + levelCH4_2 + levelCH4_3 + levelCH4_4 + levelCH4_5 + levelCH4_6;
		else if (chapter == Loader.Chapter.ChapterExtra)
			return levelExtra1 + levelExtra2 + levelExtra3 + levelExtra4 + levelExtra5 + levelExtra6 + levelExtra7;

		// Any chapter value not matched above yields 0.
		return 0;
	}
}
