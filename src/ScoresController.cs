/*
 * Tracks the running score, a multiplier capped at 4 and a maximum-score total, reached through
 * the static current that Awake sets. Added points go into a pending amount that Update moves into
 * the shown score one step at a time, notifying the HUD and onUpdated after each step. Save and
 * Load copy the score and multiplier to and from Game.
 */
using UnityEngine;
using System;

public class ScoresController : MonoBehaviour
{
	public const string SCORE = "ScoreController";
	const float ANIMATION_DELAY = 0.01f;
	const float BONUS_TIME = 0.5f;
	const int MaxMultiplier = 4;

	private float animTimer = 0;

	int scores = 0;
	int cacheScores = 0;

	public Action<int, int> onUpdated;

	public int GetMaxMultiplier{get{ return MaxMultiplier;}}

    public static ScoresController current;

    public int MaxScore { get; set; }

    public int multiplier = 1;

	/// <summary>
	/// Includes the pending points, so Save stores the full total even while the count-up is still
	/// running.
	/// </summary>
	public int result{get{return scores + cacheScores;}}

    void Awake()
    {
		scores = 0;
       	cacheScores = 0;
        multiplier = 1;
        MaxScore = 0;

        current = this;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (cacheScores != 0)
        {
            {
                if ((animTimer -= dt) < 0)
                {
                    // Pending amounts above 200 move 101 per step, above 20 move 11, and otherwise
                    // 1. For example, 250 moves 101 once, then 11 twelve times down to 17, then 1
                    // at a time.
                    int delta = Mathf.Abs(cacheScores) > 20 ? (Mathf.Abs(cacheScores) > 200 ? 101 : 11) : 1;
                    scores += cacheScores > 0 ? delta : -delta;
                    cacheScores -= cacheScores > 0 ? delta : -delta;

                    // Removals cannot push the shown score below 0; reaching 0 this way discards
                    // the rest of the pending amount.
                    if (scores < 0)
                    {
                        scores = 0;
                        cacheScores = 0;
                    }
                    if (cacheScores == 0)
                    {
                        animTimer = ANIMATION_DELAY;
                    }
                    else
                    {
                        // The delay shrinks as more is pending; for example, 100 pending waits
                        // 0.0001 s, so at most one step runs per frame.
                        animTimer = ANIMATION_DELAY / Mathf.Abs((float)cacheScores);
                    }
                    OnUpdated();
                }
            }
        }
    }

    public void AddToMaxScore(int arg)
    {
        MaxScore += arg;
    }

    public void AddScores(int arg)
	{	
		cacheScores += arg * multiplier;
	}

    public void AddScoresNoMultiplier(int arg)
    {
        cacheScores += arg;
    }

    public void RemoveScores(int arg)
    {
        cacheScores -= arg;
    }

    public void AddMultiplier()
	{
		if ( multiplier < MaxMultiplier)
		{
			multiplier++;

		}
        OnUpdated();
	}

    public void AddMultiplier(int arg)
    {
        multiplier += arg;
        if (multiplier > MaxMultiplier)
            multiplier = MaxMultiplier;
        OnUpdated();
    }

    public void SubMultiplier()
    {
        multiplier--;
        if (multiplier <= 0)
            multiplier = 1;
        OnUpdated();
    }

    public void ResetMultiplier()
	{
		multiplier = 1;
        OnUpdated();
	}
	
	public void ResetScore()
	{
		scores = 0;
        cacheScores = 0;
		ResetMultiplier();
	}

    public void ResetMaxScore()
    {
        MaxScore = 0;
    }

    private void OnUpdated()
    {
        HUDController.current.OnScoresUpdated(scores, multiplier);
        if (onUpdated != null)
            onUpdated(scores, multiplier);
    }

	public void Save()
	{
		Game.scores = result;
		Game.multiplier = multiplier;
	}

	public void Load()
	{
		scores = Game.scores;
		multiplier = Game.multiplier;

        OnUpdated();
	}
}
