/*
 * Makes a pirate ship trail behind a randomly chosen thief target, aiming 1.5 blocks behind it
 * along its forward vector. A new route is issued only when that point moves, so the navigator is
 * not restarted every frame. When no usable thief exists, the pirate is switched to fighting
 * instead.
 */
using UnityEngine;

public class Escorter : MonoBehaviour
{
	private ShipNavigator navigator;
	private Target thiefTarget;
	private NewPirate pirate;
	private Vector3 thiefPos = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		navigator = GetComponent(typeof(ShipNavigator)) as ShipNavigator;
		pirate = GetComponent(typeof(NewPirate)) as NewPirate;
		FindThiefTarget();
	}

	// Update is called once per frame
	void Update()
	{
		if(thiefTarget == null)
		{
			if(World.current.thiefTargets != null)
				if(World.current.thiefTargets.Count >= 1)
					FindThiefTarget();
		}
		else
		{
			if(!navigator.IsSailing)
			{
				// For example, with the thief at the origin facing +z, the follow point is 1.5
				// blocks along -z.
				thiefPos = thiefTarget.position - thiefTarget.forward * Block.SIZE * 1.5f;
				navigator.SailTo(thiefPos);
			}
			else
			{
				Vector3 newTargetPos = thiefTarget.position - thiefTarget.forward * Block.SIZE * 1.5f;
				if(thiefPos != newTargetPos)
				{
					navigator.SailTo(newTargetPos);
					thiefPos = newTargetPos;
				}
			}
		}
	}

	/// <summary>
	/// Picks a random index in the range 0 to Count - 1. If the list is empty or the chosen entry
	/// is null, it calls ActivateFighter on the pirate and leaves thiefTarget unchanged.
	/// </summary>
	public void FindThiefTarget()
	{
		if(World.current.thiefTargets != null)
		{
			if(World.current.thiefTargets.Count >= 1)
			{
				int newTarget = Random.Range(0, World.current.thiefTargets.Count);
				if(World.current.thiefTargets[newTarget] != null)
				{
					thiefTarget = World.current.thiefTargets[newTarget];
				}
				else if(pirate != null)
				{
					pirate.ActivateFighter();
				}
			}
			else if(pirate != null)
			{
				pirate.ActivateFighter();
			}
		}
	}
}
