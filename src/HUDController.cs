/*
 * Runs the in-game HUD as a scene singleton: Awake publishes the instance in `current`, and Start
 * subscribes to the pause button, the handedness option and score updates. HideHud and ShowHud
 * slide each UI layer between a hidden offset and its on-screen spot, choosing spots from the
 * left-handed, joystick and phone-aspect options. The end-of-level entry points hide the HUD
 * before opening the pause, game-over, win or weapon-unlock menus. Each frame, Update closes menus
 * that should not be open together and refreshes the ships-alive counters. Callers are told of HUD
 * and pause changes through the four Action events.
 */
using System;
using UnityEngine;

public class HUDController : MonoBehaviour
{
	private const string WAVE_TIMEOUT_MSG = "str_msg_WAVE_TIMEOUT_MSG";

	private const string MESSAGE = "str_msg_SCORE";

	private const string MULTIPLIERMESSAGE = "str_msg_MULTIPLIERMESSAGE";

	public event Action onHideHud;

	public event Action onShowHud;

	public event Action onPauseClicked;

	public event Action onResumeClicked;

	private bool bIsChanged;

	private const float OFFSET = 2f;

	private const float OFFSET_Y = 1.2f;

	private const float ANIMATION_TIME = 7.5f;

	/// <summary>
	/// Offsets are in the same units that Move and MoveTo take: TOP is (0, 1.2) and LEFT_SIDE is
	/// (-2, 0), so a doubled LEFT_SIDE is (-4, 0).
	/// </summary>
	private readonly Vector2 BOTTOM = -Vector2.up * OFFSET_Y;

	private readonly Vector2 CENTER = Vector2.zero;

	private readonly Vector2 LEFT_SIDE = -Vector2.right * OFFSET;

	private readonly Vector2 RIGHT_SIDE = Vector2.right * OFFSET;

	private readonly Vector2 TOP = Vector2.up * OFFSET_Y;

	public UILayer bottomDownLine;

	public UILayer bottomLeftLine;

	public UILayer bottomRightLine;

	public UILayer bottomRightSpecialWeaponLine;

	public HUDCannon cannon;

	public CenterMsg centerMsg;

	public UIMenu gameMenu;

	public GameMenuScores gameMenuScores;

	public UIMenu gameOverMenu;

	public UIMenu gameWinMenu;

	public HUDGold gold;

	public HUDHealth krakenHealth;

	public UILayer leftLine;

	public UIButtonWelvitor pauseBtn;

	public HUDHealth playerHealth;

	public UILayer rightLine;

	public UITextView scoresText;

	public ShipPoints shipPoints;

	public SpecialWeaponArea specialWeapons;

	public UILayer topLine;

	public UITextView waveTimer;

	public UITextView playedTimeText;

	public HUDWheel wheel;

	public UnlockWeaponMenu unlockWeaponMenu;

	public WeaponPurchase wpnPurchaseLayer;

	/// <summary>
	/// While true, HideHud and ShowHud leave the special-weapon line alone; HideSpecialWeapon sets
	/// it and ShowSpecialWeapon clears it.
	/// </summary>
	public bool bNoSpecialAmmo;

	/// <summary>
	/// Latch for HideDoubleElements: pause and resume clicks clear it, and it is set again once
	/// leftover menus have been closed after the game runs unpaused.
	/// </summary>
	private bool bHiddenElements;

	/// <summary>
	/// Set by Awake, so the instance that ran Awake last is the one other scripts reach.
	/// </summary>
	public static HUDController current;

	public void Awake()
	{
		HUDController.current = this;
	}

	private void Start()
	{
		// For right-handed play the special-weapon line is sent to (10, 10), with 10 as the
		// animation argument.
		if (this.bottomRightSpecialWeaponLine != null && !Options.lefthanded)
		{
			this.bottomRightSpecialWeaponLine.MoveTo(new Vector2(10f, 10f), 10f);
		}
		if (this.unlockWeaponMenu != null)
		{
		}
		// RegisterEvents needs pauseBtn assigned and ScoresController.current already set, so the
		// scores controller must have initialised before this Start.
		this.RegisterEvents();
		// The kraken bar stays hidden until OnSpawnKraken shows it.
		this.krakenHealth.show = false;
		this.bNoSpecialAmmo = false;
	}

