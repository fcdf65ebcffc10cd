/*
 * Builds the second chapter's level-select screen along the same path as the tutorial menu, but
 * gated by Game.openLevelCH2. When events are registered, each of six buttons refreshes its stars
 * and is then either wired to a handler or disabled. A click stores LevelPlay mode and one of
 * Level7 to Level12 in the static Game state, and Launch copies these into Game's integer fields
 * before Loader loads the level. The back button locks the menu and calls the base back handling
 * after 0.1 s.
 */
using UnityEngine;

public class LevelsChapterTwo : UIMenu 
{	
	
	/// <summary>
	/// Buttons map in order to Loader.Level.Level7 through Level12. Each may be unassigned, since
	/// every use is null-checked.
	/// </summary>
	public	UIButtonMultiState	level1Button;
	public 	UIButtonMultiState	level2Button;
	public 	UIButtonMultiState	level3Button;
	public 	UIButtonMultiState	level4Button;
	public 	UIButtonMultiState	level5Button;
	public	UIButtonMultiState	level6Button;
	public UIView DifficultyEasy;
	public UIView DifficultyHard;
	public UIView DifficultyMedium;
	
	private const string INTROCHAPTER1 = "Chapter 1 intro loaded";
	private const string INTROCHAPTER2 = "Chapter 2 intro loaded";
	private const string INTROCHAPTER3 = "Chapter 3 intro loaded";	
	
