// Helpers for the host's scene builders: named objects, inspector fields filled with named children, blank art.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneKit
{
	/// <summary>The layer NGUI objects are drawn on (the NGUI camera's cullingMask).</summary>
	public const int NGUI = 8;

	/// <summary>A named object under parent (taking the parent's layer), at localPos.</summary>
	public static GameObject Obj(string name, Transform parent = null, Vector3? localPos = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Setting a parent keeps the world scale; a scene file keeps the local one.
			go.transform.parent = parent;
			go.transform.localScale = Vector3.one;
			go.layer = parent.gameObject.layer;
		}
		go.transform.localPosition = localPos ?? Vector3.zero;
		return go;
	}

	public static T Make<T>(string name, Transform parent = null, Vector3? localPos = null) where T : Component
	{
		return Obj(name, parent, localPos).AddComponent<T>();
	}

	public static T Make<T>(string name, Component parent, float x, float y) where T : Component
	{
		return Make<T>(name, parent.transform, new Vector3(x, y, 0f));
	}

	/// <summary>Blank art: a texture, material, clip or mesh with no content.</summary>
	public static T Blank<T>(string name = "blank") where T : Object
	{
		T o = (T)Activator.CreateInstance(typeof(T), true);
		o.name = name;
		return o;
	}

	/// <summary>A movie of that many seconds.</summary>
	public static MovieTexture Movie(string name, float seconds)
	{
		MovieTexture m = Blank<MovieTexture>(name);
		m.duration = seconds;
		m.width = 1280;
		m.height = 720;
		return m;
	}

	/// <summary>The main camera, tagged so, with the audio listener.</summary>
	public static Camera MainCamera()
	{
		Camera c = Make<Camera>("Main Camera", null, new Vector3(0f, 0f, -10f));
		c.gameObject.tag = "MainCamera";
		c.gameObject.AddComponent<AudioListener>();
		return c;
	}

	/// <summary>SoundManager with its clips, and its child "AmbientSounds" whose controller plays a 2-minute track.</summary>
	public static SoundManager Sounds()
	{
		SoundManager sounds = Fill(Make<SoundManager>("SoundManager"), "ambientSoundController");
		AmbientSoundController ambient = Make<AmbientSoundController>("AmbientSounds", sounds.transform);
		ambient.music = ambient.gameObject.AddComponent<AudioSource>();
		ambient.music.clip = Blank<AudioClip>("music");
		ambient.music.clip.length = 120f;
		ambient.musics.Add(ambient.music);
		return sounds;
	}

	/// <summary>An orthographic camera drawing the layers of mask, 10 units behind parent.</summary>
	public static Camera Cam(string name, Transform parent, float size, int mask)
	{
		Camera c = Make<Camera>(name, parent, new Vector3(0f, 0f, -10f));
		c.orthographic = true;
		c.orthographicSize = size;
		c.cullingMask = mask;
		return c;
	}

	/// <summary>The studio UI: its camera (3 units half height) with UIManager, and the root the menus go under.</summary>
	public static Transform UIRoot()
	{
		Camera c = Cam("UICamera", null, 3f, ~(1 << NGUI));
		c.gameObject.AddComponent<UIManager>();
		c.gameObject.AddComponent<TouchManager>();
		return Obj("UI").transform;
	}

	/// <summary>NGUI's camera (with a UICamera; same view as the studio UI's) and root: 384 pixels are 3 units.</summary>
	public static Transform NguiRoot()
	{
		Cam("NGUICamera", null, 3f, 1 << NGUI).gameObject.AddComponent<UICamera>();
		GameObject root = Obj("UI Root (2D)");
		root.AddComponent<UIRoot>().manualHeight = 768;
		return Pixels(root);
	}

	/// <summary>An NGUI panel inside a studio menu: shown and hidden with it, sized in pixels as NGUI's root.</summary>
	public static Transform NguiPanel(Component menu)
	{
		return Pixels(Obj("NGUI", menu.transform));
	}

	static Transform Pixels(GameObject go)
	{
		go.layer = NGUI;
		go.transform.localScale = Vector3.one * (3f / 384f);
		return go.transform;
	}

	/// <summary>A studio text view (drawn by a renderer, so it can be shown, hidden and tinted).</summary>
	public static UITextView Text(string name, Component parent, float x, float y, string text)
	{
		UITextView t = Make<UITextView>(name, parent, x, y);
		t.gameObject.AddComponent<MeshRenderer>();
		t.text = text;
		return t;
	}

	public static UILabel Label(string name, Transform parent, float x, float y, string text)
	{
		UILabel l = Make<UILabel>(name, parent, new Vector3(x, y, 0f));
		l.text = text;
		return l;
	}

	/// <summary>An NGUI button: a label with a box collider that sends message to receiver when clicked.</summary>
	public static ButtonPress NguiButton(string name, Transform parent, float x, float y, string text, GameObject receiver, string message)
	{
		UILabel l = Label(name, parent, x, y, text);
		l.gameObject.AddComponent<BoxCollider>().size = new Vector3(140f, 34f, 1f);
		ButtonPress b = l.gameObject.AddComponent<ButtonPress>();
		b.MenuControllerObject = receiver;
		b.functionName = message;
		return b;
	}

	/// <summary>
	/// As a scene file would: each public field of c that is still null and holds a component, a GameObject or
	/// art gets a child named after the field (or a blank asset). Children are laid out on a grid, 1.5 units
	/// apart, so that buttons of one object never overlap. Fields named in skip stay null. Arrays and lists are
	/// left to the builder.
	/// </summary>
	public static T Fill<T>(T c, params string[] skip) where T : Component
	{
		int slot = 0;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (Array.IndexOf(skip, f.Name) >= 0 || !typeof(Object).IsAssignableFrom(t) || f.GetValue(c) as Object != null)
				continue;
			object v = null;
			if (t == typeof(Texture) || t == typeof(Texture2D)) v = Blank<Texture2D>(f.Name);
			else if (t == typeof(Material) || t == typeof(AudioClip) || t == typeof(Mesh)) v = Activator.CreateInstance(t, true);
			else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
			{
				GameObject go = Obj(f.Name, c.transform, new Vector3(-2.25f + slot % 4 * 1.5f, 1.5f - slot / 4 * 1.5f, 0f));
				slot++;
				v = t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t);
				if (v is UITextView) go.AddComponent<MeshRenderer>();
			}
			if (v != null) f.SetValue(c, v);
		}
		return c;
	}
}
