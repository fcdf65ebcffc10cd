/*
 * Drives a dragon ship around a closed loop of five random waypoints while breathing fire. Start
 * builds the loop, and Update sails to each waypoint in turn, bursts flame on a timer and applies
 * fire damage. Each burst is switched off after 2 seconds by StopBreathing, which also rolls the
 * next random interval. While human controlled, the flames hit other ships in front of it instead
 * of the hero, until the control time runs out.
 */
using UnityEngine;

[RequireComponent(typeof(ShipMove))]
[RequireComponent(typeof(ShipNavigator))]
[RequireComponent(typeof(ShipArsenal))]

public class Dragon : MonoBehaviour
{
	private const int minDistanceBlocks = 15;
	private const int minBlockShooting = 4;
	private const int maxDistanceIsland = 22;
	private const int NUMBER_OF_BLOCKS = 5;

	private ShipNavigator navigator;
	private ShipMove move;
	private ShipArsenal arsenal;
	private ShipTarget dragonTarget;
	private ShipLight shipLight;
	private NewShip newShip;

	public ParticleEmitter flamethrower;

	private float shootTimer;
	/// <summary>
	/// Filled once by SearchRandomPositions; Update cycles through the entries by pointNr.
	/// </summary>
	private Block[] wayPoints = new Block[NUMBER_OF_BLOCKS];
	public float fireDamage = 40.0f;
	/// <summary>
	/// Seconds between random bursts. SetRandomTime re-rolls it within 3 to 7.
	/// </summary>
	private float timeRandomShoot = 5.0f;
	private int pointNr;
	private ShipTarget heroTarget;
	public float humanControlLifetime = 30.0f;
	private bool bIsHumanControlled;
	private float humanControlTime;

	private Vector3 islandPos = new Vector3(400, 0, 400);
	
	public bool HumanControl
	{
		get { return bIsHumanControlled; }
		set { bIsHumanControlled = value; }
	}

	// Use this for initialization
	void Start()
	{
		SearchRandomPositions();
		pointNr = 0;
		navigator = GetComponent(typeof(ShipNavigator)) as ShipNavigator;
		move = GetComponent(typeof(ShipMove)) as ShipMove;
		arsenal = GetComponent(typeof(ShipArsenal)) as ShipArsenal;
		dragonTarget = GetComponent<ShipTarget>();
		shipLight = GetComponent<ShipLight>();
		newShip = GetComponent<NewShip>();

		if(Scenario.current.heroShip != null)
			heroTarget = Scenario.current.heroShip.target;

		flamethrower.emit = false;
	}
	
