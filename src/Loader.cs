/*
 * Static scene routing and progression. Level values double as scene build indices. LoadLevel
 * stores the target in levelToLoad, shifts the current level into the old slot, fades sounds and
 * loads EmptyScene asynchronously; LoaderLevel in that scene then loads the target. Unlock state
 * lives in the Game.openLevel* fields, one per chapter, each holding the highest open Level as an
 * int. IsLevelUnlocked compares against those fields, and LoadNextLevel and UnlockNextLevel raise
 * them. UnlockNextLevel also opens the next chapter once a chapter holds at least 9 stars in
 * total.
 */
using UnityEngine;
using System.Collections.Generic;

public class Loader {

    /// <summary>
    /// Chapter0 holds the tutorials; None is returned for menu and loading entries.
    /// </summary>
    public enum Chapter {
        None,
        Chapter0,
        Chapter1,
        Chapter2,
        Chapter3,
        Chapter4,
        ChapterExtra,
    }


    /// <summary>
    /// Member values are used directly as build indices and stored in the unlock fields: Intro=0,
    /// MainMenu=1, EmptyScene=2, Tutorial1=3, Level1=9, Level7=15, Level13=21, Chapter4Level1=27
    /// and LevelExtra1=33. Inserting or reordering members shifts every later index.
    /// </summary>
    public enum Level {
        Intro,
        MainMenu,
        EmptyScene,


        Tutorial1,
        Tutorial2,
        Tutorial3,
        Tutorial4,
        Tutorial5,
        Tutorial6,

        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,

        Level7,
        Level8,
        Level9,
        Level10,
        Level11,
        Level12,

        Level13,
        Level14,
        Level15,
        Level16,
        Level17,
        Level18,

        Chapter4Level1,
        Chapter4Level2,
        Chapter4Level3,
        Chapter4Level4,
        Chapter4Level5,
        Chapter4Level6,


        LevelExtra1,
        LevelExtra2,
        LevelExtra3,
        LevelExtra4,
        LevelExtra5,
        LevelExtra6,
        LevelExtra7
    }


    /// <summary>
    /// Previous and current levels, both starting at MainMenu; LoadLevel moves current into old
    /// before replacing it.
    /// </summary>
    static Level oldLvl = Level.MainMenu;
    static Level currentLvl = Level.MainMenu;
    /// <summary>
    /// Read by LoaderLevel.Start once EmptyScene is up, so it must be set before that scene loads.
    /// </summary>
    public static Level levelToLoad = Level.MainMenu;

    /// <summary>
    /// Derived from the previous level, so it is None after a menu.
    /// </summary>
    public static Chapter LastLoadedChapter { get { return GetChapterByLevel(oldLvl); } }
    public static Level LastLoadedLevel { get { return oldLvl; } }
    /// <summary>
    /// The setter changes the bookkeeping only; no scene loads.
    /// </summary>
    public static Level CurrentLoadedLevel { get { return currentLvl; } set { currentLvl = value; } }

    /// <summary>
    /// Overrides what LastLoadedLevel and LastLoadedChapter report without loading anything.
    /// </summary>
    public static void SetOldLevel(Level level) {
        oldLvl = level;
    }


    public static void LoadLevel(Level level) {
        LoadLevel((int)level);
    }

    /// <summary>
    /// The index is not range-checked. For example, LoadLevel(Level3) sets levelToLoad and
    /// currentLvl to 11 and moves the prior current level into oldLvl. The target scene itself is
    /// loaded later by LoaderLevel, not here.
    /// </summary>
    public static void LoadLevel(int index) {
        levelToLoad = (Level)index;

        oldLvl = currentLvl;
        currentLvl = (Level)index;

        // Sounds fade only when a SoundManager instance exists.
        if(SoundManager.current != null) {
            SoundManager.FadeOutAllSounds();
        }

        Application.LoadLevelAsync((int)Level.EmptyScene);
    }

