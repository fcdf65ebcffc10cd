/*
 * Runs the win screen. When its events are registered, it opens the next level of the current
 * chapter in Game's open-level values and wires the continue, retry, main menu and optional Heyzap
 * buttons. Continue, retry and main menu each hide the HUD banner and then load a scene through
 * Loader. Both level switches read Application.loadedLevel as a Loader.Level, so they rely on that
 * enum's values matching the scene build indices. UnRegisterEvents removes each handler under the
 * same condition that added it.
 */
using UnityEngine;
using UILib;
using SimpleJSON;

public class GameWinMenu : UIMenu {

    public UIButtonWelvitor continueButton;
    public UIButtonWelvitor heyzapButton;
    public UIButtonWelvitor mainMenuButton;
    public UIButtonWelvitor retryButton;

    /// <summary>
    /// The base registration runs first. UnlockNextLevel runs here, before any button is clicked,
    /// so the next level is already open when the player picks retry or main menu instead of
    /// continue.
    /// </summary>
    protected override void RegisterEvents() {
        base.RegisterEvents();

        UnlockNextLevel();
        // Sets the inherited enable flag and turns the back button back on when one is assigned.
        bIsEnabled = true;
        if (backButton != null) {
            backButton.disabled = false;
        }

        // Every button field is optional; a null field simply gets no handler.
        if (continueButton != null)
        {
            continueButton.onClicked += OnContinueButtonClicked;
        }

        if (retryButton != null) {
            retryButton.onClicked += OnRetryButtonClicked;
        }

        if (mainMenuButton != null)
        {
            mainMenuButton.onClicked += OnMainMenuButtonClicked;
        }

        // Without Heyzap the button is hidden and gets no handler, which is why UnRegisterEvents
        // tests the same flag before removing one.
        if (heyzapButton != null) {
            if (AppInfo.USEHEYZAP) {
                heyzapButton.onClicked += OnHeyZapButtonClicked;
            }
            else {
                heyzapButton.show = false;
            }
        }
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();

	    // Mirrors RegisterEvents; each removal uses the same null check as the matching addition.
	    if(continueButton != null) {
	        continueButton.onClicked -= OnContinueButtonClicked;
	    }

	    if(mainMenuButton != null) {
        	mainMenuButton.onClicked -= OnMainMenuButtonClicked;
	    }

        if (retryButton != null) {
            retryButton.onClicked -= OnRetryButtonClicked;
        }

        if (heyzapButton != null && AppInfo.USEHEYZAP) {
            heyzapButton.onClicked -= OnHeyZapButtonClicked;
        }
    }

