// Scene builders of the front end, as the player build's scene files: 0 Intro, 2 EmptyScene (loading), 1 MainMenu.
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Each public method builds one scene's objects in place. The private helpers below place the
/// studio UI in menu units, and the NGUI parts in panel pixels.
/// </summary>
public static class FrontEndScenes
{
	/// <summary>
	/// Builds the startup scene: the objects that hold save data, persistent data and options, a
	/// hidden splash panel handed to IntroVideo, and a MovieTheatre wired to its own camera,
	/// screen, listener and audio source.
	/// </summary>
	public static void Intro()
	{
		// FullScreenOption sits on the kept object, so F5 works in every scene.
		GameObject keep = Obj("SaveGameManager");
		keep.AddComponent<SaveGameManager>();
		keep.AddComponent<FullScreenOption>();
		Obj("PersistentData").AddComponent<PersistentData>();
		Obj("Options").AddComponent<Options>();
		MainCamera();
		UIPanel splash = Make<UIPanel>("SplashPanel", NguiRoot());
		Label("Logo", splash.transform, 0f, 0f, "A naval action game");
		// The splash starts hidden. It reaches IntroVideo only through splashPanel, and nothing
		// else here keeps a reference to it.
		splash.gameObject.SetActive(false);
		Make<IntroVideo>("IntroVideo").splashPanel = splash;

		MovieTheatre theatre = Make<MovieTheatre>("MovieTheatre");
		theatre.movieCamera = Cam("MovieCamera", theatre.transform, 1f, 0);
		// The movie camera starts disabled, so at load it does not render alongside the camera
		// MainCamera makes.
		theatre.movieCamera.enabled = false;
		// The listener sits on the movie camera's object, while the AudioSource that carries the
		// clips' sound sits on the theatre itself.
		theatre.audioListener = theatre.movieCamera.gameObject.AddComponent<AudioListener>();
		theatre.movieRenderer = Make<MeshRenderer>("MovieScreen", theatre.transform);
		theatre.movieRenderer.sharedMaterial = new Material();
		theatre.movieAudio = theatre.gameObject.AddComponent<AudioSource>();
		// The index order is fixed. Index 0 is the intro, whose Movie call gets 6, and indexes 1
		// to 4 are the chapter clips, whose calls each get 3.
		theatre.movies = new MovieTexture[] { Movie("intro", 6f), Movie("chapter1", 3f), Movie("chapter2", 3f), Movie("chapter3", 3f), Movie("chapter4", 3f) };
	}

	/// <summary>
	/// Builds the loading scene: the camera, an NGUI background and label, the filled
	/// LoadingScreen, and a LoadingMenu that shows itself on start with one tip layer per tip
	/// value.
	/// </summary>
	public static void Loading()
	{
		MainCamera();
		Transform ngui = NguiRoot();
		Make<UITexture>("BackgroundTexture", ngui);
		Label("LoadingLabel", ngui, 0f, -300f, "Loading");
		Fill(Make<LoadingScreen>("LoadingScreen"));

		// One tip layer per LoadingMenu.TIPS value, in its order; the lines hold language keys.
		LoadingMenu tips = Make<LoadingMenu>("LoadingMenu", UIRoot());
		tips.showOnStart = true;
		// Enum.GetNames returns the names ordered by their underlying values, so when TIPS is
		// numbered from 0 upward, layersArray[i] belongs to value i. For example, a value named X
		// yields layer TipX with the keys str_tip_X_1 and str_tip_X_2.
		string[] names = Enum.GetNames(typeof(LoadingMenu.TIPS));
		tips.layersArray = new UILayer[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Each tip layer sits 2 units below the menu's origin, and its two lines sit 0.3 above
			// and 0.3 below the layer's centre.
			UILayer layer = tips.layersArray[i] = Make<UILayer>("Tip" + names[i], tips, 0f, -2f);
			Text("TextLine1", layer, 0f, 0.3f, "str_tip_" + names[i] + "_1");
			Text("TextLine2", layer, 0f, -0.3f, "str_tip_" + names[i] + "_2");
		}
	}

