/*
 * Drives an enemy ship that dives out of reach when the hero comes close and surfaces somewhere
 * else. While human controlled, it chases other ships instead. Update runs a state machine over
 * four phases: on the surface, starting to dive (bStartsDiving), underwater (bIsUnderwater) and
 * surfacing (bIsSurfacing). Update sinks the ship, then StartDiving runs later through Invoke to
 * mark it underwater and unhittable. StartSurfacing then runs repeatedly through InvokeRepeating
 * until the ship reaches y = 0, and it cancels itself there. Every phase steers the same
 * ShipNavigator, so each change of phase resets it or re-aims it.
 */
using UnityEngine;

public class Diver : MonoBehaviour
{
	public GameObject effectDown;
	public GameObject effectDownLow;
	private ShipNavigator navigator;
	private ShipMove move;
	private ShipView view;
	private ShipArsenal arsenal;
	private Health health;
	private ShipTarget selfTarget;
	private ShipLight shipLight;
	private NewShip newShip;
	public GameObject entity;
	private ShipTarget heroTarget;
	private bool bIsUnderwater;
	private bool bStartsDiving;
	private float underWaterTimer;
	/// <summary>
	/// Both ranges are in map blocks and are multiplied by Block.SIZE before use. A dive starts
	/// only inside DivingRangeInBlocks, and the ship fires only inside ShootingRangeInBlocks.
	/// </summary>
	public int ShootingRangeInBlocks = 6, DivingRangeInBlocks = 3;
	private float maxUnderWaterTime = 6.0f;
	/// <summary>
	/// Used twice: as the delay before StartDiving runs, and as the minimum time after surfacing
	/// before the next dive can begin.
	/// </summary>
	private float divingTime = 2.5f;
	/// <summary>
	/// While the ship is underwater, Update pins its y to this value every frame.
	/// </summary>
	private float diveHeight = -40.0f;
	private float heightUnderWater;
	private float diveSpeed = 13.0f;
	private float originalRotation;
	public float humanControlLifetime = 30.0f;
	private bool bIsHumanControlled;
	private float humanControlTime;
	private bool bIsSurfacing;
	/// <summary>
	/// While human controlled, the path is recomputed only after the target has moved more than
	/// this far from oldPosition. Squared lengths are compared, so with 80 the threshold is 6400.
	/// </summary>
	private float distanceRecalculatePosition = 80.0f;
	private Vector3 oldPosition = Vector3.zero;
	private float timeSurfaced;
	public GameObject shipTrail;
	/// <summary>
	/// Underwater destination picked by SailToRandomBlock. The ship keeps facing it while it sails
	/// submerged.
	/// </summary>
	Vector3 underwaterPos = Vector3.zero;
	/// <summary>
	/// Target position recorded when the dive began. Surfacing is considered once the ship is more
	/// than ShootingRangeInBlocks + 2 blocks away from it.
	/// </summary>
	Vector3 safeSurfacePos = Vector3.zero;

	public bool HumanControl
	{
		get { return bIsHumanControlled; }
		set { bIsHumanControlled = value; }
	}

	public bool IsUnderwater
	{
		get { return bIsUnderwater; }
	}

	public bool IsSurfacing
	{
		get { return bIsSurfacing;}
	}

	public bool IsDiving
	{
		get { return bStartsDiving; }
	}

	void Awake()
	{
		navigator = GetComponent<ShipNavigator>();
		move = GetComponent<ShipMove>();
		arsenal = GetComponent<ShipArsenal>();
		view = GetComponent<ShipView>();
		selfTarget = GetComponent<ShipTarget>();
		health = GetComponent<Health>();
		shipLight = GetComponent<ShipLight>();
		newShip = GetComponent<NewShip>();
	}

