/*
 * Drives the main menu. On registration it relocks the purchasable sets and wires the link and
 * extra buttons. It then either forwards straight to the second link when returning from a
 * chapter, or slides the menu layers in one after another. Input stays blocked through bIsEnabled
 * until EnableButtons runs. A menu click slides every layer out and hands the chosen element to
 * the base UIMenu after a delay, using Invoke by method name, with NextElement carrying that
 * element across the delay.
 */
using System;
using UnityEngine;

public class MainMenu : UIMenu
{
    [NonSerialized]
    public PersistentData persistentData;

    public bool resetDataOnStart = false;

    public UIButtonWelvitor moreGamesButton;
    public UIButtonWelvitor highScoresButton;
    public UIButtonWelvitor buyButton;
    
    public UILayer LevelsLayer;
    public UILayer SettingsLayer;
    public UILayer HighscoresLayer;
    public UILayer buyLayer;
    public UILayer CreditsLayer;
    private UIElement NextElement;

    public UIButtonWelvitor tapjoyOfferwall;
    public UIButtonWelvitor tapjoyStore;
    public UIButtonWelvitor heyzapButton;

    /// <summary>
    /// OFFSET gives LEFT_SIDE (-3.25, 0) and RIGHT_SIDE (3.25, 0). Entering layers get LEFT_SIDE
    /// then RIGHT_SIDE over ANIMATION_TIME seconds, and leaving layers get the reverse pair over 1
    /// second.
    /// </summary>
    private const float OFFSET = 3.25f;
    private const float ANIMATION_TIME = 5f;

    private readonly Vector2 LEFT_SIDE = -Vector2.right * OFFSET;
    private readonly Vector2 RIGHT_SIDE = Vector2.right * OFFSET;
    
    void Awake()
    {
        persistentData = PersistentData.current;
    }

    void Update()
    {
        // The check repeats every frame, but after the first pass show is false, so the button is
        // changed only once.
        if (!AppInfo.USEHEYZAP)
        {
            if (heyzapButton != null && heyzapButton.show)
            {
                heyzapButton.show = false;
                heyzapButton.enabled = false;
            }
        }
    }

    protected override void Init()
    {
        if (resetDataOnStart) SecurePlayerPrefs.DeleteAll();

        // Check glitch, due to not finished tutorial
        Game.openLevelTUT = 3;
    }

    /// <summary>
    /// Runs on activation and again from ActivateButtons, WeaponsHasBeenPurchased and the
    /// high-scores handler, so everything below repeats on each call, including LockAllSets, the
    /// handler wiring and the timed slide-in.
    /// </summary>
    protected override void RegisterEvents()
    {
        base.RegisterEvents();

        // Init for free save file to not portage money to commercial version
        WeaponsPurchased.LockAllSets();

        buyButton.show = true;

        // Only links that have both a button and a target menu are wired, and buttons that are not
        // UIClickable are skipped.
        foreach (MenuButtonLink link in links)
        {
            if ((link.button != null) && (link.menu != null))
            {
                UIClickable clickableButton = link.button as UIClickable;
                if (clickableButton != null) clickableButton.onClicked += OnMenuButtonClicked;
            }
        }

        if (highScoresButton != null) highScoresButton.onClicked += OnHighScoresButtonClicked;
        if (moreGamesButton != null) moreGamesButton.onClicked += OnMoreGamesButtonClicked;
        if (tapjoyOfferwall != null) tapjoyOfferwall.onClicked += OnTapjoyOfferwallClicked;
        if (tapjoyStore != null) tapjoyStore.onClicked += OnTapjoyStoreClicked;
        // When returning from a chapter (LastLoadedChapter non-zero), the slide-in is skipped:
        // input is enabled at once and the second link's button is forwarded as if it had been
        // clicked. This path needs at least two links, and the null check on NextElement limits it
        // to the case where no element has been chosen yet.
        if ((NextElement == null) && (Loader.LastLoadedChapter != 0))
        {
            EnableButtons();
            var nextButton = (UIClickable)links[1].button;
            if (nextButton != null)
            {
                NextElement = (UIElement)nextButton;
                // Deferred through Invoke rather than called inline, so the base handling runs
                // after RegisterEvents has returned.
                base.Invoke("BaseMenuButtonClicked", 0.0000f);
                return;
            }
        }

        // The layers are staggered by 0.05 s so they enter one after another, and EnableButtons at
        // 1.5 s keeps menu clicks ignored until then.
        base.Invoke("MovePlay", 0.3000f);
        base.Invoke("MoveSettings", 0.3500f);
        base.Invoke("MoveHighscores", 0.4000f);
        base.Invoke("MoveMoreGames", 0.4500f);
        base.Invoke("MoveCredits", 0.5000f);

        base.Invoke("EnableButtons", 1.5000f);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();

        if (highScoresButton != null) highScoresButton.onClicked -= OnHighScoresButtonClicked;
        if (moreGamesButton != null) moreGamesButton.onClicked -= OnMoreGamesButtonClicked;
        if (tapjoyOfferwall != null) tapjoyOfferwall.onClicked -= OnTapjoyOfferwallClicked;
        if (tapjoyStore != null) tapjoyStore.onClicked -= OnTapjoyStoreClicked;
    }

