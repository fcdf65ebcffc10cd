/*
 * Scales the ship's goods capacity by capacityFactors at difficultyIndex, truncating to int, and
 * does nothing without a Ship or goods.
 */
using UnityEngine;

public class PlayerDifficulty : ShipDifficulty {

    public override void SetDifficulty(int difficultyIndex)
    {
        Ship ship = gameObject.GetComponent<Ship>();
        if (ship != null && ship.goods != null)
        {
            ship.goods.capacity = (int)( ship.goods.capacity * capacityFactors[difficultyIndex]);
        }
    }
}