	// Use this for initialization
	void Start ()
	{
		if(Scenario.current.heroShip != null)
			heroTarget = Scenario.current.heroShip.target;

		shipTrail.renderer.enabled = false;
		originalRotation = transform.rotation.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(heroTarget != null)
		{
			if(bIsHumanControlled)
			{
				// A human controlled diver must not chase the hero, a dead target or the island,
				// so ChangeTarget picks another ship.
				if(heroTarget.type == NewShip.ShipType.HERO || heroTarget.isDead || heroTarget == Island.current.islandTarget)
				{
					ChangeTarget();
				}

				// Within shooting range of its prey, the controlled diver stops. Otherwise it
				// re-paths only after the prey has moved far enough.
				if(Utils.IsDistanceLow(transform.position, heroTarget.transform.position, ShootingRangeInBlocks * Block.SIZE))
				{
					move.Brake();
					move.Stay();
				}
				else if((heroTarget.position - oldPosition).sqrMagnitude > distanceRecalculatePosition * distanceRecalculatePosition)
				{
					navigator.SailTo(heroTarget.position);
					oldPosition = heroTarget.position;
				}
			}

			if(!bStartsDiving && !bIsSurfacing)
			{
				// Dives only for the AI. The check for human control here keeps a controlled diver
				// on the surface.
				if(Utils.IsDistanceLow(transform.position, heroTarget.transform.position, DivingRangeInBlocks * Block.SIZE) && !bIsHumanControlled)
				{
					// The dive needs a cooldown of divingTime seconds after the last surfacing.
					// For example, after surfacing at t = 10 the next dive can begin after t =
					// 12.5.
					if(!bIsUnderwater && Time.time > timeSurfaced + divingTime)
					{
						navigator.Reset();
						bStartsDiving = true;
						Utils.NewInstantiate(effectDown, effectDownLow, transform.position, Quaternion.identity);
						Invoke("StartDiving", divingTime);
						SailToRandomBlock();
						// The dive origin is stored so that surfacing can wait until the ship has
						// moved away from this spot.
						safeSurfacePos = heroTarget.transform.position;
					}
					else if(!navigator.IsSailing)
					{
						// Already underwater and the last route has finished, so it picks a new
						// hiding spot.
						SailToRandomBlock();
					}

				}
				else if(Utils.IsDistanceLow(transform.position, heroTarget.transform.position, ShootingRangeInBlocks * Block.SIZE))
				{
					if(!bIsUnderwater)
					{
						// PathIsSafe itself turns the ship toward the target. When an unwalkable
						// block lies in between, it navigates there instead of just facing and
						// firing.
						if(PathIsSafe())
						{
							transform.LookAt(heroTarget.transform.position);
						}
						else
						{
							navigator.SailTo(heroTarget.transform.position);
						}

						arsenal.WildFire();
					}
				}
				else if(!navigator.IsSailing && !bIsUnderwater)
				{
					navigator.SailTo(heroTarget.transform.position);

					// A surface ship below y = -10 is taken as lost. It is moved to the first
					// wave's spawner and its route is dropped.
					if(transform.position.y < -10.0f)
					{
						transform.position = Scenario.current.waves[0].spawner.transform.position;
						navigator.Reset();
					}
				}

				if(bIsUnderwater && !bIsSurfacing && navigator.IsSailing)
				{
					// Invoke is queued every frame in this state. ShowTrail checks the phase
					// itself, so late calls after surfacing do nothing.
					transform.LookAt(underwaterPos);
					if(shipTrail != null)
						Invoke("ShowTrail", 1.5f);

					underWaterTimer += Time.deltaTime;
					// Surfacing is considered once the ship is 8 blocks (with the default 6) from
					// the dive origin, or after 6 seconds underwater.
					if(!Utils.IsDistanceLow(transform.position, safeSurfacePos, (ShootingRangeInBlocks + 2) * Block.SIZE) ||
						underWaterTimer > maxUnderWaterTime)
					{
						Block myBlock = Map.current.GetBlock(transform.position);
						if(myBlock != null)
						{
							// The ship surfaces only if its own block is walkable and the blocks 0
							// to 3 steps ahead are all on the map. Each of those must be walkable
							// or have zero cost.
							bool safeBlocks = true;
							int BUNCH_OF_BLOCKS = 4;
							for(int i = 0; i < BUNCH_OF_BLOCKS; i++)
							{
								Vector3 blockPos = transform.position + transform.forward * Block.SIZE * i;
								Block blockNext = Map.current.GetBlock(blockPos);
								if(blockNext != null)
								{
									if(!blockNext.IsWalkable && blockNext.Cost > 0.0f)
									{
										safeBlocks = false;
									}
								}
								else
								{
									safeBlocks = false;
								}
							}

							if(myBlock.IsWalkable && safeBlocks)
							{
								// Repeats with a period of one frame's delta, so StartSurfacing
								// rises about once per frame until it cancels itself at y >= 0.
								InvokeRepeating("StartSurfacing", 0.0f, Time.deltaTime);
								if(shipTrail != null)
								{
									shipTrail.renderer.enabled = false;
								}

								navigator.Reset();
							}
						}
					}
				}
			}
			else if(bStartsDiving && !bIsSurfacing)
			{
				// Sinking continues until the ship passes diveHeight. For each frame it is
				// recorded as heightUnderWater, and damage effects are hidden so that none show
				// below the water.
				if(transform.position.y >= diveHeight)
				{
					Vector3 distance = heroTarget.transform.position - transform.position;
					distance.Normalize();

					// Sinks at twice diveSpeed, 26 units per second with the defaults. The nose is
					// pitched toward a point one block ahead at diveHeight / 3, about -13.3.
					transform.Translate(0.0f, -diveSpeed * 2.0f * Time.deltaTime, 0.0f);
					Vector3 dir = transform.position + transform.forward * Block.SIZE;
					dir.y = diveHeight/3.0f;
					transform.LookAt(dir);

					heightUnderWater = transform.position.y;
					view.HideDamageEffects();
				}

				// Once the next frame's descent would pass diveHeight, a random destination is
				// chosen. This repeats on each such frame until StartDiving ends the phase.
				if(transform.position.y - diveSpeed * Time.deltaTime < diveHeight && !bIsHumanControlled)
				{
					SailToRandomBlock();
				}
			}
		}
		else
		{
			// Without a target, the AI waits for a hero ship to exist. A controlled diver searches
			// for another ship and, failing that, sails toward the hero's position.
			if(!bIsHumanControlled)
			{
				if(Scenario.current.heroShip != null)
					heroTarget = Scenario.current.heroShip.target;
			}
			else
			{
				ChangeTarget();
				if(heroTarget == null && Scenario.current.heroShip != null)
					navigator.SailTo(Scenario.current.heroShip.position);
			}
		}

		if(bIsUnderwater && !bIsSurfacing)
		{
			// Keeps the submerged ship at diveHeight even though SailToRandomBlock aims it at y =
			// -25.
			transform.position = new Vector3(transform.position.x, diveHeight, transform.position.z);
		}

		if(bIsHumanControlled)
		{
			// Control expires after humanControlLifetime seconds (30 by default). NoMoreHuman then
			// reverts the ship to an enemy.
			humanControlTime += Time.deltaTime;
			if(humanControlTime >= humanControlLifetime)
			{
				NoMoreHuman();
			}
		}
	}