    public static void LoadMainMenu() {
        LoadLevel((int)Level.MainMenu);
    }

    /// <summary>
    /// LevelExtra1 and LevelExtra2 depend only on star totals, above 25 and above 50. Other extra
    /// levels and menu entries map to no chapter case, leave maxOpenLevel at 0 and so return false.
    /// </summary>
    public static bool IsLevelUnlocked(Level level) {

        if (level == Level.LevelExtra1) {
            return StarScores.HasMoreStarsThan(25);
        }

        if (level == Level.LevelExtra2) {
            return StarScores.HasMoreStarsThan(50);
        }

        int maxOpenLevel = 0;
        switch(GetChapterByLevel(level)) {
        case Chapter.Chapter0:
            maxOpenLevel = Game.openLevelTUT;
            break;
        case Chapter.Chapter1:
            maxOpenLevel = Game.openLevelCH1;
            break;
        case Chapter.Chapter2:
            maxOpenLevel = Game.openLevelCH2;
            break;
        case Chapter.Chapter3:
            maxOpenLevel = Game.openLevelCH3;
            break;
        case Chapter.Chapter4:
            maxOpenLevel = Game.openLevelCH4;
            break;
        }

        // A chapter field of 0 means nothing is open there. Otherwise a level is open when its
        // value is at or below the field; for example, openLevelCH1 = 11 opens Level1 to Level3
        // (9–11).
        if (maxOpenLevel > 0 && maxOpenLevel >= (int)level)
            return true;

        return false;
    }

