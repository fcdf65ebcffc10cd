/*
 * Scales the sibling Kraken's rotation speed, health, scores and weapon cooldowns by the factors
 * at one shared index. For example, index 2 gives ×3 rotation, ×5 health and scores, and ×0.6
 * cooldown.
 */
using UnityEngine;

public class KrakenDifficulty : MonoBehaviour
{

    public float[] healthFactors   = new float[] { 1.0f, 3.0f, 5.0f };
    public float[] rotateFactors   = new float[] { 1.0f, 2.0f, 3.0f };
    public float[] scoresFactors   = new float[] { 1.0f, 3.0f, 5.0f };
    public float[] weaponCoolDownFactors = new float[] { 1.0f, 0.8f, 0.6f };

    public void SetDifficulty(int difficultyIndex)
    {
        Kraken kraken = this.gameObject.GetComponent<Kraken>();

        if (kraken != null)
        {
            // Factors multiply the current values, so two calls at index 1 leave rotateSpeed ×4.
            if (kraken.move != null)
                kraken.move.rotateSpeed *= this.rotateFactors[difficultyIndex];

            if (kraken.health != null)
                kraken.health.ResetHealth(kraken.health.maxHealth * this.healthFactors[difficultyIndex]);

            if (kraken.scores != null)
                kraken.scores.scores = (int)(kraken.scores.scores * this.scoresFactors[difficultyIndex]);

            if (kraken.arsenal != null)
                kraken.arsenal.ChangeWeaponsCoolDown(this.weaponCoolDownFactors[difficultyIndex]);
        }
    }
}