	/// <summary>
	/// Returns the ship to enemy duty. It hides the control light, clears the flag on NewShip,
	/// resets the timer, counts the ship back through Scenario.AddEnemy and targets the hero again.
	/// </summary>
	public void NoMoreHuman()
	{
		bIsHumanControlled = false;
		if(shipLight != null)
		{
			shipLight.HideLight();
		}

		if(newShip != null)
		{
			newShip.IsHumanControlled = false;
		}

		humanControlTime = 0.0f;
		Scenario.current.AddEnemy();

		if(Scenario.current.heroShip != null)
			heroTarget = Scenario.current.heroShip.target;
	}

	/// <summary>
	/// Runs divingTime seconds after the dive starts. It does nothing if the ship became human
	/// controlled in the meantime, because SetHumanControlled already brought the ship up.
	/// </summary>
	void StartDiving()
	{
		if(!bIsHumanControlled)
		{
			bStartsDiving = false;
			Utils.NewInstantiate(effectDown, effectDownLow, transform.position, Quaternion.identity);
			bIsUnderwater = true;
			if(selfTarget != null)
				selfTarget.CanBeHit = false;
			SoundManager.PlayOnce(SoundManager.Clip.DiverDives);
			underWaterTimer = 0.0f;
		}
	}

	/// <summary>
	/// Called repeatedly by InvokeRepeating, and each call raises the ship by diveSpeed times the
	/// frame delta. At y &gt;= 0 it snaps to 0, restores the visuals, clears the underwater flags,
	/// stamps timeSurfaced for the dive cooldown and cancels its own repetition.
	/// </summary>
	void StartSurfacing()
	{
		bIsSurfacing = true;
		transform.Translate(0.0f, diveSpeed * Time.deltaTime, 0.0f);

		if(transform.position.y >= 0.0f)
		{
			Vector3 myPosition = transform.position;
			myPosition.y = 0.0f;
			transform.position = myPosition;
			
			Utils.NewInstantiate(effectDown, effectDownLow, transform.position, Quaternion.identity);
			if(entity != null && entity.renderer != null)
				entity.renderer.enabled = true;
			
			view.ShowDamage(health.current/health.maxHealth);
			
			bIsSurfacing = false;
			bIsUnderwater = false;
			
			CancelInvoke("StartSurfacing");

			timeSurfaced = Time.time;
			SoundManager.PlayOnce(SoundManager.Clip.DiverAppears);
		}
		
		transform.LookAt(new Vector3(0.0f, 0.0f, 0.0f));

		if(selfTarget != null)
			selfTarget.CanBeHit = true;
	}