    /// <summary>
    /// Loads the level after the given one and, in chapters 1 to 4, first writes that next level's
    /// value into the finishing level's chapter field. Tutorial steps leave openLevelTUT untouched.
    /// Chapter4Level6, every extra level and any other entry return to the main menu.
    /// </summary>
    public static void LoadNextLevel(Level level) {
        switch (level) {
        case Loader.Level.Tutorial1:
            LoadLevel(Loader.Level.Tutorial2);
            break;
        case Loader.Level.Tutorial2:
            LoadLevel(Loader.Level.Tutorial3);
            break;
        case Loader.Level.Tutorial3:
            LoadLevel(Loader.Level.Tutorial4);
            break;
        case Loader.Level.Tutorial4:
            LoadLevel(Loader.Level.Tutorial5);
            break;
        case Loader.Level.Tutorial5:
            LoadLevel(Loader.Level.Tutorial6);
            break;
        case Loader.Level.Tutorial6:
            LoadLevel(Loader.Level.Level1);
            break;
        case Loader.Level.Level1:
            Game.openLevelCH1 = (int)Loader.Level.Level2;
            LoadLevel(Loader.Level.Level2);
            break;
        case Loader.Level.Level2:
            Game.openLevelCH1 = (int)Loader.Level.Level3;
            LoadLevel(Loader.Level.Level3);
            break;
        case Loader.Level.Level3:
            Game.openLevelCH1 = (int)Loader.Level.Level4;
            LoadLevel(Loader.Level.Level4);
            break;
        case Loader.Level.Level4:
            Game.openLevelCH1 = (int)Loader.Level.Level5;
            LoadLevel(Loader.Level.Level5);
            break;
        case Loader.Level.Level5:
            Game.openLevelCH1 = (int)Loader.Level.Level6;
            LoadLevel(Loader.Level.Level6);
            break;
        case Loader.Level.Level6:
            Game.openLevelCH1 = (int)Loader.Level.Level7;
            LoadLevel(Loader.Level.Level7);
            break;
        
        case Loader.Level.Level7:
            Game.openLevelCH2 = (int)Loader.Level.Level8;
            LoadLevel(Loader.Level.Level8);
            break;
        case Loader.Level.Level8:
            Game.openLevelCH2 = (int)Loader.Level.Level9;
            LoadLevel(Loader.Level.Level9);
            break;
        case Loader.Level.Level9:
            Game.openLevelCH2 = (int)Loader.Level.Level10;
            LoadLevel(Loader.Level.Level10);
            break;
        case Loader.Level.Level10:
            Game.openLevelCH2 = (int)Loader.Level.Level11;
            LoadLevel(Loader.Level.Level11);
            break;
        case Loader.Level.Level11:
            Game.openLevelCH2 = (int)Loader.Level.Level12;
            LoadLevel(Loader.Level.Level12);
            break;
        case Loader.Level.Level12:
            Game.openLevelCH2 = (int)Loader.Level.Level13;
            LoadLevel(Loader.Level.Level13);
            break;

        case Loader.Level.Level13:
            Game.openLevelCH3 = (int)Loader.Level.Level14;
            LoadLevel(Loader.Level.Level14);
            break;
        case Loader.Level.Level14:
            Game.openLevelCH3 = (int)Loader.Level.Level15;
            LoadLevel(Loader.Level.Level15);
            break;
        case Loader.Level.Level15:
            Game.openLevelCH3 = (int)Loader.Level.Level16;
            LoadLevel(Loader.Level.Level16);
            break;
        case Loader.Level.Level16:
            Game.openLevelCH3 = (int)Loader.Level.Level17;
            LoadLevel(Loader.Level.Level17);
            break;
        case Loader.Level.Level17:
            Game.openLevelCH3 = (int)Loader.Level.Level18;
            LoadLevel(Loader.Level.Level18);
            break;
        case Loader.Level.Level18:
            Game.openLevelCH3 = (int)Loader.Level.Chapter4Level1;
            LoadLevel(Loader.Level.Chapter4Level1);
            break;
        case Loader.Level.Chapter4Level1:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level2;
            LoadLevel(Loader.Level.Chapter4Level2);
            break;
        case Loader.Level.Chapter4Level2:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level3;
            LoadLevel(Loader.Level.Chapter4Level3);
            break;
        case Loader.Level.Chapter4Level3:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level4;
            LoadLevel(Loader.Level.Chapter4Level4);
            break;
        case Loader.Level.Chapter4Level4:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level5;
            LoadLevel(Loader.Level.Chapter4Level5);
            break;
        case Loader.Level.Chapter4Level5:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level6;
            LoadLevel(Loader.Level.Chapter4Level6);
            break;
        case Loader.Level.Chapter4Level6:
            LoadLevel((int)Loader.Level.MainMenu);
            break;
        case Loader.Level.LevelExtra1:
        case Loader.Level.LevelExtra2:
        case Loader.Level.LevelExtra3:
        case Loader.Level.LevelExtra4:
        case Loader.Level.LevelExtra5:
        case Loader.Level.LevelExtra6:
        case Loader.Level.LevelExtra7:
            LoadLevel((int)Loader.Level.MainMenu);
            break;
        default:
            LoadLevel((int)Loader.Level.MainMenu);
            break;
        }
    }