	/// <summary>
	/// Picks five walkable, zero-cost blocks at least 6 cells from the edges. Each one is at least
	/// 16 blocks from the previous waypoint, and the last is also that far from the first, so the
	/// loop closes with a long leg as well. A rejected pick uses continue, which jumps to the while
	/// check with stop still false, so it is retried. There is no retry limit.
	/// </summary>
	void SearchRandomPositions()
	{
		int safezone = 6;
		float minDistance = Map.BLOCK_SIZE * 16.0f;

		// find 5 random blocks with no obstacles apart from each other
		for(int i = 0; i < NUMBER_OF_BLOCKS; i++)
		{
			bool stop = false;
			Block pos = null;
			do
			{
				pos = Map.current.GetBlock(Random.Range(safezone, Map.current.cols - safezone), 
				                           Random.Range(safezone, Map.current.rows - safezone));
				if(pos != null)
				{
					if(pos.IsWalkable && pos.Cost <= 0.0f)
					{
						if(i > 0)
						{
							if((wayPoints[i-1].position - pos.position).sqrMagnitude < minDistance * minDistance)
							{
								continue;
							}
						}

						if(i == NUMBER_OF_BLOCKS-1)
						{
							if((wayPoints[0].position - pos.position).sqrMagnitude < minDistance * minDistance)
							{
								continue;
							}
						}

						wayPoints[i] = pos;
						stop = true;
					}
				}
			}while(!stop);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(navigator != null)
		{
			// When the current leg is finished it sails to the next waypoint and wraps the index.
			// For example, pointNr 4 goes to 5 and then back to 0.
			if(!navigator.IsSailing)
			{
				if(wayPoints[pointNr] != null)
				{
					navigator.SailTo(wayPoints[pointNr]);
					if(++pointNr >= NUMBER_OF_BLOCKS)
					{
						pointNr = 0;
					}
				}
			}
			
			// shootTimer keeps growing until StopBreathing resets it. A burst that is already
			// running is not restarted.
			shootTimer += Time.deltaTime;
			if(shootTimer >= timeRandomShoot)
			{
				ShootRandomFlames();
			}
		}

		if(heroTarget != null)
		{
			ShootTarget();
		}
		else
		{
			if(Scenario.current.heroShip != null)
				heroTarget = Scenario.current.heroShip.target;
		}

		// Control expires after humanControlLifetime seconds, and NoMoreHuman then reverts the
		// dragon.
		if(bIsHumanControlled)
		{
			humanControlTime += Time.deltaTime;
			if(humanControlTime >= humanControlLifetime)
			{
				NoMoreHuman();
			}
		}
	}

	/// <summary>
	/// Hides the control light, clears the NewShip flag, counts the dragon as an enemy again
	/// through Scenario.AddEnemy and aims it back at the hero.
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

	public void SetHumanControlled()
	{
		bIsHumanControlled = true;

		if(newShip != null)
		{
			newShip.IsHumanControlled = true;
		}
	}

	void ShootRandomFlames()
	{
		if(!flamethrower.emit)
		{
			flamethrower.emit = true;
			flamethrower.renderer.enabled = true;
			Invoke("StopBreathing", 2.0f);
		}
	}

	/// <summary>
	/// Sets the next interval to 5 seconds plus or minus a random amount up to 2. Random.Range(0,
	/// 2) on ints gives 0 or 1, which chooses the sign.
	/// </summary>
	void SetRandomTime()
	{
		shootTimer = 0.0f;
		timeRandomShoot = 5.0f;
		float randomValueTime = Random.Range(0.0f, 2.0f);
		int isUnderEstimating = Random.Range(0, 2);
		if(isUnderEstimating == 0)
		{
			timeRandomShoot += randomValueTime;
		}
		else
		{
			timeRandomShoot -= randomValueTime;
		}
	}

	void ShootTarget()
	{
		// if human is sailing, fire from forward. Otherwise, if target is near, shoot the target
		if(!bIsHumanControlled)
		{
			// Aim point 5 blocks straight ahead. Damage lands only when the target covers it
			// within 2 blocks, and flames start when the target is within 3 blocks of the dragon.
			Vector3 target = transform.position + transform.forward * Block.SIZE * 5.0f;
			if(heroTarget.Contains(transform.position, Block.SIZE * 3.0f))
			{
				if(!flamethrower.emit)
				{
					flamethrower.emit = true;
					flamethrower.renderer.enabled = true;
					Invoke("StopBreathing", 2.0f);
				}
				if(heroTarget.Contains(target, Block.SIZE * 2.0f))
				{
					new HitState(){got = true}.material = MaterialType.Type.Ship;
					heroTarget.Strike(fireDamage);
				}
			}
		}
		else
		{
			// Scans all world targets for another ship carrying NewShip. Flames start when a ship
			// is within 2.25 blocks of the aim point, and damage applies within 2 blocks. The scan
			// ends after a struck ship is dead, so each frame burns ships until one kills.
			bool breakForeach = false;

			if(World.current.targets != null)
			{
				foreach(Target other in World.current.targets)
				{
					if(other != null)
					{
						if(other != dragonTarget && other.GetComponent<NewShip>() != null)
						{
							ShipTarget shipItem = other as ShipTarget;
							if(shipItem != null)
							{
								Vector3 target = transform.position + transform.forward * Block.SIZE * 5.0f;
								if(shipItem.Contains(target, Block.SIZE * 2.25f))
								{
									if(!flamethrower.emit)
									{
										flamethrower.emit = true;
										flamethrower.renderer.enabled = true;
										Invoke("StopBreathing", 2.0f);
									}
									
									if(shipItem.Contains(target, Block.SIZE * 2.0f))
									{
										new HitState(){got = true}.material = MaterialType.Type.Ship;
										shipItem.Strike(fireDamage);
										Health health = shipItem.GetComponent<Health>();
										if(health != null)
										{
											if(health.isDead)
											{
												breakForeach = true;
											}
										}
									}
								}
							}
						}
						
						if(breakForeach)
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends the burst and re-arms the random timer.
	/// </summary>
	void StopBreathing()
	{
		if(flamethrower.emit)
		{
			flamethrower.emit = false;
			flamethrower.renderer.enabled = false;
		}

		SetRandomTime();
	}
}
