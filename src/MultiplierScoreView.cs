/*
 * Each frame, copies the live score multiplier onto a multi-state button, multiplier 1 showing
 * state 0.
 */
using UnityEngine;

public class MultiplierScoreView : MonoBehaviour
{
	public UIButtonMultiState scores;

	int multiplier = 1;

	void Update()
	{
		if (ScoresController.current != null)
		{
			ChangeMultiplier(ScoresController.current.multiplier);
		}
	}

	public void ChangeMultiplier(int multiplyNr)
	{
		if (scores != null)
			scores.ChangeState(multiplyNr - 1);
	}
}
