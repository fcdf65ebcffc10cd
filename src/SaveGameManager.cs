/*
 * On Awake, loads the SecurePlayerPrefs profile and fills in default ammo slots. Update then
 * writes pending changes to storage at most once every 5 seconds. The object persists across scene
 * loads and logs each storage failure event it subscribes to. OnDestroy removes those handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveGameManager : MonoBehaviour
{
	private float nextSaveTime = 0.0f;
	
	void Update()
	{
		// realtimeSinceStartup ignores Time.timeScale, so saving continues while Game.pause has
		// set the time scale to 0.
		if(Time.realtimeSinceStartup > nextSaveTime)
		{
			if(SecurePlayerPrefs.HasChanged)
			{
				SecurePlayerPrefs.Save();
			}
			
			nextSaveTime = Time.realtimeSinceStartup + 5;
		}
	}
	
	void Awake()
	{
		SecurePlayerPrefs.onFailedToVerifyData += OnSecurePlayerPrefsFailedToVerify;
		SecurePlayerPrefs.onFailedToLoadFromFile += OnSecurePlayerPrefsFailedToLoadFromFile;
		SecurePlayerPrefs.onFailedToSaveToFile += OnSecurePlayerPrefsFailedToSaveToFile;
		SecurePlayerPrefs.onFailedToCreateTempFile += OnSecurePlayerPrefsFailedToCreateTempFile;
		
		// Loading and initialising come first because CheckDefaults reads and writes Game.ammos
		// through SecurePlayerPrefs.
		SecurePlayerPrefs.LoadLastUsedProfile();
		SecurePlayerPrefs.Init();

		CheckDefaults();

		DontDestroyOnLoad(gameObject);
	}

	public static void CheckDefaults() {
		List<int> ammo = Game.ammos;

		// Pads the list to 12 entries and leaves existing ones alone. The first two slots default
		// to -1 and the rest to 0. A stored "5" becomes 5, -1, then ten zeros.
		for(int i = 0; i <= 11; i++) {
			if(ammo == null) 
				ammo = new List<int>();

			if(ammo.Count <= i)
			{
				if(i < 2)
					ammo.Add(-1);
				else
					ammo.Add(0);
			}
		}

		Game.ammos = ammo;
	}
	
	void OnDestroy()
	{
		SecurePlayerPrefs.onFailedToVerifyData -= OnSecurePlayerPrefsFailedToVerify;
		SecurePlayerPrefs.onFailedToLoadFromFile -= OnSecurePlayerPrefsFailedToLoadFromFile;
		SecurePlayerPrefs.onFailedToSaveToFile -= OnSecurePlayerPrefsFailedToSaveToFile;
		SecurePlayerPrefs.onFailedToCreateTempFile -= OnSecurePlayerPrefsFailedToCreateTempFile;
	}
	
	private void OnSecurePlayerPrefsFailedToVerify(string key, string val)
	{
		Debug.Log("OnSecurePlayerPrefsFailedToVerify " + key + ": [" + val + "]");
	}
	
	private void OnSecurePlayerPrefsFailedToLoadFromFile(string msg, string filePath)
	{
		Debug.Log("OnSecurePlayerPrefsFailedToLoadFromFile " + msg + ": " + filePath);
	}
	
	private void OnSecurePlayerPrefsFailedToSaveToFile(string msg, string filePath)
	{
		Debug.Log("OnSecurePlayerPrefsFailedToSaveToFile " + msg + ": " + filePath);
	}
	
	private void OnSecurePlayerPrefsFailedToCreateTempFile(string msg, string filePath)
	{
		Debug.Log("OnSecurePlayerPrefsFailedToCreateTempFile " + msg + ": " + filePath);
	}
}
