/*
 * Keeps one object alive across scene loads. It accumulates total playtime and holds the
 * first-launch, first-fail and first-quit flags, which it restores from whether SecurePlayerPrefs
 * keys exist. It also creates the FlurryEventTracker instance. It answers per-level first-win and
 * first-fail queries from the keys that tracker writes.
 */
using UnityEngine;

public class PersistentData : MonoBehaviour
{
	private static PersistentData instance = null;
	
	public FlurryEventTracker flurryEventTracker;
	private float timeSinceLastRecorded = 0.0f;
	
	public bool hasLaunchedLevelBefore = false;
	public bool hasFailedBefore = false;
	public bool hasQuitBefore = false;
	
	public static PersistentData current
	{
		get
		{
			// Reading current before any instance exists creates a GameObject. AddComponent runs
			// Awake at once, and Awake sets instance and marks the object persistent.
			if (instance == null)
			{
				GameObject go = new GameObject("PersistentData");
				instance = go.AddComponent<PersistentData>();
			}
			
			return instance;
		}
	}
	
	public float totalTimeSpent
	{
		get; private set;
	}
	
	void Awake()
	{
		instance = this;
		
		DontDestroyOnLoad (gameObject);
		
		flurryEventTracker = ScriptableObject.CreateInstance<FlurryEventTracker>();

		if(SecurePlayerPrefs.HasKey("TotalPlayTime"))
		{
			totalTimeSpent = SecurePlayerPrefs.GetInt("TotalPlayTime");
		}
		else
		{
			SecurePlayerPrefs.SetInt("TotalPlayTime", 0);
			totalTimeSpent = 0;
		}
		
		if(SecurePlayerPrefs.HasKey("HasLaunchedLevelBefore"))
		{
			hasLaunchedLevelBefore = true;
		}
		else
		{
			hasLaunchedLevelBefore = false;
		}
		
		if (SecurePlayerPrefs.HasKey("HasFailedBefore"))
		{
			hasFailedBefore = true;
		}
		else
		{
			hasFailedBefore = false;
		}

		if (SecurePlayerPrefs.HasKey("HasQuitBefore"))
		{
			hasQuitBefore = true;
		}
		else
		{
			hasQuitBefore = false;
		}
	}
	
	void Update()
	{
		// Update Time
		totalTimeSpent += Time.deltaTime;
		timeSinceLastRecorded += Time.deltaTime;
		
		// Playtime is written after more than 10 seconds have passed, truncated to whole seconds.
		// Up to that much time since the last write is not yet stored.
		if(timeSinceLastRecorded > 10.0f)
		{
			SecurePlayerPrefs.SetInt("TotalPlayTime", (int)totalTimeSpent);
			timeSinceLastRecorded = 0.0f;
		}
	}
	
	public bool IsFirstWin(string levelName){
		if (SecurePlayerPrefs.HasKey("HasWon " + levelName))
			return false;
		else
			return true;
	}
	
	public bool IsFirstFail(string levelName){
		if (SecurePlayerPrefs.HasKey("HasFailed " + levelName))
			return false;
		else
			return true;
	}
}
