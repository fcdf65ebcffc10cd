/*
 * Lets a weapon swap the prefab it fires by ball kind: the enum value indexes balls, and an empty
 * slot leaves the current prefab unchanged.
 */
using UnityEngine;

public class CannonWeapon : Weapon
{
    public class BallType
    {
        public enum Type
        {
            Regular = 0,
            Steel,
            Freeze,
            Fire
        }
    }

    public GameObject[] balls;

    public void SetBallType(BallType.Type type)
    {
        if (balls[(int)type] != null)
        {
            mount = balls[(int)type];
        }
    }
}
