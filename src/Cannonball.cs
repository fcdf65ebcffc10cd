/*
 * Simulates a fired shell. Init raises speed, sets up the trail and effects, and derives arc
 * parameters from the launch pitch. Each OnMoving step moves the shell along forward and, while
 * flyDown is set, replaces its height with a parabola of the distance flown. CheckGoDown then ends
 * the shell once it nears the surface. CheckCollision checks the map block under the shell and
 * passes a confirmed hit to Implement, whose damage rules depend on who fired and what was struck.
 * Most hits end in Explosion and the surface ends in GoDown, and both call Destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Cannonball : Mount
{
	[Serializable]
	public class Deviation
	{
		public float ratio = 10f;
		public float maxDelay = 2f;
		public float minDelay = -1f;
	}
	
	/// <summary>
	/// Path length travelled along forward since launch; the arc height is a function of this
	/// value.
	/// </summary>
	protected float distance;
	protected float tgAngle;	
	
	protected Vector3 prevPos;
	
	/// <summary>
	/// Drop coefficient of the arc: 4.9 divided by speed squared times cos squared of the pitch,
	/// scaled by downFactor.
	/// </summary>
	protected float k;
	
	/// <summary>
	/// Launch height, used as the base of the arc in OnMoving.
	/// </summary>
	protected float height;
	
	public bool updateDir = false;
	
	/// <summary>
	/// When false, OnMoving keeps the vertical part of the forward step instead of applying the
	/// arc.
	/// </summary>
	protected bool flyDown = true;
	
	/// <summary>
	/// Targets already struck, so a shell that keeps flying never damages the same one twice.
	/// </summary>
	protected List<Target> hitTargets = new List<Target>();
	
	public float rangeSpeed = 2f;
	public float downFactor = 8f;
	
	protected Target[] targets;
	
	protected TrailRenderer trail;
	protected ParticleRenderer[] effects;
	
	public Cannonball.Deviation deviation;
	
	protected override void Init()
	{
		// Applied before InitMoveParams, so k is computed from the raised speed.
		speed *= 1.5f; 
		
		InitBall();
		InitMoveParams();
		
		WeaponTypeID = Mount.TypeOffWeapon.NORMAL;
	}
	
	private static int nr = 0;
	
	public override bool isUnlocked(){
		return true;
	}
	
	protected override void InitEffects ()
	{
		trail = gameObject.GetComponentInChildren<TrailRenderer>();
		if( trail != null) {
			// Hidden until InitBall decides whether this shot shows a trail.
			trail.gameObject.active = false;
		}
	    effects = gameObject.GetComponentsInChildren<ParticleRenderer>();
	}
	
	protected virtual void InitMoveParams()
	{
		// Euler x is positive nose-down, so it is negated; tan and cos are periodic, so 350
		// degrees gives the same values as -10 would, with tan about 0.176 and tgAngle about
		// 0.088.
		float pitch = -rotation.eulerAngles.x * Mathf.Deg2Rad;
		tgAngle = Mathf.Tan(pitch) / 2;
		
		float cosPitch = Mathf.Cos(pitch);
		
		// Example: speed 20, pitch 0 and downFactor 8 give k = 4.9 / 400 * 8 = 0.098, so after 10
		// units the shell is 9.8 below its launch height.
		k = 4.9f / (speed * speed * cosPitch * cosPitch) * downFactor;
		
		cosPitch = Mathf.Cos(pitch);
		
		// The random spread is added after k is fixed, so it changes how far the shell moves per
		// frame but not the drop coefficient.
		speed += UnityEngine.Random.Range(-rangeSpeed, rangeSpeed);
		
		height = position.y;   	   
	}
	
	protected override void OnMoving (float deltaTime)
	{
		float offset = speed * deltaTime;
		
		distance += offset;
		
		Vector3 newVector = position;
		
		newVector += forward * offset; 

		if (flyDown) {
			// y = height + distance * tgAngle - k * distance squared; the vertical part of the
			// forward step is discarded here.
			newVector.y = height + distance * (tgAngle - k * distance);
		}
		
		// prevPos keeps the previous point so UpdateDirection can face along the step just taken.
		prevPos = position;
		
		position = newVector;
		
		if (updateDir) {
			UpdateDirection();
		}
		
		CheckGoDown(deltaTime);
	}
	
	protected virtual void CheckGoDown(float deltaTime)
	{		
		// Dropping below 0.1 counts as reaching the surface and ends the shell.
		if (position.y < 0.1f) {
			GoDown();
		}
	}
	
	protected override void CheckCollision()
	{
		Block block = Map.current.GetBlock(position);
		
		// Only closed blocks are checked, and astar is set on each such block the shell enters.
		if (block != null && block.close) {
			
			block.astar = true;
				
			if (block.target != null && block.target != parentTarget && 
				!hitTargets.Contains(block.target)) {
				
				// 25 is the hit radius passed to CheckHit.
				HitState hs = block.target.CheckHit(position, 25f);
				
				if (hs.got) {
					Implement(block.target, hs, position);
				}
			}
		}
	}
	
	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
		if(parentTarget != null && target != null)
		{
			// Dead targets whose hit material is GreanMeat or None take no further effect.
			if((hitState.material == MaterialType.Type.GreanMeat || hitState.material == MaterialType.Type.None)
			&& target.isDead)
			{
				return;
			}
			if (parentTarget.type == NewShip.ShipType.FLOATING_TURRET && target.type == NewShip.ShipType.HERO) 
			{
				return;
			}
			
			if(target.CanBeHit)
			{
				// Any shooter damages human-controlled targets that are not the hero.
				if (target.isHumanControlled) 
				{
					
					if(target.type != NewShip.ShipType.HERO)
					{
						target.Strike(hitList.GetByMaterialType(hitState.material).damage);
						hitTargets.Add (target);
						Explosion(hitList.GetByMaterialType(hitState.material).effect);
					}
				} 
				else if(parentTarget.type != NewShip.ShipType.HERO)
				{
					// With a non-hero shooter, the hero is damaged, and human-controlled shooters
					// also damage any non-hero target. These checks exclude each other, so at most
					// one strike happens.
					if(target.type == NewShip.ShipType.HERO)
					{
						target.Strike(hitList.GetByMaterialType(hitState.material).damage);
						hitTargets.Add(target);
						Explosion(hitList.GetByMaterialType(hitState.material).effect);
					}
					
					if(target.isHumanControlled)
					{
						target.Strike(hitList.GetByMaterialType(hitState.material).damage);
						hitTargets.Add(target);
						Explosion(hitList.GetByMaterialType(hitState.material).effect);
					}
	
					if(parentTarget.isHumanControlled && target.type != NewShip.ShipType.HERO)
					{
						target.Strike(hitList.GetByMaterialType(hitState.material).damage);
						hitTargets.Add(target);
						Explosion(hitList.GetByMaterialType(hitState.material).effect);
					}
				}
				else if(parentTarget.type == NewShip.ShipType.HERO)
				{
					// For hero shots, a non-special weapon striking the icebreaker's head only
					// plays the plow effect and sound and deals no damage.
					bool isIceBreaker = target.type == NewShip.ShipType.ICEBREAKER;
					bool isKraken = target.type == NewShip.ShipType.KRAKENBLUE || target.type == NewShip.ShipType.KRAKENGREEN || 
						target.type == NewShip.ShipType.KRAKENPINK || target.type == NewShip.ShipType.KRAKENPURPLE || target.type == NewShip.ShipType.KRAKENPAPA;
					if(isIceBreaker)
					{
						var iceBreaker = target.GetComponent<IceBreaker>();
						if(iceBreaker != null)
						{
							if(WeaponTypeID != 	Mount.TypeOffWeapon.SPECIALWEAPON && 
								iceBreaker.CheckHeadHit(point))
							{
								Explosion(iceBreaker.plowHitEffect);	
								
								SoundManager.PlayOnce(SoundManager.Clip.HitIcebreakerPlow);
							}
							else
							{
								target.Strike(hitList.GetByMaterialType(hitState.material).damage);
								hitTargets.Add(target);
								Explosion(hitList.GetByMaterialType(hitState.material).effect);
								SoundManager.PlayOnce(hitList.GetByMaterialType(hitState.material).sound);
							}
						}
					}
					else if(target.type != NewShip.ShipType.HERO || isKraken)
					{
						target.Strike(hitList.GetByMaterialType(hitState.material).damage);
						hitTargets.Add(target);
						
						// A Kraken that is down takes damage without an Explosion, so the shell is
						// not destroyed and flies on; hitTargets keeps it from striking that
						// Kraken again.
						var damageKraken = target.GetComponent<Kraken>();
						if(damageKraken != null)
						{
							if(!damageKraken.IsDown)
							{
								Explosion(hitList.GetByMaterialType(hitState.material).effect);
							}							
						}
						else
						{
							Explosion(hitList.GetByMaterialType(hitState.material).effect);
							
						}
					}
				}
			}

			// Ground hits explode the shell unless it carries a HomingRocket component.
			if (hitState.material == MaterialType.Type.Ground && GetComponent<HomingRocket>() == null) {
				Explosion(hitList.GetByMaterialType(hitState.material).effect);
				SoundManager.PlayOnce(hitList.GetByMaterialType(hitState.material).sound);
			}
		}
		// Counts a special-cannon kill when the struck ship's health reads dead after the hit.
		if(target.type != NewShip.ShipType.HERO)
		{
			NewShip killedShip = target.gameObject.GetComponent<NewShip>();
			if (killedShip != null && killedShip.GetHealth().isDead && WeaponTypeID == Mount.TypeOffWeapon.SPECIALCANNON) 
			{
				Achievements.AddKillSpecialCannon();
			}
		}
	}

	
	protected virtual void GoDown()
	{
		if (dieEffect != null) {
			
			// The die effect is placed at surface level 0.1 below the shell.
			Utils.NewInstantiate(dieEffect, dieEffectLow, new Vector3(position.x, 0.1f, position.z), Quaternion.identity);
		}
		
		SoundManager.PlayOnce(dieSound);
		
		Destroy();
	}
	
	protected virtual void Explosion(GameObject effect)
	{
		// Hit paths end the shell here through Destroy.
		Destroy();
	}
	
	protected virtual void InitBall()
	{
		// The trail is shown only for hero shots on devices not flagged as slow. parentTarget must
		// be set whenever a trail exists, since its type is read here.
		if(trail != null && !Utils.IsSlowDevice() && 
			parentTarget.type == NewShip.ShipType.HERO) {
		
			trail.gameObject.active = true;
			trail.enabled = true;
		
		}

		if(effects != null) {
			
			foreach(var effect in effects) {
				if (effect != null) {
					effect.enabled = true;
				}
			}
		}		
		
		if (renderer != null) {
			renderer.enabled = true;
		}
			
		// Detaching lets the shell move in world space without following the ship that fired it.
		goTransform.parent = null;
	}
	
	protected virtual void Destroy()
	{
		// dead is set at once, but the object itself is removed one second later.
		dead = true;
		
		if (renderer != null) {
			renderer.enabled = false;
		}
		
		GameObject.Destroy(gameObject, 1f);
	}

	protected virtual void UpdateDirection()
	{
		// Faces along the last step, so the shell follows the arc.
		goTransform.forward = (position - prevPos).normalized;
	}
}