    /// <summary>
    /// Raises the chapter field to the next level without loading anything. Tutorial6, Level6,
    /// Level12, Level18, Chapter4Level6 and the extra levels have no case, so their fields stay as
    /// they are. The chapter-completion check below runs for every level.
    /// </summary>
    public static void UnlockNextLevel(Level level)
    {
        Debug.LogWarning("UnlockNextLevel: " + level.ToString());
        Debug.LogWarning("UnlockNext level: " + (int)level);
        switch (level) {
        case Loader.Level.Tutorial1:
            Game.openLevelTUT = (int)Loader.Level.Tutorial2;
            break;
        case Loader.Level.Tutorial2:
            Game.openLevelTUT = (int)Loader.Level.Tutorial3;
            break;
        case Loader.Level.Tutorial3:
            Game.openLevelTUT = (int)Loader.Level.Tutorial4;
            break;
        case Loader.Level.Tutorial4:
            Game.openLevelTUT = (int)Loader.Level.Tutorial5;
            break;
        case Loader.Level.Tutorial5:
            Game.openLevelTUT = (int)Loader.Level.Tutorial6;
            break;
        case Loader.Level.Level1:
            Game.openLevelCH1 = (int)Loader.Level.Level2;
            break;
        case Loader.Level.Level2:
            Game.openLevelCH1 = (int)Loader.Level.Level3;
            break;
        case Loader.Level.Level3:
            Game.openLevelCH1 = (int)Loader.Level.Level4;
            break;
        case Loader.Level.Level4:
            Game.openLevelCH1 = (int)Loader.Level.Level5;
            break;
        case Loader.Level.Level5:
            Game.openLevelCH1 = (int)Loader.Level.Level6;
            break;
        case Loader.Level.Level7:
            Game.openLevelCH2 = (int)Loader.Level.Level8;
            break;
        case Loader.Level.Level8:
            Game.openLevelCH2 = (int)Loader.Level.Level9;
            break;
        case Loader.Level.Level9:
            Game.openLevelCH2 = (int)Loader.Level.Level10;
            break;
        case Loader.Level.Level10:
            Game.openLevelCH2 = (int)Loader.Level.Level11;
            break;
        case Loader.Level.Level11:
            Game.openLevelCH2 = (int)Loader.Level.Level12;
            break;
        case Loader.Level.Level13:
            Game.openLevelCH3 = (int)Loader.Level.Level14;
            break;
        case Loader.Level.Level14:
            Game.openLevelCH3 = (int)Loader.Level.Level15;
            break;
        case Loader.Level.Level15:
            Game.openLevelCH3 = (int)Loader.Level.Level16;
            break;
        case Loader.Level.Level16:
            Game.openLevelCH3 = (int)Loader.Level.Level17;
            break;
        case Loader.Level.Level17:
            Game.openLevelCH3 = (int)Loader.Level.Level18;
            break;
        case Loader.Level.Chapter4Level1:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level2;
            break;
        case Loader.Level.Chapter4Level2:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level3;
            break;
        case Loader.Level.Chapter4Level3:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level4;
            break;
        case Loader.Level.Chapter4Level4:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level5;
            break;
        case Loader.Level.Chapter4Level5:
            Game.openLevelCH4 = (int)Loader.Level.Chapter4Level6;
            break;
        }

        // Sums the stars across the chapter's level list; chapter None yields an empty list and a
        // sum of 0.
        List<Level> allLevels = GetLevelsByChapter(GetChapterByLevel(level));
        int sum = 0;
        foreach (var lvl in allLevels) {
            sum += StarScores.GetStarsOfLevel(lvl);
        }
        // For example, 3+3+2+1+0+0 = 9 stars in Chapter1 sets openLevelCH2 to 15 (Level7).
        // Chapter4, ChapterExtra and None have no case, so nothing further opens from them.
        if (sum >= 9) {
            switch (GetChapterByLevel(level)) {
            case Chapter.Chapter0:
                Game.openLevelCH1 = (int)Loader.Level.Level1;
                Debug.Log("Unlock chapter 1!");
                break;
            case Chapter.Chapter1:

                Game.openLevelCH2 = (int)Loader.Level.Level7;
                Debug.Log("Unlock chapter 2!");
                break;
            case Chapter.Chapter2:
                Game.openLevelCH3 = (int)Loader.Level.Level13;
                Debug.Log("Unlock chapter 3!");
                break;
            case Chapter.Chapter3:
                Game.openLevelCH4 = (int)Loader.Level.Chapter4Level1;
                Debug.Log("Unlock chapter 4!");
                break;
            }
        }
    }

