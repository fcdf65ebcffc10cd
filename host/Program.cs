// The start: does Unity's part for a player build. Registers the scenes, loads one, then runs frames on input commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int scene = 0;
		string script = null;
		SecurePlayerPrefs.dataFolder = "saves";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scene") scene = int.Parse(args[++i]);
			else if (args[i] == "--data") SecurePlayerPrefs.dataFolder = args[++i];
			else script = args[i];
		}
		Commands.Start(scene);
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!Commands.quit && (line = input.ReadLine()) != null)
			Commands.Run(line);
		return 0;
	}
}

/// <summary>The host's input commands, one a line; tests run the same code.</summary>
public static class Commands
{
	public static bool quit;

	public static void Start(int scene)
	{
		quit = false;
		Engine.Reset();
		Screen.SetSize(1024, 768);
		Scenes.RegisterAll();
		Engine.onLevelLoaded -= PrintLoad;
		Engine.onLevelLoaded += PrintLoad;
		// Another scene is reached as a player build reaches it: the boot scene wakes the save store and the objects
		// that outlive it, then the scene loads, current for the game as Loader.LoadLevel would have left it.
		if (scene != 0) Engine.LoadLevel(0);
		if (scene > (int)Loader.Level.EmptyScene) Loader.CurrentLoadedLevel = (Loader.Level)scene;
		Engine.LoadLevel(scene);
	}

	static void PrintLoad(int i)
	{
		Console.WriteLine("== scene " + i + " (" + (Loader.Level)i + ") loaded ==");
	}

	public static void Run(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		string arg = w.Length > 1 ? w[1] : "";
		switch (w[0])
		{
			case "wait": Engine.Run(Num(arg)); break;
			case "key":
				KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.SetKey(k, true); Engine.Step(); Input.SetKey(k, false); Engine.Step();
				break;
			case "axis": Input.SetAxis(Name(w), Num(w[w.Length - 1])); break;
			case "button": Input.SetButton(Name(w), w[w.Length - 1] != "0"); break;
			case "tap": Tap(arg); break;
			case "drag": Drag(arg, Num(w[2])); break;
			case "press": Press(arg); break;
			case "screen": Console.Write(Screenshot()); break;
			case "quit": quit = true; break;
			default: Console.WriteLine("? unknown command: " + line); break;
		}
	}

	/// <summary>An axis or button name may hold spaces ("Mouse ScrollWheel"): the words between command and value.</summary>
	static string Name(string[] w)
	{
		return string.Join(" ", w, 1, w.Length - 2);
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>The first active object named so, or whose path ends in "A/B/C"; a shown one before a hidden one.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		GameObject hidden = null;
		foreach (GameObject go in Engine.SceneObjects.ToList())
		{
			if (go == null || !go.activeInHierarchy) continue;
			Transform t = go.transform;
			int i = parts.Length - 1;
			while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
			if (i >= 0) continue;
			if (Shown(go.transform)) return go;
			if (hidden == null) hidden = go;
		}
		Console.WriteLine(hidden == null ? "! no active object " + path : "! " + path + " is not shown");
		return hidden;
	}

	/// <summary>The object's point on screen through the studio UI's camera.</summary>
	static Vector3? UIPoint(string path)
	{
		GameObject go = Find(path);
		if (go != null && UIManager.current == null) Console.WriteLine("! no UI camera");
		return go == null || UIManager.current == null ? (Vector3?)null : UIManager.current.camera.WorldToScreenPoint(go.transform.position);
	}

	/// <summary>A finger down on the object's point through the UI camera for one frame, then up.</summary>
	static void Tap(string path)
	{
		Vector3? at = UIPoint(path);
		if (at == null) return;
		Vector3 p = at.Value;
		Input.SetMouse(p, false);
		Input.SetTouches(new Touch(0, p, TouchPhase.Began)); Engine.Step();
		Input.SetTouches(new Touch(0, p, TouchPhase.Ended)); Engine.Step();
		Input.SetTouches(); Engine.Step();
	}

	/// <summary>A finger put on the object, moved dx pixels sideways over ten frames, and lifted.</summary>
	static void Drag(string path, float dx)
	{
		Vector3? at = UIPoint(path);
		if (at == null) return;
		Vector3 p = at.Value;
		Input.SetMouse(p, false);
		Input.SetTouches(new Touch(0, p, TouchPhase.Began)); Engine.Step();
		for (int i = 1; i <= 10; i++)
		{
			Vector3 q = p + Vector3.right * dx * i / 10f;
			Input.SetMouse(q, false);
			Input.SetTouches(new Touch(0, q, TouchPhase.Moved)); Engine.Step();
		}
		Input.SetTouches(new Touch(0, p + Vector3.right * dx, TouchPhase.Ended)); Engine.Step();
		Input.SetTouches(); Engine.Step();
	}

