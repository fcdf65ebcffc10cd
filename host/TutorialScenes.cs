// Tutorial scenes 3-8: a level (LevelScenes.BuildLevel) whose scenario is a tutorial's, with its hands, highlights, arrow texts and pause screen.
using UnityEngine;
using static SceneKit;

public static class TutorialScenes
{
	/// <summary>
	/// Tutorial1 steers and collects (TutorialLevel1); Tutorial2, 3 and 6 meet thieves and combos (TutorialLevel2);
	/// Tutorial4 and 5 fire the special weapons, the kraken in 5 (TutorialLevel3).
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene((int)Loader.Level.Tutorial1, Steering);
		Engine.RegisterScene((int)Loader.Level.Tutorial2, () => Thieves((int)Loader.Level.Tutorial2, false));
		Engine.RegisterScene((int)Loader.Level.Tutorial3, () => Thieves((int)Loader.Level.Tutorial3, false));
		Engine.RegisterScene((int)Loader.Level.Tutorial4, () => Weapons((int)Loader.Level.Tutorial4));
		Engine.RegisterScene((int)Loader.Level.Tutorial5, () => Weapons((int)Loader.Level.Tutorial5));
		Engine.RegisterScene((int)Loader.Level.Tutorial6, () => Thieves((int)Loader.Level.Tutorial6, true));
	}

	static HUDController Hud()
	{
		return (HUDController)Object.FindObjectOfType(typeof(HUDController));
	}

	/// <summary>Blank animation frames.</summary>
	static Texture2D[] Frames(int n)
	{
		Texture2D[] frames = new Texture2D[n];
		for (int i = 0; i < n; i++) frames[i] = Blank<Texture2D>("frame" + i);
		return frames;
	}

	/// <summary>A world graphic (a renderer the code switches on and off), at localPos under parent.</summary>
	static GameObject Art(string name, Transform parent, Vector3 localPos)
	{
		GameObject go = Obj(name, parent, localPos);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A HUD quad size units across, just in front of its parent.</summary>
	static T View<T>(string name, Component parent, float x, float y, float size) where T : UIView
	{
		T v = Make<T>(name, parent.transform, new Vector3(x, y, -0.05f));
		v.transform.localScale = new Vector3(size, size, 1f);
		return v;
	}

	/// <summary>A 3D arrow text the tutorial moves over a ship; hidden until it does.</summary>
	static TextMesh Arrow(string name, string text)
	{
		TextMesh t = Make<TextMesh>(name);
		t.text = text;
		t.gameObject.AddComponent<MeshRenderer>().enabled = false;
		return t;
	}

	static PlayerBonus Box(string name)
	{
		GameObject go = Engine.CreatePrefab(name);
		go.AddComponent<MeshRenderer>();
		PlayerBonus b = go.AddComponent<PlayerBonus>();
		b.takeEffect = LevelPrefabs.effect;
		return b;
	}

	/// <summary>Joystick first; wave 1 hides the wheel and chains five bonus boxes behind a swiping hand; wave 3 asks the steering.</summary>
	static void Steering()
	{
		TutorialLevel1 t = (TutorialLevel1)LevelScenes.BuildLevel((int)Loader.Level.Tutorial1, typeof(TutorialLevel1));
		HUDController hud = Hud();
		t.bonus = Box("PlayerBonus");
		t.bonusClick = Box("PlayerBonusClick");
		t.highlightImages = Frames(4);
		t.highlightView = View<UIView>("WheelHighlight", hud.wheel, 0f, 0f, 1.2f);
		t.highlightView2 = View<UIView>("CannonHighlight", hud.cannon, 0f, 0f, 0.35f);

		SwipeHand hand = Make<SwipeHand>("SwipeHand", null, new Vector3(0f, 5f, 0f));
		hand.guideTexture = Art("Guide", hand.transform, Vector3.zero);
		hand.handTexture = Art("Hand", hand.transform, new Vector3(0f, 1f, -3f));
		hand.cannonTexture = Art("Cannon", hand.transform, new Vector3(0f, 1f, 3f));
		hand.highlightObject = Art("Highlight", hand.transform, Vector3.zero);
		hand.highlightImages = Frames(4);
		t.swipeHand = hand;

		TutorialPause pause = Make<TutorialPause>("TutorialPause", hud, 0f, 0f);
		pause.transform.localPosition = new Vector3(0f, 0f, -1f);
		pause.blackScreen = View<UIView>("BlackScreen", pause, 0f, 0f, 3f);
		pause.blackScreen.transform.localPosition = new Vector3(0f, 0f, 0.5f);
		pause.ScreenMessageLine1 = Text("Line1", pause, 0f, 0.6f, "Well sailed, captain!");
		pause.ScreenMessageLine2 = Text("Line2", pause, 0f, 0.48f, "How do you want to steer your ship?");
		pause.ScreenMessageLine3 = Text("Line3", pause, 0f, 0.36f, "You can change it later in the options.");
		pause.btnJoystickSteering = View<UIButtonWelvitor>("JoystickSteering", pause, -0.5f, 0f, 0.3f);
		pause.btnDrawSteering = View<UIButtonWelvitor>("DrawSteering", pause, 0.5f, 0f, 0.3f);
		pause.helpText1 = Text("HelpJoystick", pause, -0.5f, -0.3f, "str_tut_HELP_JOYSTICK");
		pause.helpText2 = Text("HelpDraw", pause, 0.5f, -0.3f, "str_tut_HELP_DRAW");
		t.pauseScreen = pause;
	}

	/// <summary>Arrow texts over the first ship, the first thief loading gold and the first combo; a hand over the gold.</summary>
	static void Thieves(int index, bool forceJoystick)
	{
		TutorialLevel2 t = (TutorialLevel2)LevelScenes.BuildLevel(index, typeof(TutorialLevel2));
		HUDController hud = Hud();
		t.bForceJoystick = forceJoystick;
		t.thiefText = Arrow("ThiefText", "Sink the ships before they reach your gold!");
		t.stolenThiefText = Arrow("StolenThiefText", "This thief is loading your gold!");
		t.comboText = Arrow("ComboText", "Combo ships fight and steal!");
		t.highlightChangeTime = 3f;
		t.highlightLoopTime = 1f;
		t.highlightObjects = new[] { View<UIView>("GoldHighlight", hud.gold, 0f, 0f, 0.3f).gameObject, View<UIView>("CannonHighlight", hud.cannon, 0f, 0f, 0.35f).gameObject };
		t.highlightTextures = Frames(4);

		HoverHand hover = Make<HoverHand>("HoverHand", t.goldChest.transform);
		hover.handTexture = Art("Hand", hover.transform, new Vector3(0f, 15f, 0f));
		Make<ShowHelpScreen>("HelpScreen");
	}

	/// <summary>Every weapon unlocked for the level, a highlight walking the weapon buttons, a turning thumb; the kraken's arrow.</summary>
	static void Weapons(int index)
	{
		TutorialLevel3 t = (TutorialLevel3)LevelScenes.BuildLevel(index, typeof(TutorialLevel3));
		HUDController hud = Hud();
		t.krakenText = Arrow("KrakenText", "Kraken! Hit it with your special weapons!");
		t.highlightImages = Frames(4);
		t.highlightView = View<UIView>("WeaponHighlight", hud.specialWeapons.m_weaponBanks[0].m_uiLayer, 0f, 0f, 0.18f);
		foreach (SpecialWeaponButton slot in hud.specialWeapons.m_weaponBanks[0].m_weaponButtons)
			t.btnList.Add(slot.m_weaponButton);
		GameObject pivot = Obj("ThumbPivot", hud.specialWeapons.transform);
		t.rotatingThumb = View<UIView>("RotatingThumb", pivot.transform, 0.3f, 0f, 0.12f);
		Make<ShowHelpScreen>("HelpScreen");
	}
}
