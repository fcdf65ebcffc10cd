/*
 * Cannonball variant that freezes the ships it hits. The freeze is applied before the base hit
 * handling, which may then destroy the ball.
 */
using UnityEngine;

public class Freezeball : Cannonball
{
	public float freezeTime = 5f;
	
	public override bool isUnlocked(){
		return true;
	}
	
	protected override void Init()
	{
		base.Init();
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALCANNON;
	}
	
	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
		if (target.gameObject.GetComponent<NewShip>() != null && target.CanBeHit) {
			
			FreezeUpset(target);			
		}
		
		base.Implement(target, hitState, point);
	}
	
	protected void FreezeUpset(Target target)
	{
		if (target == null) {
			return;
		}
		
		FreezeFeature feature = target.gameObject.GetComponent<FreezeFeature>();
		
		// A new FreezeFeature gets its lifetime and is started with AddFeature; an existing one
		// only has its lifetime reset.
		if (!feature) {
			feature = target.gameObject.AddComponent<FreezeFeature>();
			feature.SetLifeTime(freezeTime);
			feature.AddFeature();
		} else {
			feature.SetLifeTime(freezeTime);
		}
	}
}
