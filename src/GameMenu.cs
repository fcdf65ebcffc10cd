/*
 * Pause menu for a running level. RegisterEvents first unregisters, then turns input back on,
 * subscribes the resume, retry, main-menu, options and buy handlers, and fills the level label and
 * the localized pause title. The handlers act through HUDController.current and Loader: resume
 * continues play, retry reloads the current level, and main menu reports a quit when the tracker
 * marks the level as real, then loads the main menu. All three hide the banner.
 * WeaponsHasBeenPurchased and ActivateFromBuyButtons re-run RegisterEvents to restore this wiring.
 */
using UnityEngine;
using System;

public class GameMenu : UIMenu
{
    public UIButtonWelvitor resumeButton;
    public UIButtonWelvitor retryButton;
    public UIButtonWelvitor mainMenuButton;
    public UIButtonWelvitor optionsButton;
    public UIButtonWelvitor buyButton;
    public UITextView levelText;
    public UITextView pauseText;

    protected override void RegisterEvents()
    {
        UnRegisterEvents();
        base.RegisterEvents();
        // Input and the back button are turned back on every time the menu registers.
        bIsEnabled = true;
        if (backButton != null)
            backButton.disabled = false;

        
        if (resumeButton != null)
        {
            resumeButton.onClicked += new Action<UIElement>(OnResumeButtonClicked);
        }
        if (retryButton != null)
        {
            retryButton.onClicked += new Action<UIElement>(OnRetryButtonClicked);
        }
        if (mainMenuButton != null)
        {
            mainMenuButton.onClicked += new Action<UIElement>(OnMainMenuButtonClicked);
        }
        if (optionsButton != null)
        {
            optionsButton.onClicked += new Action<UIElement>(OnOptionsButtonClicked);
        }
        if (buyButton !=null)
        {
            buyButton.onClicked += new Action<UIElement>(OpenBuyMenu);
        }
        if (levelText != null)
        {
            // Runs only when a label is assigned, since SetLevelText writes to it without a null
            // check.
            SetLevelText();
        }
        if (pauseText != null)
        {
            // The title comes from the localization table by key, unlike the fixed English level
            // labels.
            pauseText.text = Language.Get("str_img_GamePaused");
        }
    }
    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        if (resumeButton != null)
        {
            // Removing a fresh Action works because delegates compare equal when they name the
            // same method on the same instance, so this detaches the handler added in
            // RegisterEvents.
            resumeButton.onClicked -= new Action<UIElement>(OnResumeButtonClicked);
        }
        if (retryButton != null)
        {
            retryButton.onClicked -= new Action<UIElement>(OnRetryButtonClicked);
        }
        if (mainMenuButton != null)
        {
            mainMenuButton.onClicked -= new Action<UIElement>(OnMainMenuButtonClicked);
        }
        if (optionsButton != null)
        {
            optionsButton.onClicked -= new Action<UIElement>(OnOptionsButtonClicked);
        }
        if (buyButton != null)
        {
            buyButton.onClicked -= new Action<UIElement>(OpenBuyMenu);
        }
    }

    private void OnResumeButtonClicked(UIElement button)
    {
        HUDController.current.OnResumeClicked();
        HUDController.current.HideBanner();
    }
    private void OnRetryButtonClicked(UIElement button)
    {
        HUDController.current.HideBanner();
        // The current level's enum value is cast to the int index Loader.LoadLevel takes, which
        // restarts the same level.
        Loader.LoadLevel((int)Loader.CurrentLoadedLevel);
    }
    private void OnMainMenuButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        // The quit is reported only for a level the tracker marks as real, before the banner is
        // hidden and the main menu loads.
        if (FlurryEventTracker.current.isCurrentLevelReal)
        {
            FlurryEventTracker.current.LevelQuit();
        }
        HUDController.current.HideBanner();
        Loader.LoadMainMenu();
    }
    private void OnOptionsButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
    }

    private void OpenBuyMenu(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
    }

    /// <summary>
    /// RegisterEvents removes the handlers first, so calling it again never adds them twice.
    /// </summary>
    public void WeaponsHasBeenPurchased()
    {
        RegisterEvents();
        HUDController.current.specialWeapons.ShowWeapons();
    }

    public void ActivateFromBuyButtons()
    {
        RegisterEvents();
    }

    void SetLevelText()
    {
        // Maps each level to its number within its group of six, e.g. Level8 and Chapter4Level2
        // both read "Level 2", and the extra levels read "Bonus Level"; a level not listed leaves
        // the text as it was.
        switch (Loader.CurrentLoadedLevel)
        {
            case Loader.Level.Tutorial1:
            case Loader.Level.Level1:
            case Loader.Level.Level7:
            case Loader.Level.Level13:
            case Loader.Level.Chapter4Level1:
                levelText.text = "Level 1";
                break;
            case Loader.Level.Tutorial2:
            case Loader.Level.Level2:
            case Loader.Level.Level8:
            case Loader.Level.Level14:
            case Loader.Level.Chapter4Level2:
                levelText.text = "Level 2";
                break;
            case Loader.Level.Tutorial3:
            case Loader.Level.Level3:
            case Loader.Level.Level9:
            case Loader.Level.Level15:
            case Loader.Level.Chapter4Level3:
                levelText.text = "Level 3";
                break;
            case Loader.Level.Tutorial4:
            case Loader.Level.Level4:
            case Loader.Level.Level10:
            case Loader.Level.Level16:
            case Loader.Level.Chapter4Level4:
                levelText.text = "Level 4";
                break;
            case Loader.Level.Tutorial5:
            case Loader.Level.Level5:
            case Loader.Level.Level11:
            case Loader.Level.Level17:
            case Loader.Level.Chapter4Level5:
                levelText.text = "Level 5";
                break;
            case Loader.Level.Tutorial6:
            case Loader.Level.Level6:
            case Loader.Level.Level12:
            case Loader.Level.Level18:
            case Loader.Level.Chapter4Level6:
                levelText.text = "Level 6";
                break;
            case Loader.Level.LevelExtra1:
            case Loader.Level.LevelExtra2:
            case Loader.Level.LevelExtra3:
            case Loader.Level.LevelExtra4:
            case Loader.Level.LevelExtra5:
            case Loader.Level.LevelExtra6:
            case Loader.Level.LevelExtra7:
                levelText.text = "Bonus Level";
                break;
        }
    }

}
