using UnityEngine;

/// <summary>
/// Special weapon: a whirlpool that stays where it is dropped for lifeTime seconds and holds every
/// enemy ship inside bubbleRadius, drawing it to the centre and damaging it while it lasts.
/// </summary>
public class VortexMine : FartBomb
{
	public float pullSpeed = 5f;

	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.VortexMine);
	}

	public override void UnlockWeapon()
	{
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
			Vector3 centre = new Vector3(position.x, target.transform.position.y, position.z);
			target.transform.position = Vector3.MoveTowards(target.transform.position, centre, pullSpeed * Time.deltaTime);
		}

		base.Implement(target, hitState, point);
	}
}
