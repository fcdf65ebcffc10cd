using UnityEngine;

/// <summary>
/// Special weapon: a net that snares the ship it lands on for netTime seconds; a second net only
/// restarts the time.
/// </summary>
public class Net : Cannonball
{
	public float netTime = 5f;

	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.TheNet);
	}

	public override void UnlockWeapon()
	{
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.TheNet);
	}

	protected override void Init()
	{
		base.Init();
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}

	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
		if (target.gameObject.GetComponent<NewShip>() != null && target.CanBeHit)
		{
			NetFeature feature = target.gameObject.GetComponent<NetFeature>();
			if (!feature)
			{
				feature = target.gameObject.AddComponent<NetFeature>();
				feature.AddFeature();
			}
			feature.SetLifeTime(netTime);
		}

		base.Implement(target, hitState, point);
	}
}
