/*
 * Scales a ship's stats by the difficulty index. Each factor array is read at that index, so with
 * the default arrays the index must be 0 to 2. A Ship component takes precedence; otherwise a
 * NewShip gets the same changes except the weapon cooldown.
 */
using UnityEngine;

public class ShipDifficulty : MonoBehaviour
{

    public float[] healthFactors = new float[] { 1, 1.5f, 2 };
    public float[] scoresFactors = new float[] { 1, 1.5f, 2 };
    public float[] capacityFactors = new float[] { 1, 2, 3 };
    public float[] moveFactors = new float[] { 1, 1f, 1.2f };
    public float[] weaponCoolDownFactors = new float[] { 1, .8f, .8f };


    public virtual void SetDifficulty(int difficultyIndex)
    {
        Ship ship = gameObject.GetComponent<Ship>();
        if (ship != null)
        {
            // ChangeMaxSpeed receives the difference rather than the new speed. For example,
            // MaxSpeed 10 at index 2 gives 10*1.2-10 = 2.
            if (ship.move != null) ship.move.ChangeMaxSpeed(ship.move.MaxSpeed * moveFactors[difficultyIndex] - ship.move.MaxSpeed);
            if (ship.health != null) ship.health.ResetHealth(ship.health.maxHealth * healthFactors[difficultyIndex]);
            // Scores and capacity are multiplied from their current values and truncated, so 75
            // scores at index 1 become 112. A second call would scale them again.
            if (ship.scores != null) ship.scores.scores = (int)(ship.scores.scores * scoresFactors[difficultyIndex]);
            if (ship.goods != null) ship.goods.capacity = (int)(ship.goods.capacity * capacityFactors[difficultyIndex]);
            if (ship.arsenal != null) ship.arsenal.ChangeWeaponsCoolDown(weaponCoolDownFactors[difficultyIndex]);
        }
        else
        {
            NewShip nship = gameObject.GetComponent<NewShip>();
            if (nship != null )
            {
                if (nship.Move != null) nship.Move.ChangeMaxSpeed(nship.Move.MaxSpeed * moveFactors[difficultyIndex] - nship.Move.MaxSpeed);
                if (nship.Health != null) nship.Health.ResetHealth(nship.Health.maxHealth * healthFactors[difficultyIndex]);
                if (nship.Scores != null) nship.Scores.scores = (int)(nship.Scores.scores * scoresFactors[difficultyIndex]);
                if (nship.Goods != null) nship.Goods.capacity = (int)(nship.Goods.capacity * capacityFactors[difficultyIndex]);
            }
        }
    }
}