	/// <summary>NGUI: the mouse down on the object through the camera that draws its layer, then up.</summary>
	static void Press(string path)
	{
		GameObject go = Find(path);
		if (go == null) return;
		UICamera cam = UnityEngine.Object.FindObjectsOfType(typeof(UICamera)).Cast<UICamera>()
			.FirstOrDefault(c => (c.camera.cullingMask & (1 << go.layer)) != 0);
		if (cam == null) { Console.WriteLine("! no NGUI camera for " + path); return; }
		Vector3 p = cam.camera.WorldToScreenPoint(go.transform.position);
		Input.SetMouse(p, true); Engine.Step();
		Input.SetMouse(p, false); Engine.Step();
	}

	/// <summary>
	/// What a player sees, in scene order: shown menus, buttons, images, text views, labels and sliders on screen, 3D texts
	/// whose renderer is on, and the ships afloat.
	/// </summary>
	public static string Screenshot()
	{
		StringWriter o = new StringWriter();
		o.WriteLine("-- screen --");
		foreach (GameObject go in Engine.SceneObjects.ToList())
		{
			if (go == null || !go.activeInHierarchy || !Shown(go.transform) || !OnScreen(go)) continue;
			Vector3 p = go.transform.position;
			if (Afloat(go)) o.WriteLine((go.GetComponent<Ship>() != null ? "hero" : go.name) + " " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.z)
				+ " heading " + Mathf.RoundToInt(go.transform.eulerAngles.y) % 360);
			UIMenu m = go.GetComponent<UIMenu>();
			if (m != null && go.GetComponentsInChildren<Renderer>().Any(r => r.enabled)) o.WriteLine("menu " + go.name);
			UIButtonWelvitor b = go.GetComponent<UIButtonWelvitor>();
			if (b != null) o.WriteLine("button " + go.name + (b.disabled ? " (off)" : ""));
			else if (go.GetComponent<UIView>() != null) o.WriteLine("image " + go.name);
			UITextView t = go.GetComponent<UITextView>();
			if (t != null && !string.IsNullOrEmpty(t.text)) o.WriteLine("text " + t.text.Replace("\n", " | "));
			UILabel l = go.GetComponent<UILabel>();
			if (l != null && l.enabled && !string.IsNullOrEmpty(l.text)) o.WriteLine("label " + l.text.Replace("\n", " | "));
			UISlider s = go.GetComponent<UISlider>();
			if (s != null) o.WriteLine("slider " + go.name + " " + s.sliderValue.ToString("0.##", CultureInfo.InvariantCulture));
			TextMesh t3 = go.GetComponent<TextMesh>();
			if (t3 != null && t == null && t3.renderer != null && t3.renderer.enabled && !string.IsNullOrEmpty(t3.text)) o.WriteLine("text3d " + t3.text.Replace("\n", " | "));
		}
		return o.ToString();
	}

	/// <summary>
	/// Inside the screen, seen through the camera that draws its layer (NGUI's, or the studio UI's for its elements and
	/// what they hold); the sea is not clipped to the world camera's view.
	/// </summary>
	static bool OnScreen(GameObject go)
	{
		Camera c = go.layer == SceneKit.NGUI ? UICamera.mainCamera : UIManager.current != null && InUI(go.transform) ? UIManager.current.camera : null;
		if (c == null) return true;
		Vector3 p = c.WorldToScreenPoint(go.transform.position);
		return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
	}

	static bool InUI(Transform t)
	{
		for (; t != null; t = t.parent)
			if (t.GetComponent<UIElement>() != null) return true;
		return false;
	}

	/// <summary>The hero or an enemy (ship, kraken or serpent) on the sea: not sunk (inactive), not under the water (below it, or a kraken down).</summary>
	static bool Afloat(GameObject go)
	{
		Kraken k = go.GetComponent<Kraken>();
		return (go.GetComponent<Ship>() != null || go.GetComponent<NewShip>() != null || k != null || go.GetComponent<SerpentBot>() != null)
			&& go.transform.position.y >= 0f && (k == null || !k.IsDown);
	}

	/// <summary>Shown unless this UI element or one above it is hidden.</summary>
	static bool Shown(Transform t)
	{
		for (; t != null; t = t.parent)
			foreach (UIElement e in t.GetComponents<UIElement>())
				if (!e.show) return false;
		return true;
	}
}