	/// <summary>
	/// Takes effect only once. It switches prey to another ship and, if a dive is in progress, puts
	/// the ship straight back at y = 0.
	/// </summary>
	public void SetHumanControlled()
	{
		if(!bIsHumanControlled)
		{
			ChangeTarget();
			bIsHumanControlled = true;

			if(newShip != null)
			{
				newShip.IsHumanControlled = true;
			}

			if(bStartsDiving)
			{
				bStartsDiving = false;
				transform.position = new Vector3(transform.position.x, 0.0f, transform.position.z);
			}
		}
	}

	/// <summary>
	/// Picks the first ShipTarget in World.current.targets that is not this ship, not a hero and
	/// not the island. It also resets oldPosition so that Update paths to it on the next check. If
	/// nothing matches, heroTarget is left unchanged.
	/// </summary>
	void ChangeTarget()
	{
		bool breakForeach = false;
		if(World.current.targets != null)
		{
			foreach(Target newTarget in World.current.targets)
			{
				if(newTarget != null && newTarget != selfTarget && newTarget.type != NewShip.ShipType.HERO && 
				   newTarget != Island.current.islandTarget && newTarget != selfTarget)
				{
					ShipTarget shipItem = newTarget as ShipTarget;
					
					if(shipItem != null)
					{
						heroTarget = shipItem;
						breakForeach = true;
						oldPosition = heroTarget.position;
					}
				}
			
				if(breakForeach)
					break;
			}
		}
	}

	/// <summary>
	/// Retries random blocks at least 6 cells from the map edges until one is walkable, has zero
	/// cost and lies at least ShootingRangeInBlocks + 2 blocks from the target. The loop has no
	/// retry limit.
	/// </summary>
	void SailToRandomBlock()
	{
		if(!bIsSurfacing)
		{
			int safezone = 6;
			Block pos = Map.current.GetBlock(Random.Range(safezone, Map.current.rows - safezone), 
			                                 Random.Range(safezone, Map.current.cols - safezone));

			bool stop = false;
			while(!stop)
			{
				pos = Map.current.GetBlock(Random.Range(safezone, Map.current.rows - safezone), 
				                           Random.Range(safezone, Map.current.cols - safezone));
				if(pos != null)
				{
					if(pos.IsWalkable && pos.Cost <= 0.0f && Vector3.Distance(pos.position, heroTarget.transform.position) >= 
					   (ShootingRangeInBlocks + 2) * Block.SIZE)
					{
						stop = true;
					}
				}
			}

			Vector3 newpos = pos.transform.position;
			newpos.y = -25.0f;
			underwaterPos = newpos;

			navigator.SailTo(newpos);
		}
	}

	/// <summary>
	/// Steps one block at a time along the line to the target, for distance / Block.SIZE steps. For
	/// example, 5.9 blocks away gives 5 checks. On the first unwalkable block it restores the old
	/// rotation and position and returns false. When the path is clear the ship is left facing the
	/// target.
	/// </summary>
	bool PathIsSafe()
	{
		Quaternion originalQuaternion = transform.rotation;
		Vector3 originalPosition = transform.position;
		transform.LookAt(heroTarget.transform);

		int numberOfBlocks = (int)(Vector3.Distance(transform.position, heroTarget.transform.position)/Block.SIZE);
		bool noObstacles = true;

		for(int i = 0; i < numberOfBlocks; i++)
		{
			Vector3 blockPos = transform.position + transform.forward * Block.SIZE * i;
			Block blockNext = Map.current.GetBlock(blockPos);
			if(blockNext != null)
			{
				if(!blockNext.IsWalkable)
				{
					noObstacles = false;
					transform.rotation = originalQuaternion;
					transform.position = originalPosition;
					return noObstacles;
				}
			}
		}

		return noObstacles;
	}

	/// <summary>
	/// Enables the trail only while the ship is still submerged and not rising.
	/// </summary>
	void ShowTrail()
	{
		if(bIsUnderwater && !bIsSurfacing)
		{
			if(!shipTrail.renderer.enabled)
			{
				shipTrail.renderer.enabled = true;
			}
		}
	}
}
