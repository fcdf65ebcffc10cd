/*
 * Builds the tutorial chapter's level-select screen. When the menu registers its events, each of
 * six level buttons refreshes its stars and is then either wired to a click handler or disabled,
 * depending on Game.openLevelTUT. A click plays a sound and writes LevelPlay mode and the chosen
 * tutorial level into the static Game state. Launch then copies those choices into Game's integer
 * fields and asks Loader to load the level. The back button locks the menu and hands over to the
 * base back handling 0.1 s later.
 */
using UnityEngine;

public class LevelsChapterTutorial : UIMenu 
{	
	
	/// <summary>
	/// The six buttons map in order to Loader.Level.Tutorial1 through Tutorial6. Any of them may be
	/// left unassigned, since every use is null-checked.
	/// </summary>
	public	UIButtonMultiState	level1Button;
	public 	UIButtonMultiState	level2Button;
	public 	UIButtonMultiState	level3Button;
	public 	UIButtonMultiState	level4Button;
	public 	UIButtonMultiState	level5Button;
	public	UIButtonMultiState	level6Button;
	
	private const string INTROCHAPTER1 = "Chapter 1 intro loaded";
	private const string INTROCHAPTER2 = "Chapter 2 intro loaded";
	private const string INTROCHAPTER3 = "Chapter 3 intro loaded";	
	
	/// <summary>
	/// Runs the base registration first, then sets up each button. Level 1 is always open; buttons
	/// 2 to 6 need openLevelTUT of at least 4, 5, 6, 7 and 8. For example, with openLevelTUT at 5,
	/// buttons 1 to 3 get handlers and state 0. Buttons 4 to 6 are disabled, unless
	/// AppInfo.IMCHEATING is set, in which case they get handlers and state 2.
	/// </summary>
	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		
		// unlocked, normal state
		if(level1Button != null)
		{
			// The star refresh runs before the lock check, so locked buttons are refreshed too.
			if(level1Button.GetComponent<LevelStars>() != null)
			{
				level1Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			level1Button.onClicked += OnLevel1ButtonClicked;			
			level1Button.ChangeState(0);
		}
		
		if(level2Button != null)
		{
			if(level2Button.GetComponent<LevelStars>() != null)
			{
				level2Button.GetComponent<LevelStars>().UpdateStars();
			}
			
			if(Game.openLevelTUT >= 4)
			{
				level2Button.onClicked += OnLevel2ButtonClicked;			
				level2Button.ChangeState(0);
			}
			else
			{
				if(AppInfo.IMCHEATING)
				{
					level2Button.onClicked += OnLevel2ButtonClicked;			
					// State 2 is used instead of state 0 for a level that is below its threshold
					// but opened because AppInfo.IMCHEATING is set.
					level2Button.ChangeState(2);	
				}
				else
				{
					// A locked button is only flagged disabled and gets no handler.
					// UnRegisterEvents still removes one, which for a plain delegate leaves it
					// unchanged.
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
			
			if(Game.openLevelTUT >= 5)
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
			
			if(Game.openLevelTUT >= 6)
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
			
			if(Game.openLevelTUT >= 7)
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
			
			if(Game.openLevelTUT >= 8)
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
		
		// The menu and back button are re-enabled here because OnMenuBackButtonClicked turns both
		// off when leaving.
		bIsEnabled = true;
		if(backButton != null)	
			backButton.disabled = false;
	}
	
	/// <summary>
	/// Detaches every level handler, whether or not RegisterEvents attached it. Skipping this
	/// before the next RegisterEvents would leave a handler attached twice, so one click would
	/// launch twice.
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
	/// Each level handler sets the same static selection fields before Launch; only the
	/// Loader.Level value differs.
	/// </summary>
	private void OnLevel1ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Tutorial1;
		this.Launch();		
	}
	
	private void OnLevel2ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Tutorial2;
		this.Launch();
	}
	
	private void OnLevel3ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Tutorial3;
		this.Launch();
	}
	
	private void OnLevel4ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Tutorial4;
		this.Launch();			
	}
	
	private void OnLevel5ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Tutorial5;
		this.Launch();		
	}

	private void OnLevel6ButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        Game.selectedMode = Game.Mode.LevelPlay;
        Game.selectedLevel = Loader.Level.Tutorial6;
		this.Launch();		
	}	
	
	/// <summary>
	/// The bIsEnabled check and the disabled back button stop repeat presses during the 0.1 s delay
	/// from queuing the base back handling more than once.
	/// </summary>
	protected override void OnMenuBackButtonClicked(UIElement button)
	{
		if(bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
		    // Invoke finds the method by its string name, so renaming BaseMenuBackButtonClicked
		    // without updating this string stops the delayed call.
		    base.Invoke("BaseMenuBackButtonClicked", 0.1f);
			bIsEnabled = false;
			
			if(backButton != null)	
				backButton.disabled = true;	
		}
	}
	
	private void BaseMenuBackButtonClicked()
	{
		// Passes null because this is reached through the delayed Invoke rather than from a
		// button.
		base.OnMenuBackButtonClicked(null);
	}

	/// <summary>
	/// The LevelPlay check always passes when called from this class's handlers, since each sets
	/// that mode first. Game.difficulty is copied from selectedDifficulty, which this menu never
	/// sets, so it keeps whatever was chosen earlier.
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
