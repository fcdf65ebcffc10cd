/// <summary>
/// Level select for the first chapter's six levels. When the menu registers, each assigned button
/// refreshes its stars and is then opened, opened in cheat state, or disabled, depending on how
/// Game.openLevelCH1 compares with a threshold for that button. Open buttons get a handler that
/// stores LevelPlay and one of Level1 to Level6 in Game and calls Launch. Launch copies the choice
/// into Game's int fields and asks Loader to load it. UnRegisterEvents removes those handlers. The
/// back button runs the base back handling 0.1 seconds later, behind the bIsEnabled guard.
/// </summary>
public class LevelsChapterOne : UIMenu
{
    private const string INTROCHAPTER1 = "Chapter 1 intro loaded";
    private const string INTROCHAPTER2 = "Chapter 2 intro loaded";
    private const string INTROCHAPTER3 = "Chapter 3 intro loaded";

    public UIButtonMultiState level1Button;
    public UIButtonMultiState level2Button;
    public UIButtonMultiState level3Button;
    public UIButtonMultiState level4Button;
    public UIButtonMultiState level5Button;
    public UIButtonMultiState level6Button;
	
	
	/// <summary>
	/// Thresholds rise by one per button, from 10 for level 2 up to 14 for level 6, so button n
	/// opens once openLevelCH1 reaches 8 + n. Example: with openLevelCH1 = 12, levels 1 to 4 open,
	/// and levels 5 and 6 stay disabled unless AppInfo.IMCHEATING is set.
	/// </summary>
	protected override void RegisterEvents()
	{
        base.RegisterEvents();

        if (level1Button != null)
        {
            if (level1Button.GetComponent<LevelStars>() != null)
            {
                level1Button.GetComponent<LevelStars>().UpdateStars();
            }
            // Raises progress to 9 (level 1 open) if it is lower; the setter ignores a lower
            // value, so levels already unlocked stay open.
            Game.openLevelCH1 = 9;
            //always open
            level1Button.onClicked += OnLevel1ButtonClicked;
            // Level 1 takes state 0, the same state an earned level gets below; only buttons
            // opened by the cheat flag use state 2.
            level1Button.ChangeState(0);
        }

        if (level2Button != null)
        {
            if (level2Button.GetComponent<LevelStars>() != null)
            {
                level2Button.GetComponent<LevelStars>().UpdateStars();
            }
            // Earned progress is checked before the cheat flag, so an earned level shows state 0
            // even when IMCHEATING is set. State 2 marks a button opened only by the flag.
            if (Game.openLevelCH1 >= 10)
            {
                level2Button.onClicked += OnLevel2ButtonClicked;
                level2Button.ChangeState(0);
            }
            else if (AppInfo.IMCHEATING)
            {
                level2Button.onClicked += OnLevel2ButtonClicked;
                level2Button.ChangeState(2);
            }
            else
            {
                // A disabled button gets no handler. UnRegisterEvents still removes one from it,
                // which leaves the delegate unchanged.
                level2Button.disabled = true;
            }
        }

        if (level3Button != null)
        {
            if (level3Button.GetComponent<LevelStars>() != null)
            {
                level3Button.GetComponent<LevelStars>().UpdateStars();
            }
            if (Game.openLevelCH1 >= 11)
            {
                level3Button.onClicked += OnLevel3ButtonClicked;
                level3Button.ChangeState(0);
            }
            else if (AppInfo.IMCHEATING)
            {
                level3Button.onClicked += OnLevel3ButtonClicked;
                level3Button.ChangeState(2);
            }
            else
            {
                level3Button.disabled = true;
            }
        }

        if (level4Button != null)
        {
            if (level4Button.GetComponent<LevelStars>() != null)
            {
                level4Button.GetComponent<LevelStars>().UpdateStars();
            }
            if (Game.openLevelCH1 >= 12)
            {
                level4Button.onClicked += OnLevel4ButtonClicked;
                level4Button.ChangeState(0);
            }
            else if (AppInfo.IMCHEATING)
            {
                level4Button.onClicked += OnLevel4ButtonClicked;
                level4Button.ChangeState(2);
            }
            else
            {
                level4Button.disabled = true;
            }
        }

        if (level5Button != null)
        {
            if (level5Button.GetComponent<LevelStars>() != null)
            {
                level5Button.GetComponent<LevelStars>().UpdateStars();
            }
            if (Game.openLevelCH1 >= 13)
            {
                level5Button.onClicked += OnLevel5ButtonClicked;
                level5Button.ChangeState(0);
            }
            else if (AppInfo.IMCHEATING)
            {
                level5Button.onClicked += OnLevel5ButtonClicked;
                level5Button.ChangeState(2);
            }
            else
            {
                level5Button.disabled = true;
            }
        }

        if (level6Button != null)
        {
            if (level6Button.GetComponent<LevelStars>() != null)
            {
                level6Button.GetComponent<LevelStars>().UpdateStars();
            }
            if (Game.openLevelCH1 >= 14)
            {
                level6Button.onClicked += OnLevel6ButtonClicked;
                level6Button.ChangeState(0);
            }
            else if (AppInfo.IMCHEATING)
            {
                level6Button.onClicked += OnLevel6ButtonClicked;
                level6Button.ChangeState(2);
            }
            else
            {
                level6Button.disabled = true;
            }
        }

        // Re-arms the back-button guard that OnMenuBackButtonClicked clears, so back works again
        // after the menu registers anew.
        bIsEnabled = true;
        if (backButton != null)
        {
            backButton.disabled = false;
        }				
	}
	
	
	/// <summary>
	/// Must run in pairs with RegisterEvents. If RegisterEvents ran twice without this in between,
	/// a handler would be added twice and one click would launch twice.
	/// </summary>
	protected override void UnRegisterEvents()
	{
        base.UnRegisterEvents();
        if (level1Button != null)
        {
            level1Button.onClicked -= OnLevel1ButtonClicked;
        }

        if (level2Button != null)
        {
            level2Button.onClicked -= OnLevel2ButtonClicked;
        }

        if (level3Button != null)
        {
            level3Button.onClicked -= OnLevel3ButtonClicked;
        }

        if (level4Button != null)
        {
            level4Button.onClicked -= OnLevel4ButtonClicked;
        }

        if (level5Button != null)
        {
            level5Button.onClicked -= OnLevel5ButtonClicked;
        }

        if (level6Button != null)
        {
            level6Button.onClicked -= OnLevel6ButtonClicked;
        }
	}
	
