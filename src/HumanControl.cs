/*
 * Turns an enemy ship into a temporary ally for LifeTime seconds. While the Fighter flag
 * bHumanControlled is set, the ship picks the nearest non-hero target, circles it while firing,
 * and otherwise sails toward the hero. Init sets the flag, picks a first target and boosts top
 * speed by DeltaSpeed. When LifeTime runs out, Reset restores speed and the ship's behaviour by
 * type, and Destroy clears the control flags, sends a thief back to stealing and calls
 * Scenario.AddEnemy.
 */
using UnityEngine;

public class HumanControl : Fighter
{

	private Fighter fighter;
	private GoldStealer stealer;
	private Target selfTarget;
	private Target thisTarget;
	private ShipLight shipLight;
	private NewShip newShip;
	/// <summary>
	/// Multiplier applied to top speed in Init; with the default 1.5, a top speed of 10 becomes 15.
	/// </summary>
	public float DeltaSpeed = 1.5f;
	/// <summary>
	/// Seconds of control left, counted down in Update.
	/// </summary>
	public float LifeTime = 15;

	/// <summary>
	/// Orbit direction used by AimFire; it is flipped whenever the probed point is blocked or off
	/// the map.
	/// </summary>
	private bool bIsMovingClock = true;
	private float normalMaxSpeed;

	public void Start()
	{

		arsenal = (GetComponent(typeof(ShipArsenal)) as ShipArsenal);
		move = (GetComponent(typeof(ShipMove)) as ShipMove);
		navigator = (GetComponent(typeof(ShipNavigator)) as ShipNavigator);
		fighter = GetComponent<Fighter>();
		stealer = GetComponent<GoldStealer>();
		
		selfTarget = GetComponent<Target>();
		newShip = GetComponent<NewShip>();
		shipLight = GetComponent<ShipLight>();


		targetRadius = 65;
		// ratio is the degrees of arc covered per second at top speed on a circle of radius
		// targetRadius. With a top speed of 20, 20*360/(2π*65) gives about 17.6 degrees, and
		// AimFire rotates its aim point by that amount.
		ratio = move.config.speed.max * 360 / (2 * Mathf.PI * targetRadius);
		
		// The int overload of Random.Range excludes its maximum, so it yields -1 or 0, and
		// Mathf.Sign maps 0 to 1; turnSide is therefore -1 or 1.
		turnSide = (int)Mathf.Sign (UnityEngine.Random.Range (-1, 1));
		normalMaxSpeed = move.MaxSpeed;
		Init ();
	}
	
	private void Update ()
	{
		if (fighter.bHumanControlled)
		{
			LifeTime -= Time.deltaTime;
			// Destroy here is this class's own method, not Object.Destroy. It clears
			// bHumanControlled, so this branch stops running once control expires.
			if (LifeTime < 0)
			{
				if (stealer != null)
				{
					stealer.CanStealGold = true;
				}
				if (shipLight != null)
				{
					shipLight.HideLight();
				}
				Reset();
				Destroy ();
			}
			if (thisTarget != null)
			{
				// Retargets when the current target is the island, is dead, or is the hero.
				if (fighter.Target == Island.current.islandTarget || thisTarget.isDead || thisTarget.type == NewShip.ShipType.HERO)
				{
					thisTarget = GetTarget();
					if (thisTarget != null)
					{
						fighter.Target = thisTarget.gameObject;
					}
				}
			}
			else
			{
				thisTarget = GetTarget();
				if (thisTarget != null) 
				{ 
					fighter.Target = thisTarget.gameObject;
				}
			}
			
			if (fighter.Target != null && thisTarget != null)
			{
				// Within targetRadius the ship circles and fires. Beyond it, the ship sails to the
				// target's position only when idle, so a moving target is approached again after
				// each trip ends.
				if (Utils.IsDistanceLow(transform.position, fighter.Target.transform.position, targetRadius))
				{
					AimFire();
					bIsFighting = true;
				}
				else 
				{
					if (!navigator.IsSailing)
					{
						navigator.SailTo(fighter.Target.transform.position);
					}
					bIsFighting = false;
				}
			}
			else
			{
				if (!navigator.IsSailing && Scenario.current.heroShip != null)
				{
					navigator.SailTo(Scenario.current.heroShip.transform.position);
				}
				bIsFighting = false;
			}
		}

	}

	/**
	 * Initializes HumanControl objects.
	 * **/
	public void Init ()
	{
		if (fighter != null)
		{
			fighter.bHumanControlled = true;
			fighter.Target = null;
		} else 
		{
			fighter = this.gameObject.AddComponent<Fighter>();
			fighter.bHumanControlled = true;
			fighter.Target = null;
		}
		
		thisTarget = GetTarget();
		if (thisTarget != null)
		{
			fighter.Target = thisTarget.gameObject;
		}



		if (thisTarget != null && navigator != null )
		{
			navigator.SailTo(thisTarget.transform.position);
		}

		// Stored before boosting so Reset can restore the unboosted value.
		normalMaxSpeed = move.MaxSpeed;
		move.ChangeMaxSpeed(move.MaxSpeed * DeltaSpeed);
	}
	
