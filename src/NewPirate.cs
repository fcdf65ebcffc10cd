/*
 * Decides per pirate whether it fights the hero or escorts a thief. An escorting pirate flips to
 * fighting when the hero comes near or no thief targets remain. Fighting pirates aim at the hero
 * ship and listen to its ShipMove.onMoving events, re-targeting after enough accumulated movement.
 * A human-controlled pirate whose fighter is off has it switched back on.
 */
using UnityEngine;

public class NewPirate : MonoBehaviour
{
	Fighter	    fighter;
	Escorter	escorter;

	public float targetRefreshThresholdDistance = 10.0f;
	private float targetDeltaPos = 0.0f;

	private int thiefDistanceBlocks = 4;

	void Start ()
	{
		fighter = GetComponent(typeof(Fighter)) as Fighter;
		escorter = GetComponent(typeof(Escorter)) as Escorter;

		// The integer range is 0 to 8, so values 4 to 8 (five of nine) start the pirate as a
		// fighter and 0 to 3 as an escorter.
		int temp = Random.Range(0, 9);

		if(escorter != null)
		{
			if(temp > 3)
			{
				fighter.enabled = true;
				escorter.enabled = false;
				RefreshTarget();
			}
			else
			{
				escorter.enabled = true;
				fighter.enabled = false;
				escorter.FindThiefTarget();
			}
		}
		else
		{
			fighter.enabled = true;
			RefreshTarget();
		}
	}

	void Update()
	{
		if(fighter.bHumanControlled == false)
		{
			if(escorter != null && escorter.enabled)
			{
				if(Scenario.current.heroShip != null)
				{
					// With thiefDistanceBlocks at 4, the hero counts as near when within four map
					// blocks.
					if(Utils.IsDistanceLow(transform.position, Scenario.current.heroShip.transform.position, thiefDistanceBlocks * Map.BLOCK_SIZE))
					{
						escorter.enabled = false;
						fighter.enabled = true;
					}	
					
					if(World.current.thiefTargets != null)
					{
						if(World.current.thiefTargets.Count == 0)
						{
							fighter.enabled = true;
							escorter.enabled = false;
						}
					}
				}
			}
		}
		else if(!fighter.enabled)
		{
			if(escorter != null)
			{
				escorter.enabled = false;
			}
			fighter.enabled = true; 
		}
	}
	
	protected GameObject SearchTarget()
	{
		if(Scenario.current.heroShip != null)
		{
			return Scenario.current.heroShip.gameObject;
		}

		return null;
	}
	
	void RefreshTarget()
	{
		if(fighter.bHumanControlled == false)
		{
			GameObject t = SearchTarget();
			GameObject ct = fighter.Target;
			
			if(t != null)
			{
				// Moves the onMoving subscription from the old target to the new one, so only the
				// current target feeds HandleTargetMoving.
				if(ct != t)
				{
					ShipMove rb = null;
					if(ct != null)
					{
						rb = (ShipMove)ct.GetComponent(typeof(ShipMove));
						if(rb != null)
						{
							rb.onMoving -= HandleTargetMoving;
						}
					}
					
					rb = (ShipMove)t.GetComponent(typeof(ShipMove));
					if(rb != null)
					{
						rb.onMoving += HandleTargetMoving;
					}
				}
				
				fighter.Target = t;
			}
		}
	}
	
	void HandleTargetMoving( Vector3 dPos, Vector3 dRot )
	{
		targetDeltaPos += dPos.magnitude;
		
		// Movement is summed across events and compared with the threshold times itself: at the
		// default 10, a refresh happens once the total passes 100.
		if(targetDeltaPos > targetRefreshThresholdDistance*targetRefreshThresholdDistance)
		{
			RefreshTarget();
			targetDeltaPos = 0.0f;
		}
	}

	public void ActivateFighter()
	{
		if(!fighter.enabled)
		{
			fighter.enabled = true;
			escorter.enabled = false;
		}
	}
}
