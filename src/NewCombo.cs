/*
 * Makes a ship alternate between fighting the player and stealing gold by enabling one of its
 * Fighter and GoldStealer at a time. Start disables both and caches the nearest gold port and the
 * Player-tagged object. Each Update, unless a human controls the fighter, picks a mode through
 * ChangeMode.
 */
using UnityEngine;

[RequireComponent(typeof(Health))]
public class NewCombo : MonoBehaviour
{
	private const int nrBlockMinDistance = 5;

	Fighter fighter;

	GameObject playerTarget;

	GoldStealer stealer;

	ShipArsenal arsenal;

	/// <summary>
	/// Becomes true once the stealer is ready to load, which blocks the switch to fighting until
	/// the stealer has left every gold state.
	/// </summary>
	bool bHasStartedStealing;

	Block goldenPort;

	void Start ()
	{
		stealer = GetComponent(typeof(GoldStealer)) as GoldStealer;
		fighter = GetComponent(typeof(Fighter)) as Fighter;
		arsenal = GetComponent<ShipArsenal>();

		stealer.enabled = false;
		fighter.enabled = false;

		goldenPort = stealer.FindNearestGoldPort();
		playerTarget = GameObject.FindGameObjectWithTag("Player");
	}

	void Update ()
	{
		if(fighter.bHumanControlled == false)
		{
			if(Scenario.current.heroShip != null)
			{
				if(Utils.IsDistanceLow(transform.position, Scenario.current.heroShip.transform.position, 100.0f))
				{
					if(arsenal != null)
					{
						arsenal.TargetFire(Scenario.current.heroShip.target);
					}
				}
			}

			if(playerTarget != null && !stealer.IsEscortingGold && !bHasStartedStealing)
			{
				// Whichever is closer wins: if the player is nearer than the port the ship fights,
				// otherwise it steals.
				if(Vector3.Distance(gameObject.transform.position, playerTarget.transform.position) < Vector3.Distance(gameObject.transform.position, goldenPort.transform.position))
				{
					ChangeMode(0);
				}
				else
				{
					ChangeMode(1);
				}
			}
			else
			{
				ChangeMode(1);
			}

			if(stealer.IsReadyToLoadGold && !bHasStartedStealing)
			{
				bHasStartedStealing = true;
			}

			if(bHasStartedStealing && !stealer.IsEscortingGold && !stealer.IsLoadingGold && !stealer.IsReadyToLoadGold && bHasStartedStealing)
			{
				bHasStartedStealing = false;
			}
		}
	}

	public void ChangeMode(int type)
	{
		switch(type)
		{
		case 0:
			if(fighter != null && stealer != null)
			{
				// Acts only on a real switch, so calling this every frame does not keep
				// reassigning the target.
				if(bHasStartedStealing == false && fighter.enabled == false)
				{
					stealer.enabled = false;
					fighter.enabled = true;
					fighter.Target = playerTarget; 
				}
			}
			break;
		case 1:
			if(stealer != null && fighter != null)
			{
				if(stealer.enabled == false)
				{
					stealer.enabled = true;
					fighter.enabled = false;
					stealer.TargetGoldenPort = goldenPort;
				} 
			}
			break;
		}
	}
}