    /// <summary>
    /// Maps the loaded scene index to the chapter's open-level value, which is the scene index of
    /// the next level. For example, winning Level1 sets openLevelCH1 to 10. Levels without a case,
    /// such as Tutorial6, Chapter4Level6 and the extra levels, leave every open-level value
    /// unchanged.
    /// </summary>
    void UnlockNextLevel() {
        // The cast treats the scene build index as a Loader.Level; an index that matches no case
        // leaves every open-level value as it was.
        switch ((Loader.Level)Application.loadedLevel) {
            // Tutorial1 to Tutorial5 write openLevelTUT values 4 through 8, one per case in order.
            case Loader.Level.Tutorial1:
                Game.openLevelTUT = 4;
                break;
            case Loader.Level.Tutorial2:
                Game.openLevelTUT = 5;
                break;
            case Loader.Level.Tutorial3:
                Game.openLevelTUT = 6;
                break;
            case Loader.Level.Tutorial4:
                Game.openLevelTUT = 7;
                break;
            case Loader.Level.Tutorial5:
                Game.openLevelTUT = 8;
                break;
            // Level1 to Level6 write openLevelCH1 values 10 through 15; Level6's 15 sits one below
            // the first chapter 2 value, 16.
            case Loader.Level.Level1:
                Game.openLevelCH1 = 10;
                break;
            case Loader.Level.Level2:
                Game.openLevelCH1 = 11;
                break;
            case Loader.Level.Level3:
                Game.openLevelCH1 = 12;
                break;
            case Loader.Level.Level4:
                Game.openLevelCH1 = 13;
                break;
            case Loader.Level.Level5:
                Game.openLevelCH1 = 14;
                break;
            case Loader.Level.Level6:
                Game.openLevelCH1 = 15;
                break;
            // Level7 to Level12 write openLevelCH2 values 16 through 21.
            case Loader.Level.Level7:
                Game.openLevelCH2 = 16;
                break;
            case Loader.Level.Level8:
                Game.openLevelCH2 = 17;
                break;
            case Loader.Level.Level9:
                Game.openLevelCH2 = 18;
                break;
            case Loader.Level.Level10:
                Game.openLevelCH2 = 19;
                break;
            case Loader.Level.Level11:
                Game.openLevelCH2 = 20;
                break;
            case Loader.Level.Level12:
                Game.openLevelCH2 = 21;
                break;
            // Level13 to Level18 write openLevelCH3 values 22 through 27.
            case Loader.Level.Level13:
                Game.openLevelCH3 = 22;
                break;
            case Loader.Level.Level14:
                Game.openLevelCH3 = 23;
                break;
            case Loader.Level.Level15:
                Game.openLevelCH3 = 24;
                break;
            case Loader.Level.Level16:
                Game.openLevelCH3 = 25;
                break;
            case Loader.Level.Level17:
                Game.openLevelCH3 = 26;
                break;
            case Loader.Level.Level18:
                Game.openLevelCH3 = 27;
                break;
            // Chapter4Level1 to Chapter4Level5 write openLevelCH4 values 28 through 32.
            case Loader.Level.Chapter4Level1:
                Game.openLevelCH4 = 28;
                break;
            case Loader.Level.Chapter4Level2:
                Game.openLevelCH4 = 29;
                break;
            case Loader.Level.Chapter4Level3:
                Game.openLevelCH4 = 30;
                break;
            case Loader.Level.Chapter4Level4:
                Game.openLevelCH4 = 31;
                break;
            case Loader.Level.Chapter4Level5:
                Game.openLevelCH4 = 32;
                break;
        }
    }

