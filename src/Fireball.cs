/*
 * Cannonball variant that sets ships on fire. After the normal hit handling it adds or refreshes a
 * FireDamageFeature lasting fireTime seconds, and the ball is removed 0.1 seconds after Destroy.
 */
using UnityEngine;

public class Fireball : Cannonball
{
	public float fireTime = 1f;
	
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
		// Shots without a shooter are credited to the hero ship.
		if(Scenario.current.heroShip != null && parentTarget == null)
			parentTarget = Scenario.current.heroShip.target;
		
		// Hero targets skip the base damage and Destroy, so the ball flies on and may ignite the
		// hero again.
		if(target.type != NewShip.ShipType.HERO)
			base.Implement(target, hitState, point);
		
		if (target.gameObject.GetComponent<NewShip>() != null) {
			
			FireDamageUpset(target);			
		}
	}
	
	protected void FireDamageUpset(Target target)
	{
		if (target == null) {
			return;
		}
		
		FireDamageFeature feature = target.gameObject.GetComponent<FireDamageFeature>();
		
		// Each target gets one feature; a repeat hit only resets its lifetime.
		if (!feature) {
				feature = target.gameObject.AddComponent<FireDamageFeature>();
		}
		
		feature.SetLifeTime(fireTime);		
	}
	
	protected override void Destroy()
	{
		dead = true;
		
		if (renderer != null) {
			renderer.enabled = false;
		}
		
		GameObject.Destroy(gameObject, 0.1f);
	}
}
