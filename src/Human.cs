/*
 * A catapulted human that turns an enemy ship to the player's side on impact instead of damaging
 * it. Init aims the projectile at the nearest eligible enemy ahead of it. Implement hides the
 * projectile and then picks a conversion by ship type, and the HumanUpset overloads switch
 * control, light the ship and lower the scenario's enemy count. The weapon is available only when
 * WeaponsPurchased records a purchase and a flag stored in SecurePlayerPrefs is also set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Human : Cannonball 
{
	public GameObject entity;

	private Target guideTarget;
	private RallyPoint rallyPoint;
	
	private const string HUMANUNLOCK = "Human_Unlocked";
	private const float RADIUS = 1.0f;

	protected override void Init()
	{
		InitBall();
		InitMoveParams();
		rallyPoint = RallyPoint.Create(goTransform, RADIUS);
		
		InitTarget();
		
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}
	
	public override bool bUnlocked
	{
		get
		{
			// A missing key reads as locked; only a stored 1 counts as unlocked.
			if (SecurePlayerPrefs.HasKey(HUMANUNLOCK))
				return (SecurePlayerPrefs.GetInt(HUMANUNLOCK) == 1);
			
			return false;
		}
		set
		{
			SecurePlayerPrefs.SetInt(HUMANUNLOCK, value ? 1 : 0);
		}
	}
	
	public override bool isUnlocked()
	{
		if(WeaponsPurchased.IsBought(WeaponType.Type.HumanCatapult))
			return true;
		else
			return false;
	}

	public override bool isLevelUnlocked()
	{
		return isUnlocked() && bUnlocked;
	}
	
	public override void UnlockWeapon()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.HumanCatapult);
	}
	
	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.HumanCatapult);
	}
	
	private void InitTarget()
	{
		targets = InitTargets();
		
		Target guide = null;
		if (targets.Length > 0)
		{
			foreach (Target t in targets) 
			{
				if (t != null)
				{
					// guide starts as targets[0], which InitTargets has already filtered, so the
					// loop ends on the target closest to this projectile.
					if (guide == null)
						guide = targets[0];
					if (guide != null)
					{
						if ((t.position - position).sqrMagnitude < (guide.position - position).sqrMagnitude && 
						    t != Island.current.islandTarget && 
						    !t.isHumanControlled && !t.isDead)
							guide = t;
					}
				}
			}
			guideTarget = guide;
		}
		
		// The projectile turns toward the guide only when one was found; with no candidates it
		// keeps its launch direction.
		if (guideTarget != null)
			goTransform.forward = (guideTarget.position - position).normalized;
	}
	
	private Target[] InitTargets()
	{
		List<Target> list = new List<Target>();
		
		Target[] targs = World.GetTargets().ToArray();
		foreach (Target t in targs)
		{
			// Keeps live, enemy-held targets in front of the current facing (positive dot
			// product), leaving out the island, the hero ship and anything with a Kraken
			// component.
			if (t != null && 
				Vector3.Dot(forward, t.position - position) > 0 &&
				t != Island.current.islandTarget && 
				!t.isHumanControlled && 
				t.type != NewShip.ShipType.HERO && 
				t.GetComponent<Kraken>() == null && !t.isDead)
				list.Add(t);
		}
		return list.ToArray();
	}

	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
		// The projectile is hidden and marked dead first, so it stops updating even when the
		// target is null or of a type that nothing handles.
		Destroy();
		if (target != null)
		{
			// Ordinary ships take the generic path; dragons, icebreakers and divers use their own
			// controllers; kamikazes are struck for their full current health; the hero, krakens,
			// big boss and serpentine are left unchanged.
			if ( target.type != NewShip.ShipType.HERO && target.type != NewShip.ShipType.KRAKENBLUE && 
				target.type != NewShip.ShipType.KRAKENGREEN && target.type != NewShip.ShipType.KRAKENPINK && 
				target.type != NewShip.ShipType.KRAKENPURPLE && target.type != NewShip.ShipType.KRAKENPAPA &&
				target.type != NewShip.ShipType.BIGBOSS && target.type != NewShip.ShipType.ICEBREAKER && 
			    target.type != NewShip.ShipType.DRAGON && target.type != NewShip.ShipType.DIVER &&
			    target.type != NewShip.ShipType.SERPENTINE && target.type != NewShip.ShipType.KAMIKAZE)
			{
				HumanUpset(target);
				SoundManager.PlayOnce(SoundManager.Clip.EnemyTurnsToAlly);
			}
			else if (target.type == NewShip.ShipType.DRAGON)
			{
				HumanUpset(target, target.GetComponent<Dragon>());
				SoundManager.PlayOnce(SoundManager.Clip.EnemyTurnsToAlly);
			}
			else if (target.type == NewShip.ShipType.ICEBREAKER)
			{
				HumanUpset(target, target.GetComponent<IceBreaker>());
				SoundManager.PlayOnce(SoundManager.Clip.EnemyTurnsToAlly);
			}
			else if (target.type == NewShip.ShipType.DIVER)
			{
				HumanUpset(target, target.GetComponent<Diver>());
				SoundManager.PlayOnce(SoundManager.Clip.EnemyTurnsToAlly);
			}
			else if (target.type == NewShip.ShipType.KAMIKAZE)
			{
				Health health = target.gameObject.GetComponent<Health>();
				Debug.Log(health);
				if (health != null)
					target.Strike(health.current);
			}
		}
	}

	protected void HumanUpset(Target target, Dragon dragon)
	{
		// These overloads use the passed component and the target's ShipLight without null checks,
		// and they act only on the first conversion, so RemoveEnemy runs once per ship.
		if (!dragon.HumanControl)
		{
			target.gameObject.GetComponent<ShipLight>().enabled = true;
			dragon.SetHumanControlled();
			Scenario.current.RemoveEnemy();
		}
	}
	protected void HumanUpset(Target target, IceBreaker iceBreaker)
	{
		if (!iceBreaker.HumanControl)
		{
			target.gameObject.GetComponent<ShipLight>().enabled = true;
			iceBreaker.SetHumanControlled();
			Scenario.current.RemoveEnemy();
		}
	}
	protected void HumanUpset(Target target, Diver diver)
	{
		if (!diver.HumanControl)
		{
			target.gameObject.GetComponent<ShipLight>().enabled = true;
			diver.SetHumanControlled();
			Scenario.current.RemoveEnemy();
		}
	}
	protected void HumanUpset(Target target)
	{
		if (target.GetComponent<NewShip>() == null)
			return;
		
		// Any existing HumanControl is destroyed and a new one added, so the ship always gets a
		// new controller.
		HumanControl humanControl = target.gameObject.GetComponent<HumanControl>();
		if (humanControl != null)
			Destroy(humanControl);
		target.gameObject.AddComponent<HumanControl>();
		NewShip ship = target.gameObject.GetComponent<NewShip>();
		if (ship != null)
		{
			// The enemy count drops only when the ship was not already converted.
			if (!ship.IsHumanControlled)
				Scenario.current.RemoveEnemy();
			ship.IsHumanControlled = true;
		}

		target.gameObject.GetComponent<ShipLight>().enabled = true;
		GoldStealer goldStealer = target.gameObject.GetComponent<GoldStealer>();
		// A converted gold stealer stops stealing and drops any gold it carries.
		if (goldStealer != null)
		{
			goldStealer.CanStealGold = false;
			ShipGoods shipGoods = target.gameObject.GetComponent<ShipGoods>();
			if (shipGoods != null)
				shipGoods.LeaveGold();
		}
	}

	protected override void Destroy()
	{
		dead = true;
	    if (renderer != null)
	        renderer.enabled = false;
		gameObject.SetActiveRecursively(false);
		
        if (entity.renderer != null)
		{
			entity.renderer.enabled = false;
		}
		// Removal waits RADIUS, one second, after the object is deactivated.
		Destroy(gameObject, RADIUS);
	}
}
