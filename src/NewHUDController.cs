/*
 * Central in-game HUD controller, reachable through the static current set in Awake. It slides the
 * edge layers in and out and opens the pause, game-over and win menus along with the score panel.
 * It turns game events such as score changes, waves, the kraken spawn, winning and losing into
 * messages and sounds. Pause clicks and resume calls are passed on as events after a click sound.
 * Start subscribes to ScoresController.current, so that controller must already exist then.
 */
using System;
using UnityEngine;



public class NewHUDController : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Localization keys; each result of Language.Get is used as a format string with one argument.
    /// </summary>
    private const string WAVE_TIMEOUT_MSG = "str_msg_WAVE_TIMEOUT_MSG";
    private const string MESSAGE = "str_msg_SCORE";
    private const string MULTIPLIERMESSAGE = "str_msg_MULTIPLIERMESSAGE";
    /// <summary>
    /// Off-screen targets: OFFSET moves layers sideways and OFFSET_Y moves them up or down.
    /// </summary>
    private const float OFFSET = 2.0f;
    private const float OFFSET_Y = 1.2f;
    /// <summary>
    /// Duration argument passed to every HUD layer move.
    /// </summary>
    private const float ANIMATION_TIME = 10.0f;
    #endregion

    #region Fields
    public UILayer bottomDownLine;

    public UILayer bottomLeftLine;

    public UILayer bottomRightLine;

    public CenterMsg centerMsg;

    public UIMenu gameMenu;

    public GameMenuScores gameMenuScores;

    public UIMenu gameOverMenu;

    public UIMenu gameWinMenu;

    public NewHUDGold gold;

    public HUDHealth krakenHealth;

    public HUDCannon leftCannon;

    public UILayer leftLine;

    public UITextView multiplierText;

    public UIButtonWelvitor pauseBtn;

    public HUDHealth playerHealth;

    public HUDCannon rightCannon;

    public UILayer rightLine;

    public UITextView scoresText;

    public ShipPoints shipPoints;

    public HUDSWCannon swCannon;

    public UILayer topLine;

    public UITextView waveTimer;

    public HUDWheel wheel;

    /// <summary>
    /// The last controller to run Awake; other code reaches the HUD through this field.
    /// </summary>
    public static NewHUDController current;
    #endregion

    #region Private Fields
    private readonly Vector2 BOTTOM = -Vector2.up * OFFSET_Y;

    private readonly Vector2 CENTER = Vector2.zero;

    private readonly Vector2 LEFT_SIDE = -Vector2.right * OFFSET;

    private readonly Vector2 RIGHT_SIDE = Vector2.right * OFFSET;

    private readonly Vector2 TOP = Vector2.up * OFFSET_Y;
    private bool bIsChanged = false;

    #endregion

    #region Public Events
    public event Action onHideHud;

    public event Action onShowHud;

    public event Action onPauseClicked;

    public event Action onResumeClicked;
    #endregion

    #region Public Methods
    public void Awake ()
    {
        current = this;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Kraken health stays hidden until OnSpawnKraken.
    /// </summary>
    private void Start()
    {
        RegisterEvents();
        krakenHealth.show = false;
    }

    public void ShowGameMenu()
    {
        HideHud();
        ShowBanner();
        gameMenu.Show();
    }
    
    

    /// <summary>
    /// The HUD slides out before the score panel and menu appear; the win menu follows the same
    /// order.
    /// </summary>
    public void ShowGameOverMenu()
    {
        HideHud();
        ShowBanner();
        ShowGameMenuScores();
        gameOverMenu.Show();
    }

    public void ShowGameWinMenu()
    {
        HideHud();
        ShowBanner();
        ShowGameMenuScores();
        gameWinMenu.Show();
    }

    private void ShowGameMenuScores()
    {
        gameMenuScores.show = true;
        gameMenuScores.ShowTexts();
        gameMenuScores.UpdateScores(ScoresController.current.result);
        // The highscore lookup casts the loaded scene index to Loader.Level, so the scene order
        // must match that enum.
        gameMenuScores.SetHighscoreText(Highscores.GetLevelHighscore((Loader.Level) Application.loadedLevel));
    }

    private void HideGameMenuScores()
    {
        gameMenuScores.show = false;
        gameMenuScores.HideTexts();
    }

    public void HideGameMenu()
    {
        gameMenu.Hide();
        ShowHud();
    }

    public void OnWin()
    {
        centerMsg.ShowMessage(CenterMsg.Message.GameWin); 
		SoundManager.PlayOnce(SoundManager.Clip.LevelEnd);
    }

    public void OnGameOver()
    {
        centerMsg.ShowMessage(CenterMsg.Message.GameOver); 
        SoundManager.PlayOnce(SoundManager.Clip.GameOver);
    }

    public void OnSpawnKraken()
    {
        centerMsg.ShowMessage(CenterMsg.Message.KrakenCometh);
        krakenHealth.show = true;
    }

    /// <summary>
    /// Called through ScoresController's onUpdated event; both texts are rebuilt from localized
    /// format strings.
    /// </summary>
    public void OnScoresUpdated(int scores, int multiplier)
    {
        scoresText.text = string.Format(Language.Get(MESSAGE),scores);
        multiplierText.text = string.Format(Language.Get(MULTIPLIERMESSAGE),multiplier);
    }

    public void OnSpawnWave(int index, int wavesCount)
    {
        // The first wave plays the appearance clip and every later wave plays the alert.
        SoundManager.PlayOnce(index == 1
                                  ? SoundManager.Clip.WaveAppearance
                                  : SoundManager.Clip.NewWaveAlert);
        // The message and the timer appear only for the last wave, for example index 3 of 3.
        if (index == wavesCount)
        {

            print("wavesCount: " + wavesCount);
            print("index: " + index);
            centerMsg.ShowMessage(CenterMsg.Message.WaveSpawn);
            waveTimer.show = true;
        }
    }

    public void OnWaveTimerUpdate(float timeout)
    {
        // Shows the timer again if OnWaveTimeOut has hidden it.
        if (!waveTimer.show)
        {
            waveTimer.show = true;
        }

        waveTimer.text = string.Format(Language.Get(WAVE_TIMEOUT_MSG), timeout);
    }

    public void OnWaveTimeOut()
    {
        waveTimer.show = false;
    }

    public void OnWaveDied(int index)
    {
        centerMsg.ShowMessage(CenterMsg.Message.WaveDie,index);
    }

    /// <summary>
    /// The click plays first, so the sound is heard even when there is no listener.
    /// </summary>
    public void OnResumeClicked()
    {

        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
	    if (onResumeClicked != null)
	    {
	        onResumeClicked();
	    }
	}
    
    private void OnPauseClicked(UIElement arg)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
	    if (onPauseClicked != null)
	    {
	        onPauseClicked();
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
        centerMsg.ShowString(msg, bLarge);
    }
    
    /// <summary>
    /// Each layer moves to its off-screen side; rightLine goes up to TOP rather than to the right.
    /// </summary>
    public void HideHud()
    {
        rightLine.MoveTo(TOP, ANIMATION_TIME);
        leftLine.MoveTo(LEFT_SIDE, ANIMATION_TIME);
        topLine.MoveTo(TOP, ANIMATION_TIME);
        bottomLeftLine.MoveTo(LEFT_SIDE, ANIMATION_TIME);
        bottomRightLine.MoveTo(RIGHT_SIDE, ANIMATION_TIME);
        bottomDownLine.MoveTo(BOTTOM, ANIMATION_TIME);
        centerMsg.Hide(TOP, ANIMATION_TIME);

        shipPoints.show = false;

	    if (onHideHud != null)
	    {
	        onHideHud();
	    }
	}
    
    public void ShowHud()
    {
        // Left-handed play swaps the bottom pieces: each starts at its own side and ends at the
        // opposite side instead of the centre.
        if (!Options.lefthanded)
        {
            bottomLeftLine.Move(LEFT_SIDE, CENTER, ANIMATION_TIME);
            bottomRightLine.Move(RIGHT_SIDE, CENTER, ANIMATION_TIME);
        }
        else
        {
            bottomLeftLine.Move(LEFT_SIDE, RIGHT_SIDE, ANIMATION_TIME);
            bottomRightLine.Move(RIGHT_SIDE, LEFT_SIDE, ANIMATION_TIME);
        }

        leftLine.Move(LEFT_SIDE, CENTER, ANIMATION_TIME);
        rightLine.Move(TOP, CENTER, ANIMATION_TIME);
        topLine.Move(TOP, CENTER, ANIMATION_TIME);
        bottomDownLine.Move(BOTTOM, CENTER, ANIMATION_TIME);
        centerMsg.Show(TOP,CENTER,ANIMATION_TIME);
        shipPoints.show = true;
	    if (onShowHud != null)
	    {
	        onShowHud();
	    }
	}

    public void MoveHud(bool isLefthanded)
    {

    }
    
    private void RegisterEvents()
    {
        pauseBtn.onClicked += OnPauseClicked;

        Options.onLefthanded += MoveHud;
        ScoresController.current.onUpdated += OnScoresUpdated;
	}

    /// <summary>
    /// Options.onLefthanded is reached through the type and outlives this object; removing MoveHud
    /// stops calls into a destroyed controller.
    /// </summary>
    private void OnDestroy()
    {
        Options.onLefthanded -= MoveHud;
    }

    public void ResetWeaponLogos()
    {
        swCannon.ResetWeaponLogos();
    }

    /// <summary>
    /// Both cannons always get the same style; a value that isn't listed changes nothing.
    /// </summary>
    public void ChangeCannonIcon(HUDCannon.CANNONTYPE cannonType)
    {
        switch (cannonType)
        {
            case HUDCannon.CANNONTYPE.NORMAL:

                leftCannon.ShowNormalButton();
                rightCannon.ShowNormalButton();
                break;

            case HUDCannon.CANNONTYPE.FIRE:

                leftCannon.ShowFireButton();
                rightCannon.ShowFireButton();
                break;

            case HUDCannon.CANNONTYPE.ICE:
                leftCannon.ShowIceButton();
                rightCannon.ShowIceButton();
                break;

            case HUDCannon.CANNONTYPE.STEEL:
                leftCannon.ShowSteelButton();
                rightCannon.ShowSteelButton();
                break;
        }
    }
    #endregion
}
