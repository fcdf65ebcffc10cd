/*
 * Awards damageScores × damage points, truncated toward zero; for example, 1 × 2.7 gives 2.
 */
using UnityEngine;

public class KrakenScores : Scores {
    public int damageScores = 1;

    public void SetDamageScores(float damage) {
        ScoresController.current.AddScores((int)(damageScores * damage));
    }
}
