// Replacement for the localisation plug-in: English texts from Data/Language.txt (KEY=text a line).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Language
{
	static Dictionary<string, string> texts;

	/// <summary>The text for key; an unknown key comes back unchanged.</summary>
	public static string Get(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Data", "Language.txt")))
			{
				int i = line.IndexOf('=');
				if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
			}
		}
		string text;
		return key != null && texts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>The localised asset of that name (Resources "Languages/Assets/EN/name"), or null.</summary>
	public static Object GetAsset(string name)
	{
		return Resources.Load("Languages/Assets/EN/" + name);
	}
}