	/// <summary>
	/// Thresholds run from 15 for button 1 up to 20 for button 6. For example, with openLevelCH2 at
	/// 17, buttons 1 to 3 (Level7 to Level9) get handlers and state 0. The rest are disabled unless
	/// AppInfo.IMCHEATING is set, in which case they get handlers and state 2.
	/// </summary>
	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		
		// unlocked, normal state
		if(level1Button != null)
		{
			// Stars are refreshed before the lock check, so locked buttons are refreshed as well.
			if(level1Button.GetComponent<LevelStars>() != null)
			{
				level1Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			// Unlike the tutorial menu, the first button here is gated too: with openLevelCH2
			// below 15, every button in this chapter is locked.
			if(Game.openLevelCH2 >= 15)
			{
				level1Button.onClicked += OnLevel1ButtonClicked;			
				level1Button.ChangeState(0);				
			}
			else
			{
				if(AppInfo.IMCHEATING)
				{
					level1Button.onClicked += OnLevel1ButtonClicked;			
					// State 2 replaces state 0 for a level below its threshold that is opened only
					// because AppInfo.IMCHEATING is set. It stays clickable, unlike the disabled
					// branch.
					level1Button.ChangeState(2);				
				}
				else
				{
					// A locked button gets the disabled flag and no handler, so a click on it
					// reaches none of the launch handlers.
					level1Button.disabled = true;					
				}
			}
		}
		
		if(level2Button != null)
		{
			if(level2Button.GetComponent<LevelStars>() != null)
			{
				level2Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			if(Game.openLevelCH2 >= 16)
			{
				level2Button.onClicked += OnLevel2ButtonClicked;			
				level2Button.ChangeState(0);
			}
			else
			{
				if(AppInfo.IMCHEATING)
				{
					level2Button.onClicked += OnLevel2ButtonClicked;			
					level2Button.ChangeState(2);
				}
				else
				{
					level2Button.disabled = true;						
				}
			}
		}
		
		if(level3Button != null)
		{
			if(level3Button.GetComponent<LevelStars>() != null)
			{
				level3Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			if(Game.openLevelCH2 >= 17)
			{
				level3Button.onClicked += OnLevel3ButtonClicked;			
				level3Button.ChangeState(0);	
			}
			else
			{			
				if(AppInfo.IMCHEATING)
				{
					level3Button.onClicked += OnLevel3ButtonClicked;			
					level3Button.ChangeState(2);
				}
				else
				{
					level3Button.disabled = true;						
				}
			}
		}
		
		if(level4Button != null)
		{
			if(level4Button.GetComponent<LevelStars>() != null)
			{
				level4Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			if(Game.openLevelCH2 >= 18)
			{
				level4Button.onClicked += OnLevel4ButtonClicked;			
				level4Button.ChangeState(0);	
			}
			else
			{	
				if(AppInfo.IMCHEATING)
				{
					level4Button.onClicked += OnLevel4ButtonClicked;			
					level4Button.ChangeState(2);
				}
				else
				{
					level4Button.disabled = true;						
				}
			}
		}

		if(level5Button != null)
		{
			if(level5Button.GetComponent<LevelStars>() != null)
			{
				level5Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			if(Game.openLevelCH2 >= 19)
			{
				level5Button.onClicked += OnLevel5ButtonClicked;			
				level5Button.ChangeState(0);	
			}
			else
			{
				if(AppInfo.IMCHEATING)
				{
					level5Button.onClicked += OnLevel5ButtonClicked;			
					level5Button.ChangeState(2);
				}
				else
				{
					level5Button.disabled = true;						
				}
			}
		}

		if(level6Button != null)
		{
			if(level6Button.GetComponent<LevelStars>() != null)
			{
				level6Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			if(Game.openLevelCH2 >= 20)
			{
				level6Button.onClicked += OnLevel6ButtonClicked;			
				level6Button.ChangeState(0);	
			}
			else
			{
				if(AppInfo.IMCHEATING)
				{
					level6Button.onClicked += OnLevel6ButtonClicked;			
					level6Button.ChangeState(2);	
				}
				else
				{
					level6Button.disabled = true;						
				}	
			}
		}
		
		// Re-enables the menu and back button, which OnMenuBackButtonClicked switched off on the
		// way out.
		bIsEnabled = true;
		if(backButton != null)	
			backButton.disabled = false;
	}
	
	/// <summary>
	/// Removes all six handlers even if some were never attached. This pairing matters: a second
	/// RegisterEvents without it would attach handlers twice and load the level twice per click.
	/// </summary>
	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();		
		
		if(level1Button != null)
			level1Button.onClicked -= OnLevel1ButtonClicked;
		if(level2Button != null)
			level2Button.onClicked -= OnLevel2ButtonClicked;
		if(level3Button != null)
			level3Button.onClicked -= OnLevel3ButtonClicked;
		if(level4Button != null)
			level4Button.onClicked -= OnLevel4ButtonClicked;
		if(level5Button != null)
			level5Button.onClicked -= OnLevel5ButtonClicked;
		if(level6Button != null)
			level6Button.onClicked -= OnLevel6ButtonClicked;
	}
	
	/// <summary>
	/// All six handlers differ only in the Loader.Level value they store before calling Launch.
	/// </summary>
	private void OnLevel1ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level7;
		this.Launch();		
	}
	
	private void OnLevel2ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level8;
		this.Launch();
	}
	
	private void OnLevel3ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level9;
		this.Launch();
	}
	
	private void OnLevel4ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level10;
		this.Launch();		
	}
	
	private void OnLevel5ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level11;
		this.Launch();		
	}

	private void OnLevel6ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Level12;
		this.Launch();		
	}	
	
	/// <summary>
	/// The flag and the disabled back button make extra presses during the 0.1 s wait do nothing,
	/// so the base back handling is queued once.
	/// </summary>
	protected override void OnMenuBackButtonClicked(UIElement button)
	{
		if(bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
		    // The method is found by its string name at run time, so the string must match
		    // BaseMenuBackButtonClicked exactly.
		    base.Invoke("BaseMenuBackButtonClicked", 0.1f);
			bIsEnabled = false;
			
			if(backButton != null)	
				backButton.disabled = true;	
		}
	}
	
	private void BaseMenuBackButtonClicked()
	{
		// Called with null because it runs from the delayed Invoke, not from a button event.
		base.OnMenuBackButtonClicked(null);
	}

	/// <summary>
	/// Every handler here sets LevelPlay first, so the copy into Game.level, difficulty and mode
	/// always runs. Difficulty comes from Game.selectedDifficulty as set elsewhere.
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
