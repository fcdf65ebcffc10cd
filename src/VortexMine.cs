using UnityEngine;

/// <summary>
/// Special weapon: a whirlpool that stays where it is dropped for lifeTime seconds and holds every
/// enemy ship inside bubbleRadius (ShipMove and VacuumFeature keep it there) and damages it while it
/// lasts. Its unlock flags are its own, not the fart bomb's.
/// </summary>
public class VortexMine : FartBomb
{
	private const string VORTEXUNLOCK = "Vortex_Unlock";

	public override bool bUnlocked
	{
		get { return SecurePlayerPrefs.HasKey(VORTEXUNLOCK) && SecurePlayerPrefs.GetInt(VORTEXUNLOCK) == 1; }
		set { SecurePlayerPrefs.SetInt(VORTEXUNLOCK, value ? 1 : 0); }
	}

	public override bool isUnlocked()
	{
		return WeaponsPurchased.IsBought(WeaponType.Type.VortexMine);
	}

	public override bool isLevelUnlocked()
	{
		return isUnlocked() && bUnlocked;
	}

	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.VortexMine);
	}

	public override void UnlockWeapon()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.VortexMine);
	}

	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
		if (target.gameObject.GetComponent<NewShip>() != null && target.CanBeHit)
		{
			VacuumFeature feature = target.gameObject.GetComponent<VacuumFeature>();
			if (!feature)
			{
				feature = target.gameObject.AddComponent<VacuumFeature>();
				feature.AddFeature();
			}
			// The hold ends with the whirlpool.
			feature.SetLifeTime(lifeTime);
		}

		base.Implement(target, hitState, point);
	}
}
