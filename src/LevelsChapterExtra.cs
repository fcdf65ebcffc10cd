/*
 * Level-select menu for the extra levels, driven by the static Game state. When the menu
 * registers, it refreshes the star display on each assigned level button and decides which buttons
 * can be clicked. It also uses Game.liked to choose between the locked and unlocked views of level
 * 2. Most click handlers write a mode and level into Game and call Launch, which copies them into
 * Game's int fields and asks Loader to load the level. The back button plays a click and runs the
 * base back handling 0.1 seconds later, guarded by bIsEnabled. RegisterEvents and UnRegisterEvents
 * must run in pairs, because handlers added with += are only removed by the matching -=.
 */
using UnityEngine;

public class LevelsChapterExtra : UIMenu
{
    public UIView Level1Locked;
    public UIView Level1Unlocked;
    public UIView Level2Locked;
    public UIView Level2Unlocked;

    public UIButtonMultiState level1Button;
    public UIButtonMultiState level2Button;
    public UIButtonMultiState level3Button;
    public UIButtonMultiState level4Button;
    public UIButtonMultiState level5Button;
    public UIButtonMultiState level6Button;
    public UIButtonMultiState level7Button;

    /// <summary>
    /// This field is public, so Unity serializes it and a value set in the Inspector can replace
    /// this initializer; OnLevel2ButtonClicked assigns it again before opening it.
    /// </summary>
    public string FACEBOOK_LINK = "https://www.facebook.com/ExampleGamePage";

    /// <summary>
    /// Runs the base registration first. Every block below is skipped for a button left unassigned
    /// in the Inspector, so the menu can work with fewer than seven buttons.
    /// </summary>
    protected override void RegisterEvents()
	{
        base.RegisterEvents();
        // An unassigned button or one without a LevelStars component is skipped here.
        if(level1Button != null && level1Button.GetComponent<LevelStars>() != null) level1Button.GetComponent<LevelStars>().UpdateStars();
        if(level2Button != null && level2Button.GetComponent<LevelStars>() != null) level2Button.GetComponent<LevelStars>().UpdateStars();
        if(level3Button != null && level3Button.GetComponent<LevelStars>() != null) level3Button.GetComponent<LevelStars>().UpdateStars();
        if(level4Button != null && level4Button.GetComponent<LevelStars>() != null) level4Button.GetComponent<LevelStars>().UpdateStars();
        if(level5Button != null && level5Button.GetComponent<LevelStars>() != null) level5Button.GetComponent<LevelStars>().UpdateStars();
        if(level6Button != null && level6Button.GetComponent<LevelStars>() != null) level6Button.GetComponent<LevelStars>().UpdateStars();
        if(level7Button != null && level7Button.GetComponent<LevelStars>() != null) level7Button.GetComponent<LevelStars>().UpdateStars();

        if(level1Button != null)
        {
            if(level1Button.GetComponent<LevelStars>() != null)
            {
                level1Button.GetComponent<LevelStars>().UpdateStars();
            }
            if (StarScores.HasMoreStarsThan(25))
            {
                level1Button.disabled = true;
            }
            else
            {
                //Dont have enough stars!
                level1Button.disabled = true;
            }            
        }
        
        if (level2Button != null)
        {
            if (level2Button.GetComponent<LevelStars>() != null)
            {
                level2Button.GetComponent<LevelStars>().UpdateStars();
            }
            // The handler is added whether or not the page is liked. OnLevel2ButtonClicked
            // branches on Game.liked itself, so this one button serves as both the unlock action
            // and the launch.
            level2Button.onClicked += OnLevel2ButtonClicked;

            // Level2Locked and Level2Unlocked are not null-checked, so both must be assigned
            // whenever level2Button is. A Game.liked value other than 0 or 1 hides both views.
            Level2Locked.show = Game.liked == 0; //lock lv 2 until liked
            Level2Unlocked.show = Game.liked == 1;
        }

        // From here to level 7, each button only refreshes its stars and is set disabled; none of
        // them gets a click handler.
        if (level3Button != null)
        {
            if (level3Button.GetComponent<LevelStars>() != null)
            {
                level3Button.GetComponent<LevelStars>().UpdateStars();
            }            
            level3Button.disabled = true;
        }
        
        if (level4Button != null)
        {
            if (level4Button.GetComponent<LevelStars>() != null)
            {
                level4Button.GetComponent<LevelStars>().UpdateStars();
            }
            level4Button.disabled = true;
        }
        
        if (level5Button != null)
        {
            if (level5Button.GetComponent<LevelStars>() != null)
            {
                level5Button.GetComponent<LevelStars>().UpdateStars();
            }
            level5Button.disabled = true;
        }
        
        if (level6Button != null)
        {
            if (level6Button.GetComponent<LevelStars>() != null)
            {
                level6Button.GetComponent<LevelStars>().UpdateStars();
            }
            level6Button.disabled = true;
        }
        
        if (level7Button != null)
        {
            if (level7Button.GetComponent<LevelStars>() != null)
            {
                level7Button.GetComponent<LevelStars>().UpdateStars();
            }
            level7Button.disabled = true;
        }
        
        // Re-arms the guard that OnMenuBackButtonClicked clears, so the back button works again
        // each time the menu registers.
        bIsEnabled = true;
        if (backButton != null)
        {
            backButton.disabled = false;
        }
        
    }
    
