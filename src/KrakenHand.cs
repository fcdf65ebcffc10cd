/*
 * A kraken tentacle strike that waits coolDown seconds, then hits the hero ship once if it is
 * within KickRadius; otherwise it sinks when it drops below zero height or when dieTime passes.
 * Mount.Update drives it: OnMoving checks for sinking, then CheckCollision advances the timer both
 * methods share.
 */
using UnityEngine;
using System.Collections.Generic;

public class KrakenHand : FartBomb 
{	
	public int KickRadius = 35;
	
	private float dieTime = 2.75f;
	private float coolDown = 0.4f;
	protected List<Target> kicked;
	
	private float timer;
	private bool bHit;
	
	private int testNr = 0;

	protected override void Init()
	{		
		kicked = new List<Target>();
		
		shotSound = SoundManager.Clip.KrakenShot;
		SoundManager.PlayOnce(shotSound);
		
		kicked.Add(Map.current.GetBlock(position).target);
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}
	
	protected override void OnMoving(float deltaTime)
	{
		CheckGoDown(deltaTime);
	}
	
	protected virtual void CheckGoDown(float deltaTime)
	{
		// timer advances only in CheckCollision, which Mount.Update calls after OnMoving, so this
		// check sees the total from the previous frame.
		if (position.y < 0 || timer >= dieTime)
			GoDown();
	}
	
	protected override void CheckCollision()
	{
		// bHit limits each tentacle to a single strike.
		if (timer >= coolDown && !bHit)
		{
			Target target = null;
			if (Scenario.current.heroShip != null)
				target = Scenario.current.heroShip.target;
			
			if (target != null && Utils.IsDistanceLow(transform.position, target.transform.position, KickRadius))
			{
				HitState hitState = target.CheckHit(target.transform.position, KickRadius);
				Implement(target, hitState, target.transform.position);
			}
		}
		timer += Time.deltaTime;
	}

	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{		
		if (target != null)
		{
			timer = 0;
			bHit = true;
			kicked.Add(target);
			target.Strike(hitList.GetByMaterialType(hitState.material).damage);
			
            Explosion(hitList.GetByMaterialType(hitState.material).effect, point);
			SoundManager.PlayOnce(hitList.GetByMaterialType(hitState.material).sound);
			Destroy();
		}
	}
	
	protected override void GoDown()
	{
		if (dieEffect != null)
		{
            // The die effect is placed at height 0.1, directly below the tentacle's x and z.
            Utils.NewInstantiate(dieEffect, dieEffectLow, new Vector3(position.x, 0.1f, position.z), Quaternion.identity);
		}
		SoundManager.PlayOnce(dieSound);
		Destroy();
	}
	
	protected void Explosion(GameObject effect, Vector3 point)
	{
		if (effect != null)
		{
			Instantiate(effect, point, Quaternion.identity);
		}
	}

	protected override void Destroy()
	{
		dead = true;
		goTransform.parent = null;
		// The tentacle is detached from its parent and removed after one second; dead already
		// stops Update from running it.
		Destroy(gameObject, 1.0f);
	}
}
