using UnityEngine;

/// <summary>
/// Special weapon: a harpoon that ties a barrel to the ship it hits, slowing it for harpoonTime
/// seconds; a second harpoon only restarts the time.
/// </summary>
public class Harpoon : Cannonball
{
	public float harpoonTime = 8f;

	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.SlowdownHarpoon);
	}

	public override void UnlockWeapon()
	{
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.SlowdownHarpoon);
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
			HarpunFeature feature = target.gameObject.GetComponent<HarpunFeature>();
			if (!feature)
			{
				feature = target.gameObject.AddComponent<HarpunFeature>();
				feature.AddFeature();
				SoundManager.PlayOnce(SoundManager.Clip.HitShipHarpoon);
			}
			feature.SetLifeTime(harpoonTime);
		}

		base.Implement(target, hitState, point);
	}
}