    /// <summary>
    /// Removes each handler by name, including ones RegisterEvents never added. As with any C#
    /// delegate, removing a handler it does not hold leaves it unchanged and raises no error.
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

        if (level7Button != null)
        {
            level7Button.onClicked -= OnLevel7ButtonClicked;
        }
        
    }
	
	/// <summary>
	/// Mode is stored before Launch runs because Launch copies the choice into Game's int fields
	/// only when selectedMode is LevelPlay.
	/// </summary>
	private void OnLevel1ButtonClicked(UIElement button)
	{
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.LevelExtra1;
        Launch();        
	}

    /// <summary>
    /// While Game.liked is 0, a click opens the page and returns to the main menu instead of
    /// launching. Once liked is 1, the same button launches LevelExtra2.
    /// </summary>
    private void OnLevel2ButtonClicked(UIElement button)
    {
        if (Game.liked == 0) //if not liked yet
        {
            //Unlock lv 2 when you like the page
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            // This overwrites any value set in the Inspector, so the page opened is always this
            // literal.
            FACEBOOK_LINK = "https://www.facebook.com/ExampleGamePage";
            Application.OpenURL(FACEBOOK_LINK);
            // Setting liked to 1 before leaving means the next RegisterEvents shows Level2Unlocked
            // and the next click takes the launch branch.
            Game.liked = 1;
            // selectedLevel points at MainMenu while the main menu loads. Afterwards, Loader is
            // told LevelExtra2 through SetOldLevel.
            Game.selectedLevel = Loader.Level.MainMenu;
            Loader.LoadMainMenu();
            Loader.SetOldLevel(Loader.Level.LevelExtra2);
        }
        else
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            Game.selectedMode = Game.Mode.LevelPlay;
            Game.selectedLevel = Loader.Level.LevelExtra2;
            Launch();
        }
    }

    private void OnLevel3ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.LevelExtra3;
        Launch();
    }

    private void OnLevel4ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.LevelExtra4;
        Launch();
    }

    private void OnLevel5ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.LevelExtra5;
        Launch();
    }

    private void OnLevel6ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.LevelExtra6;
        Launch();
    }

    private void OnLevel7ButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.LevelExtra7;
    }

    /// <summary>
    /// The first click clears bIsEnabled and disables backButton, so further clicks during the
    /// 0.1-second wait do nothing until RegisterEvents sets the flag again.
    /// </summary>
    protected override void OnMenuBackButtonClicked(UIElement button)
    {
        if (bIsEnabled)
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            // Invoke finds the method by its string name on this component, so renaming
            // BaseMenuBackButtonClicked without changing this string stops the back action from
            // running.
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
        // Passes null as the button argument, since the call comes from Invoke rather than from a
        // click.
        base.OnMenuBackButtonClicked(null);
    }

	/// <summary>
	/// selectedDifficulty is never set in this class, so it keeps whatever value Game already
	/// holds. The level reaches Loader as its enum's numeric value, so that number decides what
	/// LoadLevel receives.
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
