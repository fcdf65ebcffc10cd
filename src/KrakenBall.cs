/*
 * A ball thrown by the kraken that flies above flyingHeight, drops over missing or unwalkable map
 * blocks, and damages only the hero ship.
 */
using UnityEngine;

public class KrakenBall : Mortar 
{
	public float flyingHeight = 5.0f;
	
	private void Awake()
	{
		if (renderer != null)
			renderer.enabled = false;

		InitEffects();
		checkCollisionDelay = InitCheckDelay(Time.deltaTime);
	}
		
	protected override void Init()
	{
		InitBall();
		InitMoveParams();
		
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALCANNON;
	}
	
	protected override void CheckGoDown(float deltaTime)
	{
		// Falling below flyingHeight clears flyDown; a missing or unwalkable block under the ball
		// brings it down.
		if (position.y < flyingHeight)
			flyDown = false;
		
		if (Map.current.GetBlock(position) == null)
			GoDown();
		else if (!Map.current.GetBlock(position).IsWalkable)
			GoDown();
	}

	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
		// Other ship types are ignored, so the ball does not hit them.
		if (target.type == NewShip.ShipType.HERO)
		{
	 		target.Strike(hitList.GetByMaterialType(hitState.material).damage);
			hitTargets.Add(target);
						
			Explosion(hitList.GetByMaterialType(hitState.material).effect);			
			SoundManager.PlayOnce(hitList.GetByMaterialType(hitState.material).sound);
		}
	}
}