    /// <summary>
    /// Each case loads a fixed scene number and then removes this handler, so further clicks on
    /// continue do nothing while that load is under way. The handler only comes back if
    /// RegisterEvents runs again.
    /// </summary>
    void OnContinueButtonClicked(UIElement button) {
        // The banner is hidden before any load, as in the retry and main menu handlers.
        HUDController.current.HideBanner();

        switch ((Loader.Level)Application.loadedLevel)
        {
            // Tutorial1 to Tutorial6 load scenes 4 through 9 without writing openLevelTUT; for
            // Tutorial1 to Tutorial5 UnlockNextLevel has already set it at registration.
            case Loader.Level.Tutorial1:
                Loader.LoadLevel(4);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Tutorial2:
                Loader.LoadLevel(5);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Tutorial3:
                Loader.LoadLevel(6);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Tutorial4:
                Loader.LoadLevel(7);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Tutorial5:
                Loader.LoadLevel(8);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Tutorial6:
                Loader.LoadLevel(9);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Chapter cases write the same open-level value as UnlockNextLevel and then load that
            // same number; for example, Level3 writes openLevelCH1 = 12 and loads scene 12.
            case Loader.Level.Level1:
                Game.openLevelCH1 = 10;
                Loader.LoadLevel(10);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level2:
                Game.openLevelCH1 = 11;
                Loader.LoadLevel(11);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level3:
                Game.openLevelCH1 = 12;
                Loader.LoadLevel(12);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level4:
                Game.openLevelCH1 = 13;
                Loader.LoadLevel(13);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level5:
                Game.openLevelCH1 = 14;
                Loader.LoadLevel(14);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level6:
                Game.openLevelCH1 = 15;
                Loader.LoadLevel(15);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Level7 to Level12 follow the same pattern with openLevelCH2, writing and loading 16
            // through 21.
            case Loader.Level.Level7:
                Game.openLevelCH2 = 16;
                Loader.LoadLevel(16);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level8:
                Game.openLevelCH2 = 17;
                Loader.LoadLevel(17);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level9:
                Game.openLevelCH2 = 18;
                Loader.LoadLevel(18);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level10:
                Game.openLevelCH2 = 19;
                Loader.LoadLevel(19);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level11:
                Game.openLevelCH2 = 20;
                Loader.LoadLevel(20);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level12:
                Game.openLevelCH2 = 21;
                Loader.LoadLevel(21);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Level13 to Level17 write and load 22 through 26 with openLevelCH3.
            case Loader.Level.Level13:
                Game.openLevelCH3 = 22;
                Loader.LoadLevel(22);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level14:
                Game.openLevelCH3 = 23;
                Loader.LoadLevel(23);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level15:
                Game.openLevelCH3 = 24;
                Loader.LoadLevel(24);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level16:
                Game.openLevelCH3 = 25;
                Loader.LoadLevel(25);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Level17:
                Game.openLevelCH3 = 26;
                Loader.LoadLevel(26);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Level18 stores a chapter 4 index in the chapter 3 counter, as UnlockNextLevel does.
            case Loader.Level.Level18:
                Game.openLevelCH3 = 27;
                Loader.LoadLevel(27);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Chapter4Level1 to Chapter4Level5 write openLevelCH4 and load 28 through 32.
            case Loader.Level.Chapter4Level1:
                Game.openLevelCH4 = 28;
                Loader.LoadLevel(28);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Chapter4Level2:
                Game.openLevelCH4 = 29;
                Loader.LoadLevel(29);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Chapter4Level3:
                Game.openLevelCH4 = 30;
                Loader.LoadLevel(30);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Chapter4Level4:
                Game.openLevelCH4 = 31;
                Loader.LoadLevel(31);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            case Loader.Level.Chapter4Level5:
                Game.openLevelCH4 = 32;
                Loader.LoadLevel(32);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Chapter4Level6, which UnlockNextLevel leaves alone, writes no open-level value and
            // loads scene 1, as the extra levels and the default case do.
            case Loader.Level.Chapter4Level6:
                Loader.LoadLevel(1);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // All seven extra levels share one body: no open-level value is written and scene 1 is
            // loaded.
            case Loader.Level.LevelExtra1:
            case Loader.Level.LevelExtra2:
            case Loader.Level.LevelExtra3:
            case Loader.Level.LevelExtra4:
            case Loader.Level.LevelExtra5:
            case Loader.Level.LevelExtra6:
            case Loader.Level.LevelExtra7:
                Loader.LoadLevel(1);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
            // Any other scene index also loads scene 1, so every click on continue ends in a
            // Loader.LoadLevel call.
            default:
                Loader.LoadLevel(1);
                continueButton.onClicked -= OnContinueButtonClicked;
                break;
        }
        // Each case has already removed the handler, and removing a delegate that is not attached
        // has no effect, so this second removal changes nothing.
        continueButton.onClicked -= OnContinueButtonClicked;
    }


    /// <summary>
    /// Hides the banner and hands off to Loader.LoadMainMenu; unlike continue, this handler stays
    /// attached until UnRegisterEvents runs.
    /// </summary>
    void OnMainMenuButtonClicked(UIElement button) {
        HUDController.current.HideBanner();
		Loader.LoadMainMenu();
    }

    /// <summary>
    /// The flag is checked again here, although RegisterEvents adds this handler only when the flag
    /// is set.
    /// </summary>
    void OnHeyZapButtonClicked(UIElement button) {
        if (AppInfo.USEHEYZAP) {
            Achievements.UnlockAllAchievements();
        }
    }

    /// <summary>
    /// Reloads the level that is loaded now by casting Loader.CurrentLoadedLevel to its scene
    /// number, after hiding the banner.
    /// </summary>
    void OnRetryButtonClicked(UIElement button) {
        HUDController.current.HideBanner();
        Loader.LoadLevel((int)Loader.CurrentLoadedLevel);
    }

}
