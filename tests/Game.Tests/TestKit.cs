// Shared test helper: a fresh save folder and game state, the host's scenes, and host commands run as the exe runs them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestKit
{
	/// <summary>
	/// A first launch: the last run is torn down, the save store points at a new empty folder, and the loader is
	/// back at its start.
	/// </summary>
	public static void Fresh()
	{
		TearDown();
		SecurePlayerPrefs.dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		SecurePlayerPrefs.LoadLastUsedProfile();
		Loader.SetOldLevel(Loader.Level.MainMenu);
		Loader.CurrentLoadedLevel = Loader.Level.MainMenu;
		Loader.levelToLoad = Loader.Level.MainMenu;
	}

	/// <summary>Values a previous session left in the save file.</summary>
	public static void Saved(params (string key, int value)[] prefs)
	{
		foreach (var p in prefs) SecurePlayerPrefs.SetInt(p.key, p.value);
		SecurePlayerPrefs.ForceReleaseTempFile();
	}

	/// <summary>Starts the host at scene (a restart, if one runs) and runs the script's commands; returns all it printed.</summary>
	public static string Run(int scene, string script)
	{
		TearDown();
		return Then(script, () => Commands.Start(scene));
	}

	/// <summary>Destroys the running scenes' objects, so they leave the game's static events as on quitting.</summary>
	static void TearDown()
	{
		foreach (GameObject go in Engine.SceneObjects.ToList())
			if (go.transform.parent == null) UnityEngine.Object.Destroy(go);
		Engine.Step();
	}

	/// <summary>Runs the game on, a quarter second at a time, until done; fails if that takes more than seconds.</summary>
	public static void WaitFor(Func<bool> done, float seconds)
	{
		bool met = done();
		for (float t = 0f; t < seconds && !met; t += 0.25f)
		{
			Then("wait 0.25");
			met = done();
		}
		Assert.True(met);
	}

	/// <summary>Sinks every enemy afloat each second, as a volley would, until the win is under way; returns what the screen showed.</summary>
	public static string SinkAll()
	{
		string o = "";
		for (int i = 0; i < 300 && !Scenario.current.IsFinished && !o.Contains("Victory!"); i++)
		{
			foreach (Target t in World.GetTargets().ToList())
				if (t != null && t.type != NewShip.ShipType.HERO && t != Island.current.islandTarget && !t.isDead && !t.isHumanControlled)
					t.Strike(10000f);
			o += Then("wait 1\nscreen");
		}
		return o;
	}

	/// <summary>More commands on the running host; returns what they printed.</summary>
	public static string Then(string script, Action first = null)
	{
		TextWriter old = Console.Out;
		StringWriter o = new StringWriter();
		Console.SetOut(o);
		try
		{
			first?.Invoke();
			foreach (string line in script.Split('\n')) Commands.Run(line);
		}
		finally { Console.SetOut(old); }
		return o.ToString();
	}
}
