using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// PlayerPrefs-style store, one save file per profile in dataFolder ("name.sav"), one line per key:
/// type, key, value and a hash of the three with a fixed salt, tab separated. Set marks the store
/// changed; Save writes it to the temp file "name.tmp"; ReleaseTempFile commits the temp file over
/// the save file. Loading reads the temp file when one is left, else the save file, and drops a line
/// whose hash does not match, reporting it through onFailedToVerifyData. The last used profile is
/// kept in "profile.txt".
/// </summary>
public static class SecurePlayerPrefs
{
	public static string dataFolder = "saves";

	public static event Action<string, string> onFailedToVerifyData;
	public static event Action<string, string> onFailedToLoadFromFile;
	public static event Action<string, string> onFailedToSaveToFile;
	public static event Action<string, string> onFailedToCreateTempFile;

	const string DEFAULT_PROFILE = "Player";
	const string LAST_PROFILE_FILE = "profile.txt";
	const string SAVE_EXT = ".sav";
	const string TEMP_EXT = ".tmp";
	const string SALT = "SecurePlayerPrefs.salt.1";

	static Dictionary<string, object> values = new Dictionary<string, object>();

	public static bool HasChanged { get; private set; }

	static string selected = DEFAULT_PROFILE;

	public static string saveFileName {
		get { return selected; }
		private set { selected = value; }
	}

	public static string SelectedProfile {
		get { return saveFileName; }
	}

	static string SavePath(string profile) { return Path.Combine(dataFolder, profile + SAVE_EXT); }
	static string TempPath(string profile) { return Path.Combine(dataFolder, profile + TEMP_EXT); }

	public static bool HasKey(string key) { return values.ContainsKey(key); }

	public static int GetInt(string key) { return GetInt(key, 0); }

	public static int GetInt(string key, int defaultValue)
	{
		object v;
		return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
	}

	public static float GetFloat(string key)
	{
		object v;
		return values.TryGetValue(key, out v) && v is float ? (float)v : 0f;
	}

	/// <summary>
	/// A missing key reads "", never null.
	/// </summary>
	public static string GetString(string key)
	{
		object v;
		return values.TryGetValue(key, out v) && v is string ? (string)v : "";
	}

	public static void SetInt(string key, int value) { Set(key, value); }
	public static void SetFloat(string key, float value) { Set(key, value); }
	public static void SetString(string key, string value) { Set(key, value); }

	static void Set(string key, object value)
	{
		values[key] = value;
		HasChanged = true;
	}

	public static void DeleteKey(string key)
	{
		values.Remove(key);
		HasChanged = true;
	}

	public static void DeleteAll()
	{
		values.Clear();
		HasChanged = true;
	}

	/// <summary>
	/// Makes the selected profile the one named in the last-profile file (DEFAULT_PROFILE when there
	/// is none) and loads its values.
	/// </summary>
	public static void LoadLastUsedProfile()
	{
		string path = Path.Combine(dataFolder, LAST_PROFILE_FILE);
		saveFileName = File.Exists(path) ? File.ReadAllText(path) : DEFAULT_PROFILE;
		Load();
	}

	/// <summary>
	/// Writes the selected profile's save file if it has none yet, so the profile is listed.
	/// </summary>
	public static void Init()
	{
		if (!File.Exists(SavePath(saveFileName)))
			Write(SavePath(saveFileName), onFailedToSaveToFile);
	}

	public static void Save()
	{
		HasChanged = false;
		Write(TempPath(saveFileName), onFailedToCreateTempFile);
	}

	public static void ReleaseTempFile()
	{
		if (!File.Exists(TempPath(saveFileName)))
			return;
		try
		{
			File.Delete(SavePath(saveFileName));
			File.Move(TempPath(saveFileName), SavePath(saveFileName));
		}
		catch (Exception e)
		{
			Raise(onFailedToSaveToFile, e.Message, SavePath(saveFileName));
		}
	}

	/// <summary>
	/// Writes pending changes now and commits them to the save file.
	/// </summary>
	public static void ForceReleaseTempFile()
	{
		if (HasChanged)
			Save();
		ReleaseTempFile();
	}

	public static List<string> GetProfiles()
	{
		List<string> profiles = new List<string>();
		if (Directory.Exists(dataFolder))
		{
			foreach (string file in Directory.GetFiles(dataFolder, "*" + SAVE_EXT))
				profiles.Add(Path.GetFileNameWithoutExtension(file));
		}
		profiles.Sort();
		return profiles;
	}

	/// <summary>
	/// Creates an empty profile and makes it the selected one; false for an empty or taken name.
	/// </summary>
	public static bool CreateProfile(string name)
	{
		if (string.IsNullOrEmpty(name) || GetProfiles().Contains(name))
			return false;
		ChangeProfile(name);
		Init();
		return true;
	}

	/// <summary>
	/// The selected profile cannot be deleted.
	/// </summary>
	public static bool DeleteProfile(string name)
	{
		if (name == saveFileName)
			return false;
		File.Delete(SavePath(name));
		File.Delete(TempPath(name));
		return true;
	}

	/// <summary>
	/// Commits the current profile, then selects and loads the named one and remembers it as the
	/// last used.
	/// </summary>
	public static void ChangeProfile(string name)
	{
		ForceReleaseTempFile();
		saveFileName = name;
		try
		{
			Directory.CreateDirectory(dataFolder);
			File.WriteAllText(Path.Combine(dataFolder, LAST_PROFILE_FILE), name);
		}
		catch (Exception e)
		{
			Raise(onFailedToSaveToFile, e.Message, Path.Combine(dataFolder, LAST_PROFILE_FILE));
		}
		Load();
	}

	static void Load()
	{
		values.Clear();
		HasChanged = false;
		string path = File.Exists(TempPath(saveFileName)) ? TempPath(saveFileName) : SavePath(saveFileName);
		if (!File.Exists(path))
			return;

		string[] lines;
		try
		{
			lines = File.ReadAllLines(path);
		}
		catch (Exception e)
		{
			Raise(onFailedToLoadFromFile, e.Message, path);
			return;
		}

		foreach (string line in lines)
		{
			string[] f = line.Split('\t');
			if (f.Length == 4 && f[3] == Hash(f[0], f[1], f[2]))
			{
				if (f[0] == "int")
					values[f[1]] = int.Parse(f[2], CultureInfo.InvariantCulture);
				else if (f[0] == "float")
					values[f[1]] = float.Parse(f[2], CultureInfo.InvariantCulture);
				else
					values[f[1]] = f[2];
			}
			else
			{
				Raise(onFailedToVerifyData, f.Length > 1 ? f[1] : line, f.Length > 2 ? f[2] : "");
			}
		}
	}

	static void Write(string path, Action<string, string> onFailed)
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, object> pair in values)
		{
			string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
			string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			text.Append(type + "\t" + pair.Key + "\t" + value + "\t" + Hash(type, pair.Key, value) + "\n");
		}

		try
		{
			Directory.CreateDirectory(dataFolder);
			File.WriteAllText(path, text.ToString());
		}
		catch (Exception e)
		{
			Raise(onFailed, e.Message, path);
		}
	}

	static string Hash(string type, string key, string value)
	{
		byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(type + "\t" + key + "\t" + value + SALT));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash)
			hex.Append(b.ToString("X2"));
		return hex.ToString();
	}

	static void Raise(Action<string, string> handler, string a, string b)
	{
		if (handler != null)
			handler(a, b);
	}
}