	public void ShowGameMenu()
	{
		this.HideHud();
		this.ShowBanner();
		this.gameMenu.Show();
	}

	public void ShowGameOverMenu()
	{
		this.HideHud();
		this.ShowBanner();
		this.ShowGameMenuScores();
		this.gameOverMenu.Show();
	}

	/// <summary>
	/// When an unlock is asked for and the unlock menu exists, UnlockNextWeapon either opens that
	/// menu or calls back here with false. That second call hides the HUD again and then shows the
	/// scores and the win menu.
	/// </summary>
	public void ShowGameWinMenu(bool bUnlockWeapon)
	{
		this.HideHud();
		this.ShowBanner();
		if (this.unlockWeaponMenu != null && bUnlockWeapon)
		{
			this.UnlockNextWeapon();
		}
		else
		{
			this.ShowGameMenuScores();
			this.gameWinMenu.Show();
		}
	}

	/// <summary>
	/// Chooses the reward from the level just loaded. The weapon is unlocked on the hero ship only
	/// while the chapter's open-level counter is at or below the listed value and the weapon is not
	/// already unlocked. The menu text and index are set either way. For a level missing from the
	/// switch, the index stays 0 and nothing is unlocked, so the flow ends in the plain win menu.
	/// </summary>
	private void UnlockNextWeapon()
	{
		bool unlocked = false;
		int weaponIndex = 0;
		switch (Loader.CurrentLoadedLevel)
		{
		case Loader.Level.Level1:
			if (Game.openLevelCH1 <= 9)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.HomingRockets);
			}
			// Level 1 also unlocks arsenal slots 2, 4 and 6 directly, without the progress check;
			// its menu text names three weapons.
			if (Scenario.current.heroShip != null)
			{
				Scenario.current.heroShip.arsenal.weapons[2].UnlockWeapon();
				Scenario.current.heroShip.arsenal.weapons[4].UnlockWeapon();
				Scenario.current.heroShip.arsenal.weapons[6].UnlockWeapon();
			}
			weaponIndex = 2;
			{
				string firstText = Language.Get("str_text_weapon_HOMING_ROCKETS") + ", ";
				string secondText = Language.Get("str_text_weapon_HUMAN_CATAPULT") + ", " + Language.Get("str_text_weapon_SLOWDOWN_HARPOON");
				this.unlockWeaponMenu.SetText(firstText, secondText);
			}
			if (AppInfo.PAYINGVERSION)
			{
				WeaponsPurchased.BuySet1();
			}
			break;
		case Loader.Level.Level4:
			if (Game.openLevelCH1 <= 12)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.Mortar);
			}
			weaponIndex = 9;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_MORTAR_1"), Language.Get("str_msg_unlock_MORTAR_2"));
			break;
		case Loader.Level.Level6:
			if (Game.openLevelCH1 <= 14)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.ClusterBomb);
			}
			weaponIndex = 3;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_CLUSTER_1"), Language.Get("str_msg_unlock_CLUSTER_2"));
			break;
		case Loader.Level.Level9:
			if (Game.openLevelCH2 <= 17)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.TheNet);
			}
			weaponIndex = 5;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_NET_1"), Language.Get("str_msg_unlock_NET_2"));
			break;
		case Loader.Level.Level12:
			if (Game.openLevelCH2 <= 20)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.MineBarrels);
			}
			weaponIndex = 7;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_MINE_1"), Language.Get("str_msg_unlock_MINE_2"));
			break;
		case Loader.Level.Level15:
			if (Game.openLevelCH3 <= 23)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.FartBomb);
			}
			weaponIndex = 8;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_FARTBOMB_1"), Language.Get("str_msg_unlock_FARTBOMB_2"));
			break;
		case Loader.Level.Chapter4Level1:
			if (Game.openLevelCH4 <= 27)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.FloatingTurret);
			}
			weaponIndex = 10;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_TURRET_1"), Language.Get("str_msg_unlock_TURRET_2"));
			break;
		case Loader.Level.Chapter4Level3:
			if (Game.openLevelCH4 <= 29)
			{
				unlocked = this.UnlockWeapon(WeaponType.Type.VortexMine);
			}
			weaponIndex = 11;
			this.unlockWeaponMenu.SetText(Language.Get("str_msg_unlock_VORTEX_1"), Language.Get("str_msg_unlock_VORTEX_2"));
			break;
		}
		// This is reached for every level, whether or not a weapon was newly unlocked in this
		// call.
		WeaponsPurchased.LevelUnlockWeapon((WeaponType.Type)weaponIndex);
		// The unlock menu opens only for a fresh unlock; otherwise the win screen is shown through
		// the non-unlock branch.
		if (unlocked)
		{
			SoundManager.PlayOnce(SoundManager.Clip.WeaponUnlocked);
			if (this.unlockWeaponMenu != null)
			{
				this.unlockWeaponMenu.WpnUnlockIndex = weaponIndex;
				this.unlockWeaponMenu.Activate();
			}
		}
		else
		{
			this.ShowGameWinMenu(false);
		}
	}

	public void HidePauseButton()
	{
		this.rightLine.MoveTo(this.TOP, ANIMATION_TIME);
	}

	/// <summary>
	/// Returns true only when a hero ship exists and WeaponsPurchased does not report the type as
	/// really unlocked. The enum value is used directly as the index into arsenal.weapons.
	/// </summary>
	private bool UnlockWeapon(WeaponType.Type type)
	{
		if (Scenario.current.heroShip != null)
		{
			if (!WeaponsPurchased.IsRealUnlocked(type))
			{
				Scenario.current.heroShip.arsenal.weapons[(int)type].UnlockWeapon();
				return true;
			}
			return false;
		}
		return false;
	}

	private void ShowGameMenuScores()
	{
		this.gameMenuScores.show = true;
		this.gameMenuScores.ShowTexts();
		this.gameMenuScores.UpdateScores(ScoresController.current.result);
		// The highscore key is the loaded scene index cast to Loader.Level, so scene indices must
		// line up with that enum.
		this.gameMenuScores.SetHighscoreText(Highscores.GetLevelHighscore((Loader.Level)Application.loadedLevel));
	}

	private void HideGameMenuScores()
	{
		this.gameMenuScores.show = false;
		this.gameMenuScores.HideTexts();
	}

	public void HideGameMenu()
	{
		this.gameMenu.Hide();
		this.ShowHud();
	}

	public void OnWin()
	{
		this.centerMsg.ShowMessage(CenterMsg.Message.GameWin);
		// The end jingle is skipped when the music volume is below 0.01.
		if (Options.music >= 0.01f)
		{
			SoundManager.PlayOnce(SoundManager.Clip.LevelEnd);
		}
	}

	public void OnGameOver()
	{
		this.centerMsg.ShowMessage(CenterMsg.Message.GameOver);
		if (Options.music >= 0.01f)
		{
			SoundManager.PlayOnce(SoundManager.Clip.GameOver);
		}
	}

	public void OnSpawnKraken()
	{
		this.centerMsg.ShowMessage(CenterMsg.Message.KrakenCometh);
		this.krakenHealth.show = true;
	}

	public void HideKrakenHealth()
	{
		this.krakenHealth.show = false;
	}

	/// <summary>
	/// Only the score is shown, with a leading space; the multiplier argument is not displayed.
	/// </summary>
	public void OnScoresUpdated(int scores, int multiplier)
	{
		this.scoresText.text = string.Format(" {0}", scores);
	}

	public void OnSpawnWave(int index, int wavesCount)
	{
		// Wave 1 plays the level-start clip and every later wave plays the wave-start clip. For
		// example, with wavesCount 5, index 1 plays LevelStart and index 5 plays WaveStart and
		// also shows the wave message and the wave timer.
		SoundManager.PlayOnce((index != 1) ? SoundManager.Clip.WaveStart : SoundManager.Clip.LevelStart);
		if (index == wavesCount)
		{
			this.centerMsg.ShowMessage(CenterMsg.Message.WaveSpawn);
			if (this.waveTimer != null)
			{
				this.waveTimer.show = true;
			}
		}
	}

	private void Update()
	{
		this.HideDoubleElements();
		// With NGUI off, both text views are forced visible and rewritten every frame as
		// "alive/total", for example "3/12". Hiding or clearing them elsewhere therefore lasts
		// only until the next frame.
		if (!Options.UseNGUI)
		{
			if (this.playedTimeText != null)
			{
				if (!this.playedTimeText.show)
				{
					this.playedTimeText.show = true;
				}
				this.playedTimeText.text = string.Format("{0}/{1}", ShipsCounter.ShipsAlive, ShipsCounter.ShipsTotal);
			}
			if (this.waveTimer != null)
			{
				if (!this.waveTimer.show)
				{
					this.waveTimer.show = true;
				}
				this.waveTimer.text = string.Format("{0}/{1}", ShipsCounter.ShipsAlive, ShipsCounter.ShipsTotal);
			}
		}
	}

	public void HideDoubleElements()
	{
		// While the win or game-over menu is up, the pause menu, the unlock menu and the purchase
		// layer are forced closed each frame, so only the end screen remains.
		if (this.gameWinMenu != null && this.gameOverMenu != null && (this.gameWinMenu.show || this.gameOverMenu.show))
		{
			if (this.gameMenu != null && this.gameMenu.show)
			{
				this.gameMenu.show = false;
			}
			if (this.unlockWeaponMenu != null && this.unlockWeaponMenu.show)
			{
				this.unlockWeaponMenu.show = false;
			}
			if (this.wpnPurchaseLayer != null && this.wpnPurchaseLayer.gameObject.active)
			{
				this.wpnPurchaseLayer.gameObject.active = false;
			}
		}
		// Runs once after each pause or resume click, on the first frame the game is unpaused: it
		// closes the purchase layer and pause menu, then sets the latch.
		if (!Game.pause && !this.bHiddenElements)
		{
			if (this.wpnPurchaseLayer != null && this.wpnPurchaseLayer.gameObject.active)
			{
				this.wpnPurchaseLayer.gameObject.active = false;
			}
			if (this.gameMenu != null && this.gameMenu.show)
			{
				this.gameMenu.show = false;
			}
			this.bHiddenElements = true;
		}
	}

	public void OnWaveTimerUpdate(float timeout)
	{
		if (this.playedTimeText != null)
		{
			this.playedTimeText.text = string.Empty;
		}
	}

	public void OnWaveTimeOut()
	{
		if (this.waveTimer != null)
		{
			this.waveTimer.show = false;
		}
	}

	public void OnWaveDied(int index)
	{
		this.centerMsg.ShowMessage(CenterMsg.Message.WaveDie, index);
	}

	public void OnResumeClicked()
	{
		// Does nothing unless the game is paused, so repeated clicks cannot raise the event twice.
		if (Game.pause)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			if (this.onResumeClicked != null)
			{
				this.onResumeClicked();
			}
			this.bHiddenElements = false;
			// A scenario of Type 3 is cast to TutorialLevel3, so that type value must belong only
			// to that scenario class.
			if (Scenario.current.Type == 3)
			{
				TutorialLevel3 tutorialLevel = (TutorialLevel3)Scenario.current;
				if (tutorialLevel != null)
				{
					tutorialLevel.UnlockWeapons();
				}
			}
		}
	}

	/// <summary>
	/// Subscribed to the pause button in RegisterEvents; ignored while already paused.
	/// </summary>
	private void OnPauseClicked(UIElement arg)
	{
		if (!Game.pause)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			if (this.onPauseClicked != null)
			{
				this.onPauseClicked();
			}
			this.bHiddenElements = false;
		}
	}

	public void ShowBanner()
	{
	}

	public void HideBanner()
	{
	}

	public void ShowString(string msg, bool bLarge)
	{
		this.centerMsg.ShowString(msg, bLarge);
	}

	public void DisableHud()
	{
		this.pauseBtn.disabled = true;
	}

	/// <summary>
	/// Slides the layers out toward the side they entered from. Left-handed, the bottom-right and
	/// special-weapon lines go to (2, 0) and the wheel to (-2, 0). Right-handed mirrors this with
	/// doubled offsets: the wheel goes to (4, 0) and the right-side lines to (-4, 0). The wheel
	/// moves only with the joystick option on.
	/// </summary>
	public void HideHud()
	{
		if (Options.lefthanded)
		{
			this.bottomRightLine.MoveTo(this.RIGHT_SIDE, ANIMATION_TIME);
			if (!this.bNoSpecialAmmo)
			{
				this.bottomRightSpecialWeaponLine.MoveTo(this.RIGHT_SIDE, ANIMATION_TIME);
			}
			if (Options.joystick)
			{
				this.bottomLeftLine.MoveTo(this.LEFT_SIDE, ANIMATION_TIME);
			}
		}
		else
		{
			if (Options.joystick)
			{
				this.bottomLeftLine.MoveTo(this.RIGHT_SIDE + this.RIGHT_SIDE, ANIMATION_TIME);
			}
			this.bottomRightLine.MoveTo(this.LEFT_SIDE + this.LEFT_SIDE, ANIMATION_TIME);
			if (!this.bNoSpecialAmmo)
			{
				this.bottomRightSpecialWeaponLine.MoveTo(this.LEFT_SIDE + this.LEFT_SIDE, ANIMATION_TIME);
			}
		}
		this.rightLine.MoveTo(this.TOP, ANIMATION_TIME);
		this.topLine.MoveTo(this.TOP, ANIMATION_TIME);
		this.bottomDownLine.MoveTo(this.RIGHT_SIDE, ANIMATION_TIME);
		this.shipPoints.show = false;
		if (this.onHideHud != null)
		{
			this.onHideHud();
		}
	}

	/// <summary>
	/// Move(from, to, time) slides each layer from its hidden offset to a tuned spot. Targets
	/// differ for phone aspect and handedness. Non-phone right-handed: rightLineOffset ends as
	/// (0.06, 0.035), so the bottom-right line goes from (-4, 0) to (-1.94, 0.035). The
	/// special-weapon line goes to (-2, 0) - (0.065, 0) - (0, 0.7) = (-2.065, -0.7).
	/// </summary>
	public void ShowHud()
	{
		Vector2 rightLineOffset = new Vector2(0.08f, 0.05f);
		Vector2 specialWeaponOffset = new Vector2(0f, 0.7f);
		Vector2 wheelOffsetY = new Vector2(0f, 0.3f);
		Vector2 wheelOffsetX = new Vector2(0.05f, 0f);
		bool isPhone = Utils.IsPhoneAspectRatio();
		if (!isPhone)
		{
			if (Options.lefthanded)
			{
				if (Options.joystick)
				{
					this.bottomLeftLine.Move(this.LEFT_SIDE + wheelOffsetY, this.CENTER + wheelOffsetY - wheelOffsetX, ANIMATION_TIME);
				}
				this.bottomRightLine.Move(this.RIGHT_SIDE, this.CENTER + rightLineOffset, ANIMATION_TIME);
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.RIGHT_SIDE, this.CENTER - specialWeaponOffset, ANIMATION_TIME);
				}
			}
			else
			{
				Vector2 specialWeaponShift = new Vector2(0.13f, 0f);
				rightLineOffset = new Vector2(0.06f, -0.05f);
				if (Options.joystick)
				{
					this.bottomLeftLine.Move(this.RIGHT_SIDE + this.RIGHT_SIDE + wheelOffsetY, this.RIGHT_SIDE + wheelOffsetY + wheelOffsetX, ANIMATION_TIME);
				}
				// This overrides the -0.05 y set just above, so the y actually used is 0.035.
				rightLineOffset.y = 0.035f;
				this.bottomRightLine.Move(this.LEFT_SIDE + this.LEFT_SIDE, this.LEFT_SIDE + rightLineOffset, ANIMATION_TIME);
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.LEFT_SIDE + this.LEFT_SIDE, this.LEFT_SIDE - specialWeaponShift / 2f - specialWeaponOffset, ANIMATION_TIME);
				}
			}
			this.rightLine.Move(this.TOP, this.CENTER, ANIMATION_TIME);
			this.topLine.Move(this.TOP, this.CENTER, ANIMATION_TIME);
			this.bottomDownLine.Move(this.RIGHT_SIDE, this.CENTER, ANIMATION_TIME);
			this.centerMsg.Show(this.TOP, this.CENTER, ANIMATION_TIME);
		}
		else
		{
			// Phone layouts shift elements by 0.1 on x. Right-handed, the bottom-right line lands
			// at (-2, 0) - (0.26, -0.05) + (0.1, 0) = (-2.16, 0.05).
			Vector2 phoneShift = new Vector2(0.1f, 0f);
			Vector2 phoneWheelOffset = new Vector2(0f, 0.2f);
			specialWeaponOffset.y = 0.65f;
			if (Options.lefthanded)
			{
				if (Options.joystick)
				{
					this.bottomLeftLine.Move(this.LEFT_SIDE, this.CENTER - phoneShift + phoneWheelOffset, ANIMATION_TIME);
				}
				this.bottomRightLine.Move(this.RIGHT_SIDE, this.CENTER + phoneShift + rightLineOffset, ANIMATION_TIME);
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.RIGHT_SIDE, this.CENTER + phoneShift - specialWeaponOffset, ANIMATION_TIME);
				}
			}
			else
			{
				Vector2 phoneSpecialShift = new Vector2(0.13f, 0f);
				rightLineOffset = new Vector2(0.26f, -0.05f);
				if (Options.joystick)
				{
					this.bottomLeftLine.Move(this.RIGHT_SIDE + this.RIGHT_SIDE, this.RIGHT_SIDE + phoneShift + phoneWheelOffset, ANIMATION_TIME);
				}
				this.bottomRightLine.Move(this.LEFT_SIDE + this.LEFT_SIDE, this.LEFT_SIDE - rightLineOffset + phoneShift, ANIMATION_TIME);
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.LEFT_SIDE + this.LEFT_SIDE, this.LEFT_SIDE - phoneSpecialShift - phoneShift - specialWeaponOffset, ANIMATION_TIME);
				}
			}
			this.rightLine.Move(this.TOP, this.CENTER - phoneShift, ANIMATION_TIME);
			this.topLine.Move(this.TOP, this.CENTER, ANIMATION_TIME);
			this.bottomDownLine.Move(this.RIGHT_SIDE, this.CENTER, ANIMATION_TIME);
			this.centerMsg.Show(this.TOP, this.CENTER, ANIMATION_TIME);
		}
		// The special-weapon list is refreshed only when the special weapon is not hidden.
		if (!this.bNoSpecialAmmo)
		{
			this.specialWeapons.ShowWeapons();
		}
		if (this.onShowHud != null)
		{
			this.onShowHud();
		}
	}

	public void HideWheel()
	{
		this.bottomLeftLine.MoveTo(this.LEFT_SIDE, ANIMATION_TIME);
	}

	/// <summary>
	/// Pushes the special-weapon line out on the side matching handedness, then sets the flag so
	/// later HideHud and ShowHud calls skip it.
	/// </summary>
	public void HideSpecialWeapon()
	{
		if (!Options.lefthanded)
		{
			this.bottomRightSpecialWeaponLine.MoveTo(this.LEFT_SIDE + this.LEFT_SIDE, ANIMATION_TIME);
		}
		else
		{
			this.bottomRightSpecialWeaponLine.MoveTo(this.RIGHT_SIDE + this.RIGHT_SIDE, ANIMATION_TIME);
		}
		this.bNoSpecialAmmo = true;
	}

	/// <summary>
	/// The flag is cleared first, so the inner checks all pass. Targets differ from ShowHud.
	/// Non-phone right-handed subtracts the full 0.13 x-shift, giving (-2.13, -0.7). Phone uses a y
	/// offset of 0.9 instead of 0.65, so left-handed the line lands at (0.1, -0.9).
	/// </summary>
	public void ShowSpecialWeapon()
	{
		this.bNoSpecialAmmo = false;
		Vector2 specialWeaponOffset = new Vector2(0f, 0.7f);
		bool isPhone = Utils.IsPhoneAspectRatio();
		if (!isPhone)
		{
			if (Options.lefthanded)
			{
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.RIGHT_SIDE, this.CENTER - specialWeaponOffset, ANIMATION_TIME);
				}
			}
			else
			{
				Vector2 specialWeaponShift = new Vector2(0.13f, 0f);
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.LEFT_SIDE + this.LEFT_SIDE, this.LEFT_SIDE - specialWeaponShift - specialWeaponOffset, ANIMATION_TIME);
				}
			}
		}
		else
		{
			Vector2 phoneShift = new Vector2(0.1f, 0f);
			specialWeaponOffset.y = 0.9f;
			if (Options.lefthanded)
			{
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.RIGHT_SIDE, this.CENTER + phoneShift - specialWeaponOffset, ANIMATION_TIME);
				}
			}
			else
			{
				Vector2 phoneSpecialShift = new Vector2(0.13f, 0f);
				if (!this.bNoSpecialAmmo)
				{
					this.bottomRightSpecialWeaponLine.Move(this.LEFT_SIDE + this.LEFT_SIDE, this.LEFT_SIDE - phoneSpecialShift - phoneShift - specialWeaponOffset, ANIMATION_TIME);
				}
			}
		}
	}

	/// <summary>
	/// Pauses by setting Game.pause directly, so onPauseClicked is not raised and bHiddenElements
	/// is not reset here.
	/// </summary>
	public void ActivateWeaponPurchaseScreen()
	{
		this.HideHud();
		Game.pause = true;
		this.wpnPurchaseLayer.RegisterEvents();
		this.wpnPurchaseLayer.SetBackPauseEvent();
		this.wpnPurchaseLayer.weaponsBuyLayer.show = true;
	}

	public void MoveHud(bool isLefthanded)
	{
	}

	/// <summary>
	/// Called once from Start; the three subscriptions feed the pause click, handedness changes and
	/// score updates into this controller.
	/// </summary>
	private void RegisterEvents()
	{
		this.pauseBtn.onClicked += this.OnPauseClicked;
		Options.onLefthanded += this.MoveHud;
		ScoresController.current.onUpdated += this.OnScoresUpdated;
	}

	/// <summary>
	/// Cannon types not listed leave the current icon unchanged.
	/// </summary>
	public void ChangeCannonIcon(HUDCannon.CANNONTYPE cannonType)
	{
		switch (cannonType)
		{
		case HUDCannon.CANNONTYPE.NORMAL:
			this.cannon.ShowNormalButton();
			break;
		case HUDCannon.CANNONTYPE.FIRE:
			this.cannon.ShowFireButton();
			break;
		case HUDCannon.CANNONTYPE.ICE:
			this.cannon.ShowIceButton();
			break;
		case HUDCannon.CANNONTYPE.STEEL:
			this.cannon.ShowSteelButton();
			break;
		}
	}
}
