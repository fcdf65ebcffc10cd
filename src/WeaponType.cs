/*
 * Lists the weapon kinds and pairs some of them into swap sets. GetWeaponTypeFromSet returns a
 * weapon's partner, so applying it twice to a paired weapon gives back the original. Any weapon
 * outside the four pairs maps to HumanCatapult.
 */
using UnityEngine;

public class WeaponType 
{
    public enum Type 
    {
        RightCannon = 0,
        LeftCannon,
    	HomingRockets,
    	ClusterBomb,
        HumanCatapult,
    	TheNet,
    	SlowdownHarpoon,
    	MineBarrels,
    	FartBomb,
        Mortar,

        FloatingTurret,
        VortexMine,
        
        CannonFire,
        CannonIce,
        CannonSteel
    }


    public static WeaponType.Type GetWeaponTypeFromSet(WeaponType.Type FirstWeapon)
    {
        switch (FirstWeapon)
        {
            case WeaponType.Type.HomingRockets: return WeaponType.Type.HumanCatapult;
            case WeaponType.Type.HumanCatapult: return WeaponType.Type.HomingRockets;

            case WeaponType.Type.ClusterBomb: return WeaponType.Type.FartBomb;
            case WeaponType.Type.FartBomb: return WeaponType.Type.ClusterBomb;

            case WeaponType.Type.TheNet: return WeaponType.Type.SlowdownHarpoon;
            case WeaponType.Type.SlowdownHarpoon: return WeaponType.Type.TheNet;

            case WeaponType.Type.Mortar: return WeaponType.Type.MineBarrels;
            case WeaponType.Type.MineBarrels: return WeaponType.Type.Mortar;

            // For example, RightCannon and VortexMine both yield HumanCatapult, and HumanCatapult
            // itself maps back to HomingRockets.
            default: return WeaponType.Type.HumanCatapult;
        }

    }
}
