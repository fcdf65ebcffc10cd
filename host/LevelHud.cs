// A level's HUD and menus under the UI camera: HUDController and its widgets, pause, options, end, unlock and shop screens.
using UnityEngine;
using static SceneKit;

public static class LevelHud
{
	/// <summary>The special weapon banks of the ring, by WeaponType: four slots each.</summary>
	static readonly int[][] banks = { new[] { 2, 4, 6, 3 }, new[] { 5, 7, 8, 9 }, new[] { 10, 11 }, new[] { 12, 13, 14 } };

	public static HUDController Build(PlayerCamera playerCamera)
	{
		// An orthographic camera one unit high: HUD lines sit about a unit from the centre and slide by 2 or 1.2.
		Camera ui = Cam("UICamera", null, 1f, ~(1 << NGUI));
		ui.transform.position = new Vector3(0f, -1000f, 0f);
		ui.gameObject.AddComponent<UIManager>();
		ui.gameObject.AddComponent<TouchManager>();
		HUDController hud = Make<HUDController>("HUD", ui.transform, new Vector3(0f, 0f, 5f));

		hud.topLine = Make<UILayer>("TopLine", hud, 0f, 0.85f);
		hud.scoresText = Text("Scores", hud.topLine, -0.5f, 0f, "");
		MultiplierScoreView multiplier = Make<MultiplierScoreView>("Multiplier", hud.topLine, -0.2f, 0f);
		multiplier.scores = View<UIButtonMultiState>("MultiplierState", multiplier, 0f, 0f, 0.1f);
		hud.waveTimer = Text("WaveTimer", hud.topLine, 0.1f, 0f, "");
		hud.playedTimeText = Text("PlayedTime", hud.topLine, 0.1f, -0.1f, "");
		hud.gold = Scaled(Fill(Make<HUDGold>("Gold", hud.topLine, 0.6f, 0f)), 0.1f);
		hud.rightLine = Make<UILayer>("RightLine", hud, 1.2f, 0.85f);
		hud.pauseBtn = View<UIButtonWelvitor>("PauseButton", hud.rightLine, 0f, 0f, 0.15f);
		hud.leftLine = Make<UILayer>("LeftLine", hud, -1.15f, 0.85f);
		hud.playerHealth = Bar("PlayerHealth", hud.leftLine, 0f);
		hud.krakenHealth = Bar("KrakenHealth", hud.leftLine, -0.15f);
		hud.bottomLeftLine = Make<UILayer>("BottomLeftLine", hud, -1f, -0.65f);
		hud.wheel = Make<HUDWheel>("Wheel", hud.bottomLeftLine, 0f, 0f);
		hud.wheel.background = View<UIView>("Background", hud.wheel, 0f, 0f, 1f);
		hud.wheel.wheel = View<UIView>("Knob", hud.wheel, 0f, 0f, 1f);
		hud.wheel.touchPad = Make<UITouchPad>("TouchPad", hud.wheel.transform, new Vector3(0f, 0f, -0.1f));
		hud.bottomRightLine = Make<UILayer>("BottomRightLine", hud, 1f, -0.7f);
		hud.cannon = Make<HUDCannon>("Cannon", hud.bottomRightLine, 0f, 0f);
		hud.cannon.button = View<UIButtonWelvitor>("CannonButton", hud.cannon, 0f, 0f, 0.25f);
		hud.cannon.fireButton = View<UIButtonWelvitor>("FireCannonButton", hud.cannon, 0f, 0f, 0.25f);
		hud.cannon.iceButton = View<UIButtonWelvitor>("IceCannonButton", hud.cannon, 0f, 0f, 0.25f);
		hud.cannon.steelButton = View<UIButtonWelvitor>("SteelCannonButton", hud.cannon, 0f, 0f, 0.25f);
		Make<BoostSlider>("BoostSlider", hud.bottomRightLine, 0f, 0.25f).gameObject.AddComponent<UISlider>();
		hud.bottomRightSpecialWeaponLine = Make<UILayer>("SpecialWeaponLine", hud, 1.125f, 0.7f);
		hud.specialWeapons = Ring(hud.bottomRightSpecialWeaponLine);
		hud.bottomDownLine = Make<UILayer>("BottomDownLine", hud, 0f, -0.9f);

		hud.centerMsg = Make<CenterMsg>("CenterMsg", hud, 0f, 0.3f);
		hud.centerMsg.layer = hud.centerMsg.gameObject.AddComponent<UILayer>();
		hud.centerMsg.uiSmallMsg = Message("SmallMessage", hud.centerMsg, -0.15f);
		hud.centerMsg.uiLargeMsg = Message("LargeMessage", hud.centerMsg, 0f);
		hud.shipPoints = Make<ShipPoints>("ShipPoints", hud, 0f, 0f);
		hud.shipPoints.playerCamera = playerCamera;
		hud.gameMenuScores = Scaled(Fill(Make<GameMenuScores>("GameMenuScores", hud, 0f, 0.2f)), 0.15f);

		UILayer gameMenuLayer = Make<UILayer>("GameMenuLayer", hud, 0f, 0f);
		GameMenu gameMenu = Menu(Make<GameMenu>("GameMenu", gameMenuLayer, 0f, 0f), "backButton");
		gameMenu.gameObject.AddComponent<MeshRenderer>();   // its backdrop: the shop's closing shows the menu by showing its layer
		GameOptions options = Menu(Make<GameOptions>("GameOptions", hud.transform, new Vector3(0f, 0f, -0.5f)));   // in front of the wheel its steering toggle brings back
		gameMenu.links.Add(new MenuButtonLink { button = gameMenu.optionsButton, menu = options });
		hud.gameMenu = gameMenu;
		hud.gameOverMenu = Menu(Make<GameOverMenu>("GameOverMenu", hud, 0f, 0f), "backButton");
		hud.gameWinMenu = Menu(Make<GameWinMenu>("GameWinMenu", hud, 0f, 0f), "backButton");
		UnlockWeaponMenu unlock = Menu(Make<UnlockWeaponMenu>("UnlockWeaponMenu", hud, 0f, 0f), "backButton", "wpnPurchase", "wpnLayer");
		unlock.weaponLogos = new UIView[12];
		unlock.weaponTexts = new UIView[12];
		for (int i = 2; i < 12; i++)
		{
			unlock.weaponLogos[i] = View<UIView>("Logo" + i, unlock, 0f, 0.4f, 0.2f);
			unlock.weaponTexts[i] = View<UIView>("Text" + i, unlock, 0f, 0.15f, 0.2f);
		}
		hud.unlockWeaponMenu = unlock;
		Menu(Make<LevelGuides>("LevelGuides", hud, 0f, 0f), "backButton");
		hud.wpnPurchaseLayer = Shop(hud, gameMenu, gameMenuLayer);
		unlock.wpnPurchase = hud.wpnPurchaseLayer;
		unlock.wpnLayer = hud.wpnPurchaseLayer.weaponsBuyLayer;
		return hud;
	}