	/// <summary>
	/// Mode and level are written to Game before Launch because Launch reads them back from there
	/// rather than taking arguments.
	/// </summary>
	private void OnLevel1ButtonClicked(UIElement button)
	{
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level1;
        Launch();        
	}

    private void OnLevel2ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level2;
        Launch();
    }

    private void OnLevel3ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level3;
        Launch();
    }

    private void OnLevel4ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level4;
        Launch();
    }

    private void OnLevel5ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level5;
        Launch();
    }

    private void OnLevel6ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level6;
        Launch();
    }
    
    /// <summary>
    /// The first click clears bIsEnabled and disables backButton, so repeated clicks during the
    /// 0.1-second delay are dropped until RegisterEvents runs again.
    /// </summary>
    protected override void OnMenuBackButtonClicked(UIElement button)
    {
        if (bIsEnabled)
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            // The string must match the method name below exactly; Invoke looks it up by name on
            // this component.
            Invoke("BaseMenuBackButtonClicked", 0.1f);
            bIsEnabled = false;
            if (backButton != null)
            {
                backButton.disabled = true;
            }
        }
    }
    
    private void BaseMenuBackButtonClicked()
    {
        base.OnMenuBackButtonClicked(null);
    }

	/// <summary>
	/// Copies the choice into Game's int fields only in LevelPlay mode. The level then goes to
	/// Loader as its enum's numeric value. selectedDifficulty comes from Game as it stands, since
	/// this menu never sets it.
	/// </summary>
	private void Launch()
	{
        if (Game.selectedMode == Game.Mode.LevelPlay)
        {
            Game.level = (int)Game.selectedLevel;
            Game.difficulty = (int)Game.selectedDifficulty;
            Game.mode = (int)Game.selectedMode;
        }
        Loader.LoadLevel((int)Game.selectedLevel);
	}
}
