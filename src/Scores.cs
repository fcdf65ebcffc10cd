/*
 * Holds a point value and forwards it to ScoresController.current as multiplied, unmultiplied or
 * maximum-score points.
 */
using UnityEngine;

public class Scores : MonoBehaviour
{
	
	public int scores = 100;
	
	public void SetScores()
	{
		ScoresController.current.AddScores(scores);
	}

	public void AddToMaxScore(int Multiply)
	{
		ScoresController.current.AddToMaxScore(scores * Multiply);
	}

	public void AddScoreNoMultiplier()
	{
		ScoresController.current.AddScoresNoMultiplier(scores);
	}

}