	/// <summary>A quad widget size units across (UIView meshes are one unit).</summary>
	static T View<T>(string name, Component parent, float x, float y, float size) where T : UIElement
	{
		T v = Make<T>(name, parent, x, y);
		v.transform.localScale = new Vector3(size, size, 1f);
		return v;
	}

	/// <summary>Shrinks the quads Fill made for c's fields and the grid Fill lays them on, so they sit on screen and apart.</summary>
	static T Scaled<T>(T c, float size) where T : Component
	{
		foreach (Transform child in c.transform) child.localPosition *= size;
		foreach (Transform child in c.transform)
			if (child.GetComponent<UIView>() != null)
				child.localScale = new Vector3(size, size, 1f);
			else if (child.GetComponent<UITextView>() != null && child.GetComponent<Renderer>() == null)
				child.gameObject.AddComponent<MeshRenderer>();
		return c;
	}

	static T Menu<T>(T menu, params string[] skip) where T : UIMenu
	{
		return Scaled(Fill(menu, skip), 0.3f);
	}

	static HUDHealth Bar(string name, Component parent, float y)
	{
		HUDHealth h = Make<HUDHealth>(name, parent, 0f, y);
		h.healthBar = Make<UVRotate>("Bar", h.transform);
		h.healthBar.gameObject.AddComponent<MeshRenderer>();
		return h;
	}

	static FadeOutMsg Message(string name, Component parent, float y)
	{
		FadeOutMsg m = Text(name, parent, 0f, y, "").gameObject.AddComponent<FadeOutMsg>();
		m.lifeTime = 3f;
		return m;
	}