    /// <summary>
    /// True for tutorials, chapter levels and all seven extra levels; false for Intro, MainMenu and
    /// EmptyScene.
    /// </summary>
    public static bool IsRealLevel(Level level) {
        switch (level) {
        case Loader.Level.Tutorial1:
        case Loader.Level.Tutorial2:
        case Loader.Level.Tutorial3:
        case Loader.Level.Tutorial4:
        case Loader.Level.Tutorial5:
        case Loader.Level.Tutorial6:
        case Loader.Level.Level1:
        case Loader.Level.Level2:
        case Loader.Level.Level3:
        case Loader.Level.Level4:
        case Loader.Level.Level5:
        case Loader.Level.Level6:
        case Loader.Level.Level7:
        case Loader.Level.Level8:
        case Loader.Level.Level9:
        case Loader.Level.Level10:
        case Loader.Level.Level11:
        case Loader.Level.Level12:
        case Loader.Level.Level13:
        case Loader.Level.Level14:
        case Loader.Level.Level15:
        case Loader.Level.Level16:
        case Loader.Level.Level17:
        case Loader.Level.Level18:

        case Loader.Level.Chapter4Level1:
        case Loader.Level.Chapter4Level2:
        case Loader.Level.Chapter4Level3:
        case Loader.Level.Chapter4Level4:
        case Loader.Level.Chapter4Level5:
        case Loader.Level.Chapter4Level6:

        case Loader.Level.LevelExtra1:
        case Loader.Level.LevelExtra2:
        case Loader.Level.LevelExtra3:
        case Loader.Level.LevelExtra4:
        case Loader.Level.LevelExtra5:
        case Loader.Level.LevelExtra6:
        case Loader.Level.LevelExtra7:
            return true;
        }
        return false;
    }

    /// <summary>
    /// Chapter0 gives 0 and ChapterExtra gives 5. None and any other value also return 0, which
    /// matches Chapter0.
    /// </summary>
    public static int GetChapterNumber(Chapter chapter) {
        switch (chapter) {
        case Chapter.Chapter0:
            return 0;
        case Chapter.Chapter1:
            return 1;
        case Chapter.Chapter2:
            return 2;
        case Chapter.Chapter3:
            return 3;
        case Chapter.Chapter4:
            return 4;
        case Chapter.ChapterExtra:
            return 5;
        }

        return 0;
    }

    /// <summary>
    /// Gives the 1-based position within a chapter; for example, Level9 gives 3. LevelExtra7 and
    /// non-level entries return 0.
    /// </summary>
    public static int GetLevelNumber(Level level) {
        switch (level) {
        case Loader.Level.Tutorial1:
        case Loader.Level.Level1:
        case Loader.Level.Level7:
        case Loader.Level.Level13:
        case Loader.Level.Chapter4Level1:

        case Loader.Level.LevelExtra1:
            return 1;
        case Loader.Level.Tutorial2:
        case Loader.Level.Level2:
        case Loader.Level.Level8:
        case Loader.Level.Level14:
        case Loader.Level.Chapter4Level2:

        case Loader.Level.LevelExtra2:
            return 2;
        case Loader.Level.Tutorial3:
        case Loader.Level.Level3:
        case Loader.Level.Level9:
        case Loader.Level.Level15:
        case Loader.Level.Chapter4Level3:

        case Loader.Level.LevelExtra3:
            return 3;
        case Loader.Level.Tutorial4:
        case Loader.Level.Level4:
        case Loader.Level.Level10:
        case Loader.Level.Level16:
        case Loader.Level.Chapter4Level4:

        case Loader.Level.LevelExtra4:
            return 4;
        case Loader.Level.Tutorial5:
        case Loader.Level.Level5:
        case Loader.Level.Level11:
        case Loader.Level.Level17:
        case Loader.Level.Chapter4Level5:

        case Loader.Level.LevelExtra5:
            return 5;
        case Loader.Level.Tutorial6:
        case Loader.Level.Level6:
        case Loader.Level.Level12:
        case Loader.Level.Level18:
        case Loader.Level.Chapter4Level6:

        case Loader.Level.LevelExtra6:
            return 6;
        }

        return 0;
    }