	/**
	 * Resets the ship's modifications
	 * if it was human controlled before it's destroyed.
	 * **/
	public void Reset ()
	{
		if (newShip != null)
		{
			// Pirate types return to AI control aimed at the hero. A thief instead loses its
			// Fighter component and is allowed to steal again.
			if (newShip.type == NewShip.ShipType.BLACK || newShip.type == NewShip.ShipType.PIRATE || newShip.type == NewShip.ShipType.PIRATEDEF || 
			    newShip.type == NewShip.ShipType.PIRATEFAST)
			{
				fighter.bHumanControlled = false;
				if (Scenario.current.heroShip != null)
				{
					fighter.Target = Scenario.current.heroShip.gameObject;
				}
			}
			else if (newShip.type == NewShip.ShipType.THIEF)
			{
				if (fighter == null) 
				{ 
					fighter = this.gameObject.GetComponent<Fighter>();
				}
				GoldStealer stealer = newShip.GetComponent<GoldStealer>();
				if (fighter != null)
				{
					GameObject.Destroy (fighter);
				}
				
				if (stealer != null)
				{
					stealer.FindNearestGoldPort();
					stealer.MaySteal = true;
				}
			}
		}
		
		if (move != null)
		{
			move.overrideMaxSpeed(normalMaxSpeed);
		}
	}
	
	public Target GetTarget()
	{
		// Finds the nearest living target that is not the hero, the island or this ship. sqt is
		// infinity until a first match, so the first valid candidate always wins. Nothing is
		// chosen while the scenario has no hero ship.
		Target target = null;
		if (World.current.targets != null)
		{
			Target[] worldTarget = World.current.targets.ToArray();
			
			float sqt = 0;

			if (worldTarget.Length > 0)
			{
				foreach (Target candidate in worldTarget)
				{
					if (Scenario.current.heroShip != null && candidate != null && selfTarget != null && candidate.isDead == false 
					    && candidate.type != NewShip.ShipType.HERO && candidate != selfTarget && candidate != Island.current.islandTarget)
					{
						sqt = target != null ? (target.position - transform.position).sqrMagnitude : Mathf.Infinity;
						if ((candidate.position - transform.position).sqrMagnitude < sqt)
						{
							target = candidate;
						}
					}
				}
			}
		}
		return target;
	}
	
	/**
	 * Destroy HumanControl object.
	 * **/
	public void Destroy ()
	{
		if (fighter != null)
		{
			fighter.bHumanControlled = false;
		}
		
		if (stealer != null)
		{
			stealer.ReturnToSteal ();
		}
		
		if (newShip != null)
		{
			newShip.IsHumanControlled = false;
		}
		
		Scenario.current.AddEnemy ();
	}
	
	protected void AimFire ()
	{
		if (fighter.bHumanControlled)
		{
			GameObject targetObject = fighter.Target;
			if (targetObject != null)
			{
				// The direction from the target to this ship, rotated by ratio*turnSide degrees,
				// gives the next point on a circle of radius targetRadius around the target.
				Vector3 direction = (base.gameObject.transform.position - targetObject.transform.position).normalized;
				direction = Quaternion.Euler(Vector3.up * ratio * turnSide) * direction;
				Block block = Map.current.GetBlock(targetObject.transform.position + direction * targetRadius);
				bool clear = true;
				if (block != null)
				{
					block.astar = true;
				}
				
				// In the counter-clockwise mode the probe rotates back to the unrotated bearing.
				// The move below then rotates once more, so the ship heads for the point ratio
				// degrees the other way.
				Block tempBlock = null;
				if (bIsMovingClock)
				{
					tempBlock = Map.current.GetBlock(targetObject.transform.position + direction * targetRadius);
				}
				else 
				{
					direction = Quaternion.Euler(Vector3.up * ratio * (turnSide * -1)) * direction;
					tempBlock = Map.current.GetBlock(targetObject.transform.position + direction * targetRadius);
				}
				
				// A blocked probe flips the orbit and skips this frame's move; an off-map probe
				// flips it but still moves.
				if (tempBlock != null)
				{
					if (!tempBlock.IsWalkable) 
					{ 
						bIsMovingClock = !bIsMovingClock; 
						clear = false;
					}
				} else 
				{
					bIsMovingClock = !bIsMovingClock;
				}
				
				if (clear)
				{
					//Alternates between moving clock wise, and moving not clock wise around the target.
					if (bIsMovingClock)
					{
						move.Move(targetObject.transform.position + direction * targetRadius);
					}					
					else if (!bIsMovingClock)
					{
						direction = Quaternion.Euler(Vector3.up * ratio * (turnSide * -1)) * direction;
						move.Move (targetObject.transform.position + direction * targetRadius);
					}
				}
				// Fires on every frame the target is in range, whether or not the ship moved.
				arsenal.WildFire();
			}
		}
	}
}
