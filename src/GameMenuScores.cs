/*
 * End-of-level score panel that formats the score and highscore through localized messages and
 * decides the stars. UpdateScores clamps a negative score to 0 and hides the highscore message
 * unless the score beats the stored one for the loaded level. On success it reports a star count
 * to StarScores and hides the star views that were not earned. Finishing within
 * OptimumFinishTimeSec allows three stars and a slower finish two. One more is lost when the
 * health share, or with bIsGoldRush the gold share, is not above its threshold, and a failure
 * hides all stars.
 */
using UnityEngine;

public class GameMenuScores : UIElement
{
    public UIView Star1;
    public UIView Star2;
    public UIView Star3;
    public UIView DisabledStar1;
    public UIView DisabledStar2;
    public UIView DisabledStar3;
    public UITextView highscoresText;
    public UITextView scoresText;
	public UIView highscoreMessage;
    
    private const string SCORES_MESSAGE = "str_msg_SCORE";
    private const string HIGHSCORES_MESSAGE = "str_msg_HIGHSCORE";
    /// <summary>
    /// Compared with a strict greater-than, so with the default 100 the share must exceed 100 %;
    /// e.g. 80 health of 100 gives 80, which costs a star.
    /// </summary>
    public int NeededHealthPercentage = 100;
    public int NeededGoldPercentage = 100;
    public bool bIsGoldRush = false;


    public bool bFailed
    { get; set; }

    // Use this for initialization
    void Start()
    {
        // The panel and the disabled stars start hidden, and the HUD is hidden when one exists.
        show = false;
        DisabledStar1.show = false;
        DisabledStar2.show = false;
        DisabledStar3.show = false;
        if(HUDController.current != null)
            HUDController.current.HideHud();
    }

    public void UpdateScores(int scores)
    {
        if (scores < 0)
        {
            scores = 0;
        }

        // A score equal to the highscore does not count as new.
        if (scores <= Highscores.GetLevelHighscore((Loader.Level)Application.loadedLevel) && highscoreMessage != null)
		{
        	highscoreMessage.show = false;
		}

        scoresText.text = string.Format(Language.Get(SCORES_MESSAGE), scores);
        if (!bFailed)
        {
            if (Scenario.current.TotalPlayTime <= Scenario.current.OptimumFinishTimeSec)
            {
                if (bIsGoldRush == false)
                {
                    // Casting to float before dividing avoids integer division: 45 of 60 gives 75
                    // rather than 0.
                    float percentage = ((float)Scenario.current.heroShip.health.HealthScore / (float)Scenario.current.heroShip.health.maxHealthBonus) * 100;
                    if (percentage > NeededHealthPercentage)
                    {
                        StarScores.UpdateScore(3,string.Empty);
                        
                    }
                    else
                    {
                        Star3.show = false;
                        StarScores.UpdateScore(2,string.Empty);
                    }
                }
                else
                {
                    // Gold share, e.g. countOnEnd 30 with capacity 40 gives 75.
                    float percentage = ((float)Scenario.current.goldChest.countOnEnd / (float)Scenario.current.goldChest.capacity) * 100;
                    if (percentage > NeededGoldPercentage)
                    {
                        StarScores.UpdateScore(3,string.Empty);
                    }
                    else
                    {
                        Star3.show = false;
                        StarScores.UpdateScore(2,string.Empty);
                    }
                }
            }
            else
            {
                // Over time: the third star is hidden whatever the result, as StarScores gets 2 at
                // most.
                Star3.show = false;
                if (bIsGoldRush == false)
                {
                    float percentage = ((float)Scenario.current.heroShip.health.HealthScore / (float)Scenario.current.heroShip.health.maxHealthBonus) * 100;
                    if (percentage > NeededHealthPercentage)
                    {
                        StarScores.UpdateScore(2,string.Empty);
                    }
                    else
                    {
                        Star2.show = false;
                        StarScores.UpdateScore(1,string.Empty);
                    }
                }
                else
                {
                    float percentage = ((float)Scenario.current.goldChest.countOnEnd / (float)Scenario.current.goldChest.capacity) * 100;
                    if (percentage > NeededGoldPercentage)
                    {
                        StarScores.UpdateScore(2,string.Empty);
                    }
                    else
                    {
                        Star2.show = false;
                        StarScores.UpdateScore(1,string.Empty);
                    }
                }
            }
        }
        else
        {
            // A failed level hides every star and reports nothing to StarScores.
            Star3.show = false;
            Star2.show = false;
            Star1.show = false;
        }
    }

    public void SetHighscoreText(int highscores)
    {
        // The highscore line is set separately from UpdateScores, so it changes only when a caller
        // calls this.
        highscoresText.text = string.Format(Language.Get(HIGHSCORES_MESSAGE), highscores);
    }

    public void HideTexts()
    {
        highscoresText.show = false;
        scoresText.show = false;
    }

    public void ShowTexts()
    {
        highscoresText.show = true;
        scoresText.show = true;
    }

}