    /// <summary>
    /// Returns a new list on each call, in play order. ChapterExtra lists LevelExtra1 to
    /// LevelExtra6, and None or any other value gives an empty list.
    /// </summary>
    public static List<Level> GetLevelsByChapter(Chapter c) {
        List<Level> result = new List<Level>();
        switch(c) {
        case Chapter.Chapter0:
            result.Add(Level.Tutorial1);
            result.Add(Level.Tutorial2);
            result.Add(Level.Tutorial3);
            result.Add(Level.Tutorial4);
            result.Add(Level.Tutorial5);
            result.Add(Level.Tutorial6);
            return result;
        case Chapter.Chapter1:
            result.Add(Level.Level1);
            result.Add(Level.Level2);
            result.Add(Level.Level3);
            result.Add(Level.Level4);
            result.Add(Level.Level5);
            result.Add(Level.Level6);
            return result;
        case Chapter.Chapter2:
            result.Add(Level.Level7);
            result.Add(Level.Level8);
            result.Add(Level.Level9);
            result.Add(Level.Level10);
            result.Add(Level.Level11);
            result.Add(Level.Level12);
            return result;
        case Chapter.Chapter3:
            result.Add(Level.Level13);
            result.Add(Level.Level14);
            result.Add(Level.Level15);
            result.Add(Level.Level16);
            result.Add(Level.Level17);
            result.Add(Level.Level18);
            return result;
        case Chapter.Chapter4:
            result.Add(Level.Chapter4Level1);
            result.Add(Level.Chapter4Level2);
            result.Add(Level.Chapter4Level3);
            result.Add(Level.Chapter4Level4);
            result.Add(Level.Chapter4Level5);
            result.Add(Level.Chapter4Level6);
            return result;
        case Chapter.ChapterExtra:
            result.Add(Level.LevelExtra1);
            result.Add(Level.LevelExtra2);
            result.Add(Level.LevelExtra3);
            result.Add(Level.LevelExtra4);
            result.Add(Level.LevelExtra5);
            result.Add(Level.LevelExtra6);
            return result;
        }
        return result;
    }

    /// <summary>
    /// Maps every tutorial, chapter and extra level, LevelExtra7 included, to its chapter; Intro,
    /// MainMenu and EmptyScene give None.
    /// </summary>
    public static Chapter GetChapterByLevel(Level level) {
        switch (level) {
        case Loader.Level.Tutorial1:
        case Loader.Level.Tutorial2:
        case Loader.Level.Tutorial3:
        case Loader.Level.Tutorial4:
        case Loader.Level.Tutorial5:
        case Loader.Level.Tutorial6:
            return Chapter.Chapter0;
        case Loader.Level.Level1:
        case Loader.Level.Level2:
        case Loader.Level.Level3:
        case Loader.Level.Level4:
        case Loader.Level.Level5:
        case Loader.Level.Level6:
            return Chapter.Chapter1;
        case Loader.Level.Level7:
        case Loader.Level.Level8:
        case Loader.Level.Level9:
        case Loader.Level.Level10:
        case Loader.Level.Level11:
        case Loader.Level.Level12:
            return Chapter.Chapter2;
        case Loader.Level.Level13:
        case Loader.Level.Level14:
        case Loader.Level.Level15:
        case Loader.Level.Level16:
        case Loader.Level.Level17:
        case Loader.Level.Level18:
            return Chapter.Chapter3;
        case Loader.Level.Chapter4Level1:
        case Loader.Level.Chapter4Level2:
        case Loader.Level.Chapter4Level3:
        case Loader.Level.Chapter4Level4:
        case Loader.Level.Chapter4Level5:
        case Loader.Level.Chapter4Level6:

            return Chapter.Chapter4;

        case Loader.Level.LevelExtra1:
        case Loader.Level.LevelExtra2:
        case Loader.Level.LevelExtra3:
        case Loader.Level.LevelExtra4:
        case Loader.Level.LevelExtra5:
        case Loader.Level.LevelExtra6:
        case Loader.Level.LevelExtra7:
            return Chapter.ChapterExtra;
        }
        return Chapter.None;
    }
}