    public void ActivateButtons()
    {
        RegisterEvents();
    }

    void OnHighScoresButtonClicked(UIElement button)
    {
        // Performs the same slide-out as OnMenuButtonClicked, but without the bIsEnabled guard or
        // the delayed base call. The unregister/register pair then re-runs RegisterEvents, which
        // restarts the slide-in and the delayed EnableButtons.
        LevelsLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
        CreditsLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
        HighscoresLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
        buyLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
        SettingsLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
        UnRegisterEvents();
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        RegisterEvents();
    }

    void OnMoreGamesButtonClicked(UIElement button)
    {
        OnMenuButtonClicked(moreGamesButton);
    }

    void OnTapjoyOfferwallClicked(UIElement element)
    {

    }

    void OnTapjoyStoreClicked(UIElement element)
    {

    }

    protected override void OnMenuButtonClicked(UIElement element)
    {
        // NextElement is set before the bIsEnabled check, so a click during the 0.5 s delay still
        // replaces the element that BaseMenuButtonClicked passes on.
        NextElement = element;
        if (bIsEnabled)
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            LevelsLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
            CreditsLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
            HighscoresLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
            buyLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
            SettingsLayer.Move(RIGHT_SIDE, LEFT_SIDE, 1f);
            // The 0.5 s delay lets the 1 s slide-out begin before the base menu switches.
            // bIsEnabled and the back button stay disabled until EnableButtons runs again.
            base.Invoke("BaseMenuButtonClicked", 0.5000f);
            bIsEnabled = false;
            if (backButton != null)
            {
                backButton.disabled = true;
            }
        }
    }

    void BaseMenuButtonClicked()
    {
        // Reached only by name through Invoke, so renaming it breaks the string-based calls in
        // RegisterEvents and OnMenuButtonClicked.
        base.OnMenuButtonClicked(NextElement);
    }

     public void WeaponsHasBeenPurchased()
    {
        RegisterEvents();
    }

    /// <summary>
    /// Invoked by name from RegisterEvents, like the other Move* methods below.
    /// </summary>
    void MovePlay()
    {
        LevelsLayer.Move(LEFT_SIDE, RIGHT_SIDE, ANIMATION_TIME);
    }

    void MoveSettings()
    {
        SettingsLayer.Move(LEFT_SIDE, RIGHT_SIDE, ANIMATION_TIME);
    }

    void MoveHighscores()
    {
        HighscoresLayer.Move(LEFT_SIDE, RIGHT_SIDE, ANIMATION_TIME);
    }

    void MoveCredits()
    {
        CreditsLayer.Move(LEFT_SIDE, RIGHT_SIDE, ANIMATION_TIME);
    }

    /// <summary>
    /// Despite its name, this method slides buyLayer in.
    /// </summary>
    void MoveMoreGames()
    {
        buyLayer.Move(LEFT_SIDE, RIGHT_SIDE, ANIMATION_TIME);
    }

    /// <summary>
    /// Invoked by name; it re-opens menu clicks and the back button together.
    /// </summary>
    void EnableButtons()
    {
        bIsEnabled = true;
        if (backButton != null)
        {
            backButton.disabled = false;
        }
    }
}