	/// <summary>
	/// Builds the whole main-menu scene. Every menu is created first, so the links and fields set
	/// later can refer to menus that are only filled further down. Then each menu's layers, buttons
	/// and NGUI parts are built in turn, ending with the profile screen, the gold store and the
	/// credits pages.
	/// </summary>
	public static void MainMenu()
	{
		MainCamera();
		Make<PauseOnStart>("PauseOnStart");   // pause false: a level left paused does not freeze the menu
		Sounds();
		Transform ui = UIRoot();
		NguiRoot();

		MainMenu main = Make<MainMenu>("MainMenu", ui);
		NewGame newGame = Make<NewGame>("NewGame", ui);
		ChapterIntro intro = Make<ChapterIntro>("ChapterIntro", ui);
		ChapterSelection chapters = Make<ChapterSelection>("ChapterSelection", ui);
		LevelsChapterTutorial tutorial = Make<LevelsChapterTutorial>("LevelsChapterTutorial", ui);
		LevelsChapterOne one = Make<LevelsChapterOne>("LevelsChapterOne", ui);
		LevelsChapterTwo two = Make<LevelsChapterTwo>("LevelsChapterTwo", ui);
		LevelsChapterThree three = Make<LevelsChapterThree>("LevelsChapterThree", ui);
		LevelSelection four = Make<LevelSelection>("LevelsChapterFour", ui);
		LevelsChapterExtra extra = Make<LevelsChapterExtra>("LevelsChapterExtra", ui);
		Settings settings = Make<Settings>("Settings", ui);
		Credits credits = Make<Credits>("Credits", ui);
		Links links = Make<Links>("Links", ui);
		UIMenu shopMenu = Make<UIMenu>("WeaponShop", ui);
		WeaponPurchase shop = shopMenu.gameObject.AddComponent<WeaponPurchase>();
		UIMenu profiles = Make<UIMenu>("Profiles", ui);
		UIMenu store = Make<UIMenu>("GoldStore", ui);

		// Main menu: five layers slide in from the left to their place (home 3.25 to the left).
		main.showOnStart = true;
		// All five layers share the home offset -3.25. The buttons inside them carry their own
		// positions, so the top row runs from x -3.3 to 0.3 in steps of 1.2.
		UILayer levels = main.LevelsLayer = Layer("LevelsLayer", main, -3.25f);
		UILayer settingsLayer = main.SettingsLayer = Layer("SettingsLayer", main, -3.25f);
		UILayer highscores = main.HighscoresLayer = Layer("HighscoresLayer", main, -3.25f);
		UILayer buy = main.buyLayer = Layer("BuyLayer", main, -3.25f);
		UILayer creditsLayer = main.CreditsLayer = Layer("CreditsLayer", main, -3.25f);
		// Link only appends the button and the menu it opens to the source menu's links list, one
		// entry per call.
		Link(main, Btn("playButton", levels, -3.3f, 1.8f), newGame);
		Link(main, Btn("levelsButton", levels, -2.1f, 1.8f), chapters);
		Link(main, Btn("settingsButton", settingsLayer, -0.9f, 1.8f), settings);
		Link(main, Btn("creditsButton", creditsLayer, -3.3f, -1.2f), credits);
		Link(main, main.moreGamesButton = Btn("moreGamesButton", buy, -0.9f, 0.3f), links);
		Link(main, main.buyButton = Btn("buyButton", buy, -2.1f, 0.3f), shopMenu);
		// The high-scores button gets no link; it is only stored on the main menu.
		main.highScoresButton = Btn("highScoresButton", highscores, -3.3f, 0.3f);
		Link(main, Btn("profilesButton", settingsLayer, 0.3f, 1.8f), profiles);
		Link(main, Btn("storeButton", buy, 0.3f, 0.3f), store);
		// The social buttons share the credits layer with the credits button, 1.2 apart along y
		// -1.2. The third one is stored both on LinksBtns and on the main menu.
		LinksBtns social = Make<LinksBtns>("LinksBtns", creditsLayer.transform);
		social.facebookButton = Btn("facebookButton", creditsLayer, -2.1f, -1.2f);
		social.twitterButton = Btn("twitterButton", creditsLayer, -0.9f, -1.2f);
		social.heyzapButton = main.heyzapButton = Btn("heyzapButton", creditsLayer, 0.3f, -1.2f);
		social.linksMenu = links;
		social.otherMenus = new UIMenu[] { credits };
		Transform mainPanel = NguiPanel(main);
		// The version label starts empty, at (400, -350) in pixels on the main menu's NGUI panel.
		Make<VersionInfo>("VersionInfo", mainPanel).infoLabel = Label("VersionLabel", mainPanel, 400f, -350f, "");

		// New game: starts the story at chapter 1's intro; resume loads the saved level.
		Back(newGame);
		// The new-game button pushes the chapter intro, not the chapter selection.
		Link(newGame, newGame.newGameButton = Btn("newGameButton", newGame, -2f, 0.5f), intro);
		// resumeButton is a multi-state button with no link, so what a press does is left to
		// NewGame.
		newGame.resumeButton = Make<UIButtonMultiState>("resumeButton", newGame, -0.5f, 0.5f);

		// Chapter 1's intro: two groups of two captions, 4 s each, then Level1; it is woken when shown.
		intro.ChapterNumber = 1;
		intro.SplashScreen = Make<UIView>("SplashScreen", intro, -1.3f, 0f);
		intro.SplashScreen.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		// There are two caption views and four strings. NrOfStringsPerText {2, 2} adds up to 4,
		// which is StringList's count, and has one entry per TimePerText entry. The object is then
		// left inactive, so none of its scripts run at scene load.
		intro.TextViewsList = new List<UITextView> { Text("Caption1", intro, -1.3f, 1f, ""), Text("Caption2", intro, -1.3f, 0.5f, "") };
		intro.StringList = new List<string> { "Chapter 1", "Pirates sail for your island's gold.", "Guard the chest,", "and send every raider to the bottom!" };
		intro.NrOfStringsPerText = new int[] { 2, 2 };
		intro.TimePerText = new float[] { 4f, 8f };
		intro.gameObject.SetActive(false);

		// Chapter selection: six cards side by side, 5 units apart, dragged and snapped.
		Back(chapters);
		GameObject row = Obj("Chapters", chapters.transform);
		chapters.layers = row;
		chapters.fingerScrollVelocity = 8f / 1024f;
		ChapterController cards = chapters.gameObject.AddComponent<ChapterController>();
		cards.unlockedTint = Color.white;
		// Locked cards are tinted half grey with full alpha; unlocked cards stay untinted white.
		cards.lockedTint = new Color(0.5f, 0.5f, 0.5f, 1f);
		// The order must match the card index: card i links to chapterMenus[i] and becomes
		// cards.chapter<i> below.
		UIMenu[] chapterMenus = { tutorial, one, two, three, four, extra };
		GameObject[] card = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// Cards sit at x = 0, 5, 10, 15, 20 and 25 along the row. Card 5 is named ChapterExtra
			// and the others Chapter0 to Chapter4.
			UIButtonWelvitor b = Btn(i == 5 ? "ChapterExtra" : "Chapter" + i, row.transform, 5f * i, 0.3f);
			// The 3-by-2 collider is narrower than the 5-unit spacing, which leaves a 2-unit gap
			// between neighbouring cards that no touch reaches.
			b.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 1f);
			Link(chapters, b, chapterMenus[i]);
			card[i] = b.gameObject;
			Make<UITexture>("Image", b.transform);
			Label("Message", b.transform, 0f, 0f, "");
			Label("StarCount", Obj("Stars", b.transform, new Vector3(0f, -0.8f, 0f)).transform, 0f, 0f, "");
			// Only the extra card gets a DarkPanel child.
			if (i == 5) Obj("DarkPanel", b.transform);
		}
		cards.chapter0 = card[0]; cards.chapter1 = card[1]; cards.chapter2 = card[2];
		cards.chapter3 = card[3]; cards.chapter4 = card[4]; cards.chapter5 = card[5];
		chapters.newContentButton = Btn("newContentButton", chapters, 0.1f, -2.3f);
		chapters.newContentStamp = Make<UIView>("newContentStamp", chapters, 0.9f, -2.3f);
		chapters.ChapterText = Make<UIView>("ChapterText", chapters, -1.3f, 2.3f);
		// chapter4Menu points at the LevelSelection object built under the name LevelsChapterFour.
		chapters.chapter4Menu = four;

		// Level selection: the chapter menus with their level buttons, stars and weapon badges.
		UIMenu[] levelMenus = { tutorial, one, two, three, four, extra };
		// This is each menu's first Loader.Level value, 6 apart, and button i of menu m gets value
		// firstLevel[m] + i. For example, menu 2, button 3 gets 18, and the extra menu's seven
		// buttons get 33 to 39.
		int[] firstLevel = { 3, 9, 15, 21, 27, 33 };
		UIButtonMultiState[][] buttons = new UIButtonMultiState[6][];
		for (int m = 0; m < 6; m++)
		{
			Back(levelMenus[m]);
			// Every menu has six buttons in three columns, except the extra menu, which has seven
			// in four columns.
			buttons[m] = new UIButtonMultiState[m == 5 ? 7 : 6];
			for (int i = 0; i < buttons[m].Length; i++)
				buttons[m][i] = LevelButton(levelMenus[m], i, (Loader.Level)(firstLevel[m] + i), m == 5 ? 4 : 3);
		}
		// SetLevels fills the numbered fields level1Button to level6Button by reflection, taking
		// the first six buttons of each array.
		SetLevels(tutorial, buttons[0]);
		SetLevels(one, buttons[1]);
		SetLevels(two, buttons[2]);
		SetLevels(three, buttons[3]);
		// The chapter-four menu keeps its buttons and levels in two lists instead of numbered
		// fields. Its six levels run from Chapter4Level1 upward by value.
		four.m_buttons = new List<UIButtonMultiState>(buttons[4]);
		four.m_levels = new List<Loader.Level>();
		for (int i = 0; i < 6; i++) four.m_levels.Add(Loader.Level.Chapter4Level1 + i);
		SetLevels(extra, buttons[5]);
		// The extra menu's seventh button has a field of its own, since SetLevels stops at six.
		extra.level7Button = buttons[5][6];
		// Lock marks drawn over the first two extra levels' buttons.
		extra.Level1Locked = Lock("Level1Locked", buttons[5][0]);
		// Each locked and unlocked mark shares its button's centre, drawn at half scale.
		extra.Level1Unlocked = Lock("Level1Unlocked", buttons[5][0]);
		extra.Level2Locked = Lock("Level2Locked", buttons[5][1]);
		extra.Level2Unlocked = Lock("Level2Unlocked", buttons[5][1]);
		Fill(two);
		// Weapon badges on a top row of their own: the level that unlocks each weapon, and its buy button.
		var badges = new[] {
			(one, WeaponType.Type.HomingRockets), (one, WeaponType.Type.Mortar), (one, WeaponType.Type.ClusterBomb),
			(two, WeaponType.Type.TheNet), (two, WeaponType.Type.MineBarrels), (three, WeaponType.Type.FartBomb),
			((UIMenu)four, WeaponType.Type.FloatingTurret), (four, WeaponType.Type.VortexMine) };
		// The (UIMenu) cast on four gives the implicitly typed array the element type (UIMenu,
		// WeaponType.Type), to which the other entries convert. Badge i sits at x = -3.5 + 0.6 i,
		// from -3.5 to 0.7, in whichever menu it belongs to.
		for (int i = 0; i < badges.Length; i++)
		{
			UIButtonMultiState icon = Make<UIButtonMultiState>("Weapon" + badges[i].Item2, badges[i].Item1, -3.5f + 0.6f * i, 2.6f);
			// Badges are drawn at 0.3 scale, with the buy button 1 unit to the right in the
			// badge's local space.
			icon.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
			LevelSelectionWeaponIcon badge = icon.gameObject.AddComponent<LevelSelectionWeaponIcon>();
			badge.wpnToUnlock = badges[i].Item2;
			// Each badge lists only its own icon, and every badge leads to the same shop menu and
			// WeaponPurchase.
			badge.weaponIcons = new[] { icon };
			badge.buyButton = Make<UIButtonWelvitor>("BuyWeapon", icon, 1f, 0f);
			badge.levelSelectionMenu = badges[i].Item1;
			badge.buyMenu = shopMenu;
			badge.wpnPurchaseMenu = shop;
		}
		// The stars tooltip sits in chapter one's NGUI panel at column B, row Row(14) = 360 - 560
		// = -200. Its tooltip child sits 40 pixels lower.
		StarTooltipper tip = Make<StarTooltipper>("StarsInfo", NguiPanel(one), new Vector3(B, Row(14), 0f));
		tip.gameObject.AddComponent<BoxCollider>().size = Cell;
		Label("StarsLabel", tip.transform, 0f, 0f, "Stars");
		tip.tooltip = Obj("Tooltip", tip.transform, new Vector3(0f, -40f, 0f));
		Label("TooltipLabel", tip.tooltip.transform, 0f, 0f, "");

		// Settings: on/off pairs at one place (one of each pair is shown), layers slide in from the right.
		Back(settings);
		// All three settings layers share the home offset -4.75.
		settings.SoundLayer = Layer("SoundLayer", settings, -4.75f);
		settings.MusicLayer = Layer("MusicLayer", settings, -4.75f);
		settings.LefthandedLayer = Layer("LefthandedLayer", settings, -4.75f);
		// The sound, music and left-hand pairs sit at x -2.5, -1.2 and 0.1 on y 1.
		settings.soundOnButton = Btn("soundOnButton", settings.SoundLayer, -2.5f, 1f);
		settings.soundOffButton = Btn("soundOffButton", settings.SoundLayer, -2.5f, 1f);
		settings.musicOnButton = Btn("musicOnButton", settings.MusicLayer, -1.2f, 1f);
		settings.musicOffButton = Btn("musicOffButton", settings.MusicLayer, -1.2f, 1f);
		settings.leftHandOnButton = Btn("leftHandOnButton", settings.LefthandedLayer, 0.1f, 1f);
		settings.leftHandOffButton = Btn("leftHandOffButton", settings.LefthandedLayer, 0.1f, 1f);
		// This Options component is added to the settings menu's object; it is a different object
		// from the Options the intro scene creates.
		Options options = settings.gameObject.AddComponent<Options>();
		options.lefthandButton = Btn("lefthandButton", settings.LefthandedLayer, 0.1f, -0.5f);
		options.lefthandToggle = Make<UIIndicator>("lefthandToggle", settings.LefthandedLayer, 0.9f, -0.5f);
		Transform volume = NguiPanel(settings);
		// i = 0 builds the sound controls and i = 1 the music ones. The sliders take Row(8) and
		// Row(9), which are 40 and 0, and the volume controllers take Row(10) and Row(11), which
		// are -40 and -80.
		for (int i = 0; i < 2; i++)
		{
			VolumeSlider slider = Make<VolumeSlider>(i == 0 ? "SoundSlider" : "MusicSlider", volume, new Vector3(B, Row(8 + i), 0f));
			// The cast picks the VolumeSlider.VolumeType value numbered i, the same index that
			// picks the SoundSlider or MusicSlider name.
			slider.volumeType = (VolumeSlider.VolumeType)i;
			slider.gameObject.AddComponent<BoxCollider>().size = Cell;
			slider.filler = Make<UISprite>("Filler", slider.transform);
			// The filler is scaled to a full Cell, the same size as the slider's collider.
			slider.filler.transform.localScale = Cell;
			slider.label = Label("Label", slider.transform, 0f, 0f, "");
			VolumeController shown = Make<VolumeController>(i == 0 ? "SoundVolume" : "MusicVolume", volume, new Vector3(B, Row(10 + i), 0f));
			shown.volumeType = i == 0 ? VolumeType.Sound : VolumeType.Music;
			shown.textLabel = Label("Label", shown.transform, 0f, 0f, "");
			shown.slider = shown.gameObject.AddComponent<UISlider>();
			shown.slider.eventReceiver = shown.gameObject;
			// NGUI's UISlider sends functionName to eventReceiver when its value changes, so
			// changes arrive at OnVolumeChange on the controller's own object.
			shown.slider.functionName = "OnVolumeChange";
		}
		// The difficulty label takes Row(12), -120, just below the four volume rows.
		Label("Label", Make<DifficultyUpdater>("Difficulty", volume, new Vector3(B, Row(12), 0f)).transform, 0f, 0f, "");

		// Credits, and the links screen (pushed by "more games" and by the credits' links button).
		Back(credits);
		credits.welvitorButton = Btn("welvitorButton", credits, -2.5f, 0.5f);
		credits.copyrightsButton = Btn("copyrightsButton", credits, -1.2f, 0.5f);
		credits.smButton = Btn("smButton", credits, 0.1f, 0.5f);
		// The links button is placed on the credits menu but stored on LinksBtns, which lives on
		// the main menu's credits layer.
		social.linksButton = Btn("linksButton", credits, -1.2f, -1f);
		Text("Title", credits, -1.3f, 2f, "Credits");
		Back(links);
		// The links screen's three layers share the main menu's home offset of -3.25.
		links.BuyLayer = Layer("BuyLayer", links, -3.25f);
		links.JokeLayer = Layer("JokeLayer", links, -3.25f);
		links.PiratopediaLayer = Layer("PiratopediaLayer", links, -3.25f);
		links.buyButton = Btn("buyButton", links.BuyLayer, -2.5f, 0.5f);
		links.jokesButton = Btn("jokesButton", links.JokeLayer, -1.2f, 0.5f);
		links.piratopediaButton = Btn("piratopediaButton", links.PiratopediaLayer, 0.1f, 0.5f);

		// Weapon shop (main-menu variant): the menu is its own buy layer over a backdrop, so the menu's Show and the
		// shop's closing (which hides the layer) show and hide the same screen; one button per item, its look in
		// three marks; the message popup.
		UILayer wares = shop.weaponsBuyLayer = shopMenu.gameObject.AddComponent<UILayer>();
		shopMenu.gameObject.AddComponent<MeshRenderer>();
		shopMenu.backButton = Btn("backButton", wares, -3.4f, -2.5f);
		// There is one buy button per BUYITEM name, each cast back to the value numbered i.
		string[] items = Enum.GetNames(typeof(WeaponBuyButton.BUYITEM));
		shop.weaponBuyButtons = new WeaponBuyButton[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			// Buttons go four to a row: x = -3.2 + (i % 4) * 1.1 and y = 1.2 - (i / 4) * 1.5, with
			// integer division. For example, i = 5 gives (-2.1, -0.3), the second button of the
			// second row.
			WeaponBuyButton w = shop.weaponBuyButtons[i] = Make<UIButtonMultiState>("Buy" + items[i], wares, -3.2f + i % 4 * 1.1f, 1.2f - i / 4 * 1.5f).gameObject.AddComponent<WeaponBuyButton>();
			w.buyItem = (WeaponBuyButton.BUYITEM)i;
			// The dollar sign, lock and purchased stamp sit side by side above the button at x
			// -0.3, 0 and 0.3.
			w.dollarSign = Mark("dollarSign", w, -0.3f);
			w.lockedIcon = Mark("lockedIcon", w, 0f);
			w.purchasedStamp = Mark("purchasedStamp", w, 0.3f);
		}
		shop.restoreButton = Make<RestoreItemsButton>("RestoreItems", wares, 0.1f, -1.8f);
		// RestoreItemsButton takes its press from the UIButtonWelvitor added on its own object.
		shop.restoreButton.restoreButton = shop.restoreButton.gameObject.AddComponent<UIButtonWelvitor>();
		// The shop's return target is the main menu's levels layer, the one that holds play and
		// levels.
		shop.mainMenuLayer = levels;
		shop.mainMenuObject = main;
		// The message popup sits in front of the menus (nearer the camera), so its background takes the touches.
		LoadingPurchases popup = shop.loadingPurchases = Make<LoadingPurchases>("LoadingPurchases", ui.transform, new Vector3(0f, 0f, -1f));
		popup.bgButton = Btn("bgButton", popup, 0f, 0f);
		// At 8 by 6 units, the background button is large enough to sit behind every menu button.
		popup.bgButton.transform.localScale = new Vector3(8f, 6f, 1f);
		popup.textView = Text("textView", popup, -1.3f, 0.5f, "");
		popup.progressView = Make<UIView>("progressView", popup, -1.3f, -0.5f);

		Back(profiles);
		Profiles(NguiPanel(profiles));
		// The gold store gets no Back call, because Store gives it a back button of its own in
		// NGUI space.
		Store(store, NguiPanel(store));

		// The credits' pages: the mouse wheel springs the next or previous page into place.
		CustomScroller pages = Make<CustomScroller>("Pages", NguiPanel(credits), new Vector3(0f, 100f, 0f));
		// The SpringPanel starts disabled, so no spring motion runs when the scene loads.
		pages.gameObject.AddComponent<SpringPanel>().enabled = false;
		pages.panels = new List<Transform>();
		for (int i = 0; i < 3; i++)
			pages.panels.Add(Label("Page" + (i + 1), pages.transform, 600f * i, 0f, "Credits page " + (i + 1)).transform);
	}

	/// <summary>The profile screen (NGUI): the list, new/select/delete, and the create and delete panels.</summary>
	static void Profiles(Transform ngui)
	{
		// The controller sits at column A, Row(0), that is (280, 360). Every button and panel
		// below is placed relative to it and sends its message to its object.
		ProfileController p = Make<ProfileController>("ProfileController", ngui, new Vector3(A, Row(0), 0f));
		GameObject me = p.gameObject;
		p.selectedProfileColor = Color.yellow;
		UIGrid grid = Make<UIGrid>("ProfileGrid", p.transform, new Vector3(0f, -40f, 0f));
		grid.arrangement = UIGrid.Arrangement.Vertical;
		// List entries stack downward 40 pixels apart, starting 40 pixels below the controller.
		grid.cellHeight = 40f;
		p.profileGrid = grid.gameObject;
		NguiButton("NewProfileButton", p.transform, 0f, 0f, "New", me, "OnNewProfileButtonPressed");
		NguiButton("SelectButton", p.transform, 0f, -240f, "Select", me, "OnSelectButtonPressed");
		NguiButton("DeleteButton", p.transform, 0f, -280f, "Delete", me, "OnDeleteProfileButtonPressed");

		// The three panels sit 120 pixels apart, at -320, -440 and -560 below the controller, and
		// all three are hidden before the method ends.
		p.createProfilePanel = Obj("CreateProfilePanel", p.transform, new Vector3(0f, -320f, 0f));
		// The name label starts with the default text Captain.
		p.newProfile = Label("NewProfileName", p.createProfilePanel.transform, 0f, 0f, "Captain");
		NguiButton("CreateButton", p.createProfilePanel.transform, 0f, -40f, "Create", me, "OnCreateButtonPressed");
		NguiButton("CancelButton", p.createProfilePanel.transform, 0f, -80f, "Cancel", me, "OnCancelButtonPressed");
		p.deleteProfilePanel = Obj("DeleteProfilePanel", p.transform, new Vector3(0f, -440f, 0f));
		p.deleteProfile = Label("DeleteQuestion", p.deleteProfilePanel.transform, 0f, 0f, "");
		NguiButton("YesButton", p.deleteProfilePanel.transform, 0f, -40f, "Yes", me, "OnDeleteProfile");
		NguiButton("NoButton", p.deleteProfilePanel.transform, 0f, -80f, "No", me, "OnCancelButtonPressed");
		p.errorDeletePanel = Obj("ErrorDeletePanel", p.transform, new Vector3(0f, -560f, 0f));
		Label("ErrorMessage", p.errorDeletePanel.transform, 0f, 0f, "The profile in use cannot be deleted");
		NguiButton("OkButton", p.errorDeletePanel.transform, 0f, -40f, "OK", me, "OnCancelButtonPressed");
		p.createProfilePanel.SetActive(false);
		p.deleteProfilePanel.SetActive(false);
		p.errorDeletePanel.SetActive(false);

		// A list entry: a label that sends OnProfileButtonPressed(itself), with a highlight shown while chosen.
		// ProfileController sets an entry's parent, which keeps the world scale: the prefab has the pixel scale.
		GameObject item = Engine.CreatePrefab("ProfileItem");
		item.layer = NGUI;
		item.transform.localScale = Vector3.one * (3f / 384f);
		GameObject highlight = Obj("Highlight", item.transform);
		item.AddComponent<UILabel>();
		// The entry's collider is a full Cell, measured in the entry's own units.
		item.AddComponent<BoxCollider>().size = Cell;
		ButtonPress press = item.AddComponent<ButtonPress>();
		// ButtonPress sends OnProfileButtonPressed. ProfileButton holds the highlight, which
		// starts hidden.
		press.functionName = "OnProfileButtonPressed";
		item.AddComponent<ProfileButton>().highlight = highlight;
		// The highlight's marker label sits 100 units to the right of the entry's text.
		Label("HighlightLabel", highlight.transform, 100f, 0f, "<");
		highlight.SetActive(false);
		p.profileItemPref = item;
	}

	/// <summary>
	/// The gold-coin store (NGUI): the coin balance and the grid the packs go in; beside them "BackButton", the
	/// menu's own back button, with the ButtonPress StoreController looks for.
	/// </summary>
	static void Store(UIMenu menu, Transform panel)
	{
		// The back button is placed at (-430, -330) in the panel, the lower-left area, scaled to
		// 128 by 128.
		menu.backButton = Make<UIButtonWelvitor>("BackButton", panel, new Vector3(-430f, -330f, 0f));
		// Layer 0 is Unity's Default layer, not the NGUI layer used by the entries in this file's
		// prefabs.
		menu.backButton.gameObject.layer = 0;
		menu.backButton.transform.localScale = new Vector3(128f, 128f, 1f);
		// MenuControllerObject tells the back button's ButtonPress which menu object it belongs
		// to.
		menu.backButton.gameObject.AddComponent<ButtonPress>().MenuControllerObject = menu.gameObject;
		// The store and its item grid share Row(1), 320, and the coin balance label sits one row
		// higher, at Row(0), 360.
		StoreController store = Make<StoreController>("Store", panel, new Vector3(B, Row(1), 0f));
		store.CoinsAmountLabel = Label("CoinsAmount", panel, B, Row(0), "");
		UIGrid grid = Make<UIGrid>("ItemGrid", panel, new Vector3(B, Row(1), 0f));
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 40f;
		store.ItemGridObject = grid.gameObject;
		// Each pack is a separate prefab built by Pack with the same labels, collider and
		// StoreButton.
		store.BeginnerWeaponPackPref = Pack("BeginnerWeaponPack");
		store.PirateWeaponPackPref = Pack("PirateWeaponPack");
		store.SerialPirateExclusiveWeaponPackPref = Pack("SerialPirateExclusiveWeaponPack");
	}

	/// <summary>
	/// Builds one store pack prefab: empty header, description and price labels, a coin icon, a
	/// money icon, a Cell-sized collider, and a StoreButton with its two texts.
	/// </summary>
	static GameObject Pack(string name)
	{
		GameObject pack = Engine.CreatePrefab(name);
		pack.layer = NGUI;
		string[] labels = { "HeaderLabel", "DescLabel", "PriceLabel" };
		for (int i = 0; i < labels.Length; i++)
			Label(labels[i], pack.transform, 0f, 0f, "");
		Label("CoinIcon", pack.transform, 0f, 0f, "coins");
		// The money icon starts hidden, so a fresh pack shows only the coin icon.
		Label("MoneyIcon", pack.transform, 0f, 0f, "$").gameObject.SetActive(false);
		pack.AddComponent<UIPanel>();
		pack.AddComponent<BoxCollider>().size = Cell;
		UILabel buy = pack.AddComponent<UILabel>();
		StoreButton button = pack.AddComponent<StoreButton>();
		// The chained assignment puts Buy both on the root label and into buyText, so the two
		// start equal.
		button.buyText = buy.text = "Buy";
		button.confirmText = "Confirm";
		return pack;
	}

	// NGUI parts of the menus sit in two columns on the right third of the screen, where no studio button is, one
	// 40-pixel row each, so a touch on one never reaches another (NGUI colliders stay live in hidden menus).
	const float A = 280f, B = 440f;
	/// <summary>
	/// Cell is 140 by 34 pixels. That is 6 pixels shorter than a row, so stacked colliders never
	/// touch, and narrower than the 160-pixel gap between columns A and B, so the two columns never
	/// overlap.
	/// </summary>
	static readonly Vector3 Cell = new Vector3(140f, 34f, 1f);

	/// <summary>
	/// Gives the y of row k, counting down 40 pixels from 360: Row(0) = 360, Row(8) = 40, Row(14) =
	/// -200.
	/// </summary>
	static float Row(int k)
	{
		return 360f - 40f * k;
	}

	/// <summary>
	/// For three columns x = -2.9 + 1.4 (i % 3), and for four x = -3.2 + 1.1 (i % 4); y = 1.2 - 2
	/// (i / columns). For example, the extra menu's seventh button, i = 6 with four columns, lands
	/// at (-1.0, -0.8).
	/// </summary>
	static UIButtonMultiState LevelButton(UIMenu menu, int i, Loader.Level level, int columns)
	{
		UIButtonMultiState b = Make<UIButtonMultiState>("Level" + (i + 1), menu, (columns == 3 ? -2.9f + 1.4f * (i % 3) : -3.2f + 1.1f * (i % 4)), 1.2f - i / columns * 2f);
		LevelStars stars = b.gameObject.AddComponent<LevelStars>();
		stars.level = level;
		stars.Star1 = Mark("Star1", b, -0.3f);
		stars.Star2 = Mark("Star2", b, 0f);
		stars.Star3 = Mark("Star3", b, 0.3f);
		stars.lockedShipIcon = Make<UIView>("LockedShip", b, 0f, -0.7f);
		// The locked and unlocked ship icons overlap at the same spot below the button, both at
		// 0.3 scale.
		stars.unlockedShipIcon = Make<UIView>("UnlockedShip", b, 0f, -0.7f);
		stars.lockedShipIcon.transform.localScale = stars.unlockedShipIcon.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
		return b;
	}

	/// <summary>
	/// Sets the public fields level1Button to level6Button on the menu's runtime type by
	/// reflection. If a field is missing, GetField returns null and SetValue throws, and b must
	/// hold at least six entries.
	/// </summary>
	static void SetLevels(UIMenu menu, UIButtonMultiState[] b)
	{
		for (int i = 0; i < 6; i++)
			menu.GetType().GetField("level" + (i + 1) + "Button").SetValue(menu, b[i]);
	}

	static UIButtonWelvitor Btn(string name, Component parent, float x, float y)
	{
		return Make<UIButtonWelvitor>(name, parent, x, y);
	}

	static UILayer Layer(string name, Component menu, float homeX)
	{
		return Make<UILayer>(name, menu, homeX, 0f);
	}

	/// <summary>
	/// Appends one MenuButtonLink to the source menu's links, tying the button to the menu it
	/// opens.
	/// </summary>
	static void Link(UIMenu menu, UIElement button, UIMenu target)
	{
		MenuButtonLink link = new MenuButtonLink();
		link.button = button;
		link.menu = target;
		menu.links.Add(link);
	}

	/// <summary>
	/// Every back button made here lands at (-3.4, -2.5), the same spot the weapon shop's back
	/// button uses.
	/// </summary>
	static void Back(UIMenu menu)
	{
		menu.backButton = Btn("backButton", menu, -3.4f, -2.5f);
	}

	/// <summary>
	/// A lock mark centred on the button at half scale, unlike Mark, which sits above it.
	/// </summary>
	static UIView Lock(string name, Component button)
	{
		UIView v = Make<UIView>(name, button, 0f, 0f);
		v.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		return v;
	}

	/// <summary>A small mark above a button (a star, a price tag, a lock); marks take no touches.</summary>
	static UIView Mark(string name, Component button, float x)
	{
		// Marks sit 0.6 above the button's centre at quarter scale, and x offsets of -0.3, 0 and
		// 0.3 put three in a row.
		UIView v = Make<UIView>(name, button, x, 0.6f);
		v.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
		return v;
	}
}
