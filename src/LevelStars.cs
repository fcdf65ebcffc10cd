/*
 * Shows up to three stars for one level from its saved star count. When both ship icons are
 * assigned, it also shows the locked or unlocked ship for levels numbered 3 to 32. Every call
 * hides all views first, so stars from an earlier count never stay visible.
 */
using UnityEngine;

public class LevelStars : MonoBehaviour {
	public Loader.Level level;
	public UIView Star1;
	public UIView Star2;
	public UIView Star3;
    public UIView lockedShipIcon;
    public UIView unlockedShipIcon;
	
	public void HideStars()
	{
		this.Star3.show = false;
		this.Star2.show = false;
		this.Star1.show = false;
        if (this.lockedShipIcon != null && this.unlockedShipIcon != null)
        {
            this.lockedShipIcon.show = false;
            this.unlockedShipIcon.show = false;
        }
	}
	
	public void UpdateStars()
	{
		int amountOfStars = StarScores.GetStarsOfLevel(this.level);
		
		HideStars();
		// The checks are cumulative: a count of 2 shows Star1 and Star2 only.
		if(amountOfStars >= 1)
		{
			Star1.show = true;
		}
		if(amountOfStars >= 2)
		{
			Star2.show = true;
		}
		if(amountOfStars >= 3)
		{
			Star3.show = true;
		}

        if (this.lockedShipIcon != null && this.unlockedShipIcon != null)
        {
                // Each block of six level numbers is compared with its own progress value on Game.
                // For example, level 10 with openLevelCH1 at 12 shows the unlocked ship, and with
                // 9 the locked one. Levels outside 3 to 32 leave both icons hidden.
                if ((int)level >= 3  && (int)level <= 8) {
                   if (Game.openLevelTUT >= ((int)level)) {
                        unlockedShipIcon.show = true;
                   } else {
                       lockedShipIcon.show = true;
                   }
                }
            if ((int)level >= 9  && (int)level <= 14) {
                   if (Game.openLevelCH1 >= ((int)level)) {
                        unlockedShipIcon.show = true;
                   } else {
                       lockedShipIcon.show = true;
                   }
           } else if ((int)level >= 15  && (int)level <= 20) {
                   if (Game.openLevelCH2 >= ((int)level)) {
                        unlockedShipIcon.show = true;
                   } else {
                       lockedShipIcon.show = true;
                   }
           } else if ((int)level >= 21  && (int)level <= 26) {
                   if (Game.openLevelCH3 >= ((int)level)) {
                        unlockedShipIcon.show = true;
                   } else {
                       lockedShipIcon.show = true;
                   }
           } else if ((int)level >= 27  && (int)level <= 32) {
                   if (Game.openLevelCH4 >= ((int)level)) {
                        unlockedShipIcon.show = true;
                   } else {
                       lockedShipIcon.show = true;
                   }
            }
        }
	}
}
