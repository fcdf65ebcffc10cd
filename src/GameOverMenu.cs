/*
 * Game-over menu with retry and main-menu buttons. RegisterEvents re-enables input and the back
 * button and subscribes both handlers, which UnRegisterEvents removes again. Each handler hides
 * the banner; retry then reloads the current level, and main menu loads the main menu.
 */
using UnityEngine;
using System;

public class GameOverMenu : UIMenu
{
    public UIButtonWelvitor retryButton;
    public UIButtonWelvitor mainMenuButton;

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        bIsEnabled = true;
        if (backButton != null)
            backButton.disabled = false;

        
        if (retryButton != null)
        {
            retryButton.onClicked += new Action<UIElement>(OnRetryButtonClicked);
        }
        if (mainMenuButton != null)
        {
            mainMenuButton.onClicked += new Action<UIElement>(OnMainMenuButtonClicked);
        }
    }
    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();

        if (retryButton != null)
        {
            // A fresh Action for the same method on this instance compares equal to the one added,
            // so this removal detaches it.
            retryButton.onClicked -= new Action<UIElement>(OnRetryButtonClicked);
        }
        if (mainMenuButton != null)
        {
            mainMenuButton.onClicked -= new Action<UIElement>(OnMainMenuButtonClicked);
        }
    }

    private void OnRetryButtonClicked(UIElement button)
    {
        HUDController.current.HideBanner();
        Loader.LoadLevel((int)Loader.CurrentLoadedLevel);
    }
    private void OnMainMenuButtonClicked(UIElement button)
    {
        HUDController.current.HideBanner();
        Loader.LoadMainMenu();
    }
}
