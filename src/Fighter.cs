/*
 * Makes an AI ship close in on a target and then circle it at a fixed radius while firing at the
 * hero. Start fixes the radius and the angle advanced per orbit step. Update sails toward the
 * target until it is within that radius, then calls AimedFire. AimedFire picks the next point on
 * the circle, and reverses the orbit whenever it meets an unwalkable block. Human control switches
 * off all of this logic.
 */
using UnityEngine;

[RequireComponent(typeof(ShipNavigator))]
[RequireComponent(typeof(ShipArsenal))]
[RequireComponent(typeof(ShipMove))]

public class Fighter : MonoBehaviour
{
	public float aimRange = 5.0f;
	public Interval aimDelta;

	protected ShipArsenal arsenal;
	protected GameObject huntTarget;
	protected ShipMove move;
	protected ShipNavigator navigator;
	protected float ratio;
	protected float targetRadius;
	protected int turnSide;
	protected bool bIsMovingClockWise = true;
	protected Vector3 lastPosition;
	protected ShipView view;
	protected bool bIsFighting;

	public bool bHumanControlled { get; set; }

	public bool bIsBigBossPirate { get; set; }

	public bool IsFighting
	{
		get { return bIsFighting; }
	}

	public GameObject Target
	{
		get
		{
			return huntTarget;
		}

		set
		{
			huntTarget = value;

		}
	} 

	// Use this for initialization
	void Start()
	{
		arsenal = GetComponent(typeof(ShipArsenal)) as ShipArsenal;
		move = GetComponent(typeof(ShipMove)) as ShipMove;
		navigator = GetComponent(typeof(ShipNavigator)) as ShipNavigator;
		view = GetComponent<ShipView>();

		// The orbit radius is aimRange plus aimDelta.Lerp of a random value between 0 and 1, fixed
		// for this ship's lifetime.
		targetRadius = aimRange + aimDelta.Lerp(Random.value);
		// Degrees of orbit covered by one second at top speed. For example, speed 10 and radius 5
		// give 10 * 360 / 31.42, about 114.6 degrees.
		ratio = move.config.speed.max * 360.0f / (2.0f * Mathf.PI * targetRadius);

		// The int Random.Range(-1, 1) returns -1 or 0, and Mathf.Sign(0) is 1, so turnSide is -1
		// or 1.
		turnSide = (int) Mathf.Sign(Random.Range(-1, 1));
	}

	// Update is called once per frame
	void Update()
	{
		if(!bHumanControlled)
		{
			// While no route is active, it either orbits and fires in range or sails to the
			// target. While sailing, it still fires whenever the target comes within the radius.
			if(!navigator.IsSailing)
			{
				if(this.Target != null)
				{
					if(Utils.IsDistanceLow(transform.position, this.Target.transform.position, targetRadius))
					{
						AimedFire();
						bIsFighting = true;
					}
					else
					{
						navigator.SailTo(this.Target.transform.position);
						bIsFighting = false;
					}
				}
				else
				{
					// With no target, it defaults to the hero ship's GameObject.
					if(Scenario.current.heroShip != null)
					{
						this.Target = Scenario.current.heroShip.gameObject;
						bIsFighting = false;
					}
				}
			}
			else
			{
				if(this.Target != null)
				{
					if(Utils.IsDistanceLow(gameObject.transform.position, huntTarget.transform.position, targetRadius))
					{
						AimedFire();
						bIsFighting = true;
					}
					else
					{
						bIsFighting = false;
					}
					lastPosition = transform.position;
				}
				else
				{
					if(Scenario.current.heroShip != null)
					{
						this.Target = Scenario.current.heroShip.gameObject;
						bIsFighting = false;
					}
				}
			}
		}
	}

	protected void AimedFire()
	{
		GameObject target = this.Target;

		if(target != null)
		{
			// Turns the vector from target to ship by ratio * turnSide degrees about the up axis,
			// then projects it out to targetRadius. This gives the next orbit point.
			Vector3 direction = (gameObject.transform.position - target.transform.position).normalized;
			direction = (Quaternion.Euler(Vector3.up * ratio * turnSide)) * direction;

			Block block = Map.current.GetBlock(target.transform.position + direction * targetRadius);
			bool sail = true;
			if(block != null)
			{
				if(block.IsWalkable)
				{
					block.astar = true;

					Block currentBlock = null;
					if(bIsMovingClockWise)
					{
						currentBlock = Map.current.GetBlock(transform.position);
					}
					else
					{
						direction = (Quaternion.Euler(Vector3.up * ratio * (turnSide * -1))) * direction;
						currentBlock = Map.current.GetBlock(transform.position);
					}

					if(currentBlock != null)
					{
						// When the ship's own block is unwalkable, it reverses the orbit and heads
						// straight at the target this frame. A null current block only reverses
						// the orbit.
						if(!currentBlock.IsWalkable)
						{
							bIsMovingClockWise = !bIsMovingClockWise;
							sail = false;

							direction = (gameObject.transform.position - target.transform.position).normalized;
							direction = (Quaternion.Euler(Vector3.up * ratio * turnSide)) * direction;
							block = Map.current.GetBlock(target.transform.position + direction * targetRadius);
							turnSide *= -1;
						}
					}
					else
					{
						bIsMovingClockWise = !bIsMovingClockWise;
						turnSide *= -1;
					}

					if(sail)
					{
						if(bIsMovingClockWise)
						{
							move.Move(block.transform.position, 0);
							lastPosition = transform.position;
						}
						else if(!bIsMovingClockWise)
						{
							move.Move(block.transform.position, 0);
							lastPosition = transform.position;
						}
					}
					else
					{
						move.Move(target.transform.position, 0);
					}
				}
				else
				{
					// An unwalkable orbit point reverses the direction of travel for the next
					// call.
					bIsMovingClockWise = !bIsMovingClockWise;
					turnSide *= -1;
				}
			}

			if(Scenario.current != null)
			{
				if(Scenario.current.heroShip != null)
				{
					// Always fires at the hero ship, whatever Target is. WildFire is added within
					// 15 units of the hero.
					arsenal.TargetFire(Scenario.current.heroShip.target);
					if(Utils.IsDistanceLow(transform.position, Scenario.current.heroShip.target.transform.position, 15.0f))
						arsenal.WildFire();
				}
			}
		}
	}
}
