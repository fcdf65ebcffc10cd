/*
 * Firing spawns nothing; instead it attaches a BallTypeFeature carrying the chosen ball kind to
 * the hero ship, if one exists, and uses one ammo either way.
 */
using UnityEngine;

public class ElementCannonWeapon : Weapon
{
    public CannonWeapon.BallType.Type ballType;

    public override bool Fire(float charge)
    {
        if (Scenario.current.heroShip != null)
        {
            BallTypeFeature toggleBalls = (BallTypeFeature)Scenario.current.heroShip.gameObject.AddComponent("BallTypeFeature");
            toggleBalls.ballType = ballType;
        }
        

        ammo--;

        return true;
    }

}
