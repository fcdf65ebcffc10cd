/*
 * Level selection menu in which m_buttons and m_levels are parallel lists: a button's position in
 * m_buttons picks its level. Registering enables unlocked levels in state 0, opens locked ones in
 * state 2 when AppInfo.IMCHEATING is set, and disables the rest. It also refreshes each button's
 * star display. A click maps the button back to its level and loads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelection : UIMenu {
    
    public List<UIButtonMultiState> m_buttons;
    public List<Loader.Level> m_levels;
    
    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        
		LevelStars LevelStarsScript = null;
        foreach (UIButtonMultiState button in m_buttons)
        {
            if (button != null)
            {
                // IndexOf returns the first match, so a button listed twice always maps to the
                // level at its first position.
                if (Loader.IsLevelUnlocked(m_levels[m_buttons.IndexOf(button)]))
                {
                    button.onClicked += LevelButtonClicked;
                    button.ChangeState(0);
                }
                else if(AppInfo.IMCHEATING)
                {
                    button.onClicked += LevelButtonClicked;
                    button.ChangeState(2);
                }
                else
                {
                    button.disabled = true;
                }
            }
			
			LevelStarsScript = button != null ? button.GetComponent<LevelStars>() : null;
			
			if(LevelStarsScript != null)
			{
				LevelStarsScript.UpdateStars();
				LevelStarsScript = null;
			}
        }
	}
    
    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        
        foreach(UIButtonMultiState button in m_buttons)
        {
            if(button != null)
            {
                button.onClicked -= LevelButtonClicked;
            }
        }
	}
	
	private void LevelButtonClicked(UIElement button)
	{
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);

        Loader.Level level = UIElementToLevel(button);

        // Levels with missing elements will be returned as MainMenu
		if(level != Loader.Level.MainMenu)
        {
			Loader.LoadLevel((int)level);
		}
	}
    
    private Loader.Level UIElementToLevel(UIElement element)
    {
		UIButtonMultiState button = (UIButtonMultiState)element;
        if(button != null)
        {
            return m_levels[m_buttons.IndexOf(button)];
        }
		
        // Only a null element reaches this; LevelButtonClicked treats MainMenu as "load nothing".
        return Loader.Level.MainMenu;
    }
}
