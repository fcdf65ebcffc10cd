/*
 * Holds the selected mode, level and difficulty in static fields, and exposes saved progress as
 * static properties backed by SecurePlayerPrefs keys. Each getter returns a default when its key
 * is missing. Setting the level feeds per-chapter unlock values that can only grow. Weapon
 * ownership and ammo counts are stored as semicolon-separated integer lists: each read unpacks the
 * list and each write repacks it, so a changed list persists only once it is assigned back.
 * ResetSavedGame clears the run state but keeps unlocks, the arsenal and the liked value.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Game {
	public enum Mode{
		StoryMode,
		LevelPlay,
		ARCADE,
		QuickBattle
	}
	
	public enum Difficulty {
		Easy,
		Normal,
		Hard
	}
	
	public static Mode selectedMode;
	public static Loader.Level selectedLevel;
	public static Difficulty selectedDifficulty;
	public static float fps;
	
	public static event System.Action onArsenalUpdated;
	
	const string SEPARATOR 		= ";";
	const string MODE 			= "Mode";
	const string LEVEL         	= "Level";
	
	const string OPEN_LEVEL_TUT	= "OpenLevel_TUT";
	const string OPEN_LEVEL_CH1	= "OpenLevel_CH1";
	const string OPEN_LEVEL_CH2	= "OpenLevel_CH2";
	const string OPEN_LEVEL_CH3	= "OpenLevel_CH3";
	const string OPEN_LEVEL_CH4	= "OpenLevel_CH4";
		
	const string DIFFICULTY    	= "Difficulty";
	const string ARSENAL       	= "Arsenal";	
	const string AMMOS          = "Ammos";
	const string SCORE          = "Score";
	const string MULTIPLIER     = "Multiplier";
	const string LIKED			= "Liked";
	
	/// <summary>
	/// Only a stored level above 9 counts as a resumable save. With no stored level the getter
	/// returns 1, so a fresh profile never resumes.
	/// </summary>
	public static bool resumeSavedGame {
		get { return level > 9 ? true : false; }
	}
	
	public static int mode {
		get { return SecurePlayerPrefs.HasKey(MODE) ? SecurePlayerPrefs.GetInt(MODE) : 0; }
		set { SecurePlayerPrefs.SetInt(MODE, value); }
	}
	
	public static int level {
		get { return SecurePlayerPrefs.HasKey(LEVEL) ? SecurePlayerPrefs.GetInt(LEVEL) : 1; }
		set 
		{ 
			SecurePlayerPrefs.SetInt(LEVEL, value);

			// The tests run in order and the first match wins. With openLevelCH1 at 10, setting 12
			// raises it to 12. With openLevelCH1 at 14, setting 18 fails the upper bound of the
			// first test and raises openLevelCH2 instead. Values above 20 can only raise
			// openLevelCH3.
			if (value > openLevelCH1 && value <= 14)
			{
				openLevelCH1 = value;
			}
			else
			if (value > openLevelCH2 && value <= 20)
			{
				openLevelCH2 = value;
			}
			else
			if (value > openLevelCH3)
			{
				openLevelCH3 = value;
			}
		}
	}
	
	public static int openLevelTUT {
		get { return SecurePlayerPrefs.HasKey(OPEN_LEVEL_TUT) ? SecurePlayerPrefs.GetInt(OPEN_LEVEL_TUT) : 1; }
		set 
		{ 
			// Each openLevel setter ignores values that are not above the stored one, so unlock
			// progress never decreases.
			if (value > openLevelTUT)
			{
				SecurePlayerPrefs.SetInt(OPEN_LEVEL_TUT, value);
			}
		}
	}
	
	public static int openLevelCH1 {
		get { return SecurePlayerPrefs.HasKey(OPEN_LEVEL_CH1) ? SecurePlayerPrefs.GetInt(OPEN_LEVEL_CH1) : 1; }
		set 
		{ 
			if (value > openLevelCH1)
			{
				SecurePlayerPrefs.SetInt(OPEN_LEVEL_CH1, value);
			}
		}
	}
	
	public static int openLevelCH2 {
		get { return SecurePlayerPrefs.HasKey(OPEN_LEVEL_CH2) ? SecurePlayerPrefs.GetInt(OPEN_LEVEL_CH2) : 1; }
		set 
		{ 
			if (value > openLevelCH2)
			{
				SecurePlayerPrefs.SetInt(OPEN_LEVEL_CH2, value);
			}
		}
	}
	public static int openLevelCH3 {
		get { return SecurePlayerPrefs.HasKey(OPEN_LEVEL_CH3) ? SecurePlayerPrefs.GetInt(OPEN_LEVEL_CH3) : 1; }
		set 
		{ 
			if (value > openLevelCH3)
			{
				SecurePlayerPrefs.SetInt(OPEN_LEVEL_CH3, value);
			}
		}
	}
	
	public static int openLevelCH4 {
		get { return SecurePlayerPrefs.HasKey(OPEN_LEVEL_CH4) ? SecurePlayerPrefs.GetInt(OPEN_LEVEL_CH4) : 1; }
		set 
		{ 
			if (value > openLevelCH4)
			{
				SecurePlayerPrefs.SetInt(OPEN_LEVEL_CH4, value);
			}
		}
	}
	
	public static int scores {
		get { return SecurePlayerPrefs.HasKey(SCORE) ? SecurePlayerPrefs.GetInt(SCORE) : 0; }
		set { SecurePlayerPrefs.SetInt(SCORE, value); }
	}
	
	public static int multiplier {
		get { return SecurePlayerPrefs.HasKey(MULTIPLIER) ? SecurePlayerPrefs.GetInt(MULTIPLIER) : 1; }
		set { SecurePlayerPrefs.SetInt(MULTIPLIER, value); }
	}
	
	public static int difficulty {
		get { return SecurePlayerPrefs.HasKey(DIFFICULTY) ? SecurePlayerPrefs.GetInt(DIFFICULTY) : 0 ; }
		set { SecurePlayerPrefs.SetInt(DIFFICULTY, value); }
	}
	
	public static int liked {
		get { return SecurePlayerPrefs.HasKey(LIKED) ? SecurePlayerPrefs.GetInt(LIKED) : 0; }
		set { SecurePlayerPrefs.SetInt(LIKED, value); }
	}
	
	public static bool pause {
		// Any time scale other than exactly 1 reads as paused. Setting the property only switches
		// the scale between 0 and 1.
		get { return Time.timeScale == 1.0f ? false : true;	}
		set { Time.timeScale = value ? 0.0f : 1.0f; }
	}
	
	public static List<int> arsenal {
		// Every access parses a fresh list from storage, so editing the returned list changes
		// nothing until it is assigned back.
		get { return UnPackStringToList(SecurePlayerPrefs.GetString(ARSENAL)); }
		set { SecurePlayerPrefs.SetString(ARSENAL, PackListToString(value)); }
	}
	
	public static List<int> ammos {
		get { return UnPackStringToList(SecurePlayerPrefs.GetString(AMMOS)); }
		set { SecurePlayerPrefs.SetString(AMMOS, PackListToString(value)); }
	}
	
	/// <summary>
	/// Example: with a stored "1", MountArsenal(3) pads the list to [1,0,0,0], sets the last slot
	/// to give [1,0,0,1], and stores "1;0;0;1". Listeners are notified only after the save.
	/// </summary>
	public static void MountArsenal(int index) {
		List<int> list = arsenal;
		
		while(list.Count <= index) 
			list.Add(0);
		
		list[index] = 1;
		
		arsenal = list;
		
		if(onArsenalUpdated != null)
			onArsenalUpdated();
	}
	
	public static List<int> UnPackStringToList(string str) {
		List<int> values = new List<int>();

		// An empty string splits into one empty item, which becomes 0, so an empty store unpacks
		// to [0]. A non-numeric item makes int.Parse throw.
		string[] items = str.Split(char.Parse(SEPARATOR));
		foreach(string str_item in items) {
			values.Add(str_item != string.Empty ? int.Parse(str_item) : 0);
		}

		return values;
	}
	
	private static string PackListToString(List<int> list) {
		List<string> items = new List<string>();
		
		foreach(int item in list)
			items.Add(item.ToString());
		
		// [1,0,1] packs to "1;0;1", and an empty list packs to an empty string.
		return string.Join(SEPARATOR, items.ToArray());
	}
	
	public static void KeyboardFix() {
	}
	
	/// <summary>
	/// The arsenal, liked and openLevel keys are not deleted, so owned weapons and chapter unlocks
	/// survive a reset.
	/// </summary>
	public static void ResetSavedGame() {
		SecurePlayerPrefs.DeleteKey(MODE);
		SecurePlayerPrefs.DeleteKey(LEVEL);
		SecurePlayerPrefs.DeleteKey(SCORE);
		SecurePlayerPrefs.DeleteKey(MULTIPLIER);
		SecurePlayerPrefs.DeleteKey(DIFFICULTY);
		SecurePlayerPrefs.DeleteKey(AMMOS);
	}
}