	/// <summary>The special weapon ring: a touch pad over three banks of slot buttons; a drag turns it, a tap fires.</summary>
	static SpecialWeaponArea Ring(UILayer line)
	{
		SpecialWeaponArea area = Make<SpecialWeaponArea>("SpecialWeapons", line, 0f, 0f);
		area.m_radialGraphic = Make<UILayer>("Radial", area, 0f, 0f);
		area.m_touchPadsParent = Obj("TouchPads", area.transform, new Vector3(0f, 0f, -0.1f));
		UITouchPad pad = Make<UITouchPad>("TouchPad", area.m_touchPadsParent.transform);
		pad.size = new Vector2(0.8f, 0.8f);
		area.m_touchPads = new[] { pad };
		Vector2[] slots = { new Vector2(0.22f, 0f), new Vector2(0f, 0.22f), new Vector2(-0.22f, 0f), new Vector2(0f, -0.22f) };
		area.m_weaponBanks = new SpecialWeaponBank[banks.Length];
		for (int b = 0; b < banks.Length; b++)
		{
			UILayer layer = Make<UILayer>("Bank" + b, area, 0f, 0f);
			SpecialWeaponBank bank = layer.gameObject.AddComponent<SpecialWeaponBank>();
			bank.m_uiLayer = layer;
			bank.m_weaponButtons = new SpecialWeaponButton[4];
			area.m_weaponBanks[b] = bank;
			for (int k = 0; k < banks[b].Length; k++)
			{
				// The slot at the bank's centre, its views at their place (TutorialLevel3 copies the Weapon's to its highlight).
				Vector2 at = slots[k];
				SpecialWeaponButton slot = Make<SpecialWeaponButton>(((WeaponType.Type)banks[b][k]).ToString(), layer, 0f, 0f);
				slot.m_weaponType = (WeaponType.Type)banks[b][k];
				slot.m_weaponButton = View<UIButtonWelvitor>("Weapon", slot, at.x, at.y, 0.15f);
				slot.m_buyButton = View<UIButtonWelvitor>("Buy", slot, at.x, at.y, 0.15f);
				slot.m_weaponLockedIcon = View<UIView>("Locked", slot, at.x, at.y, 0.15f);
				slot.m_ammoCountView = Make<TextMesh>("Ammo", slot, at.x + 0.08f, at.y - 0.08f);
				slot.m_ammoCountView.gameObject.AddComponent<MeshRenderer>();
				bank.m_weaponButtons[k] = slot;
			}
		}
		return area;
	}

	/// <summary>
	/// The in-game weapon shop: the WeaponPurchase and its UIMenu on one object, its buy buttons on a layer that starts
	/// hidden (HUDController shows the layer and hides the shop object, as in the scene).
	/// </summary>
	static WeaponPurchase Shop(HUDController hud, GameMenu gameMenu, UILayer gameMenuLayer)
	{
		UIMenu menu = Make<UIMenu>("WeaponPurchase", hud, 0f, 0f);
		WeaponPurchase shop = menu.gameObject.AddComponent<WeaponPurchase>();
		UILayer layer = Make<UILayer>("WeaponsBuyLayer", hud, 0f, 0f);
		menu.backButton = View<UIButtonWelvitor>("BackButton", layer, -1.1f, 0.75f, 0.2f);
		shop.weaponBuyButtons = new WeaponBuyButton[8];
		for (int i = 0; i < 8; i++)
		{
			UIButtonMultiState button = View<UIButtonMultiState>(((WeaponBuyButton.BUYITEM)i).ToString(), layer, -0.9f + i % 4 * 0.6f, 0.35f - i / 4 * 0.6f, 0.3f);
			WeaponBuyButton buy = button.gameObject.AddComponent<WeaponBuyButton>();
			buy.buyItem = (WeaponBuyButton.BUYITEM)i;
			Fill(buy, "weaponButton");
			shop.weaponBuyButtons[i] = buy;
		}
		shop.restoreButton = Make<RestoreItemsButton>("Restore", layer, 0.9f, -0.75f);
		shop.restoreButton.restoreButton = View<UIButtonWelvitor>("RestoreButton", shop.restoreButton, 0f, 0f, 0.2f);
		shop.loadingPurchases = Menu(Make<LoadingPurchases>("LoadingPurchases", hud.transform, new Vector3(0f, 0f, -0.1f)), "backButton");
		shop.weaponsBuyLayer = layer;
		shop.gameMenuLayer = gameMenuLayer;
		shop.gameMenuObject = gameMenu;
		foreach (Transform t in layer.GetComponentsInChildren<Transform>())
			if (t.GetComponent<UIElement>() != null)
				(t.GetComponent<Renderer>() ?? t.gameObject.AddComponent<MeshRenderer>()).enabled = false;
		menu.gameObject.SetActive(false);   // never started: only the screens that open the shop register its events
		return shop;
	}
}
