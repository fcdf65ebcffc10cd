/*
 * Steers a ship block by block along the route its Pathfinder builds and hands each step to
 * ShipMove. SailTo uses Map.current.Occupied as a shared lock: it refuses to route while the flag
 * is set and sets it when a route is made. Update clears the flag a few frames into sailing or
 * when the route ends. ForcedSailTo routes without touching the flag.
 */
using UnityEngine;

[RequireComponent(typeof(Pathfinder))]
[RequireComponent(typeof(ShipMove))]
public class ShipNavigator : MonoBehaviour
{
	Block goal;

	ShipMove move;

	Pathfinder navigation;

	Ship ship;

	Fighter fighter;

	/// <summary>
	/// Counts frames while Occupied is set; the flag clears when the counter reaches release_frame,
	/// which with the default 2 is the third sailing Update.
	/// </summary>
	int release_counter = 0;
	int release_frame = 2;

	/// <summary>
	/// Records that SailTo set Occupied, so the flag is cleared if the route ends before the
	/// release count runs out.
	/// </summary>
	bool set_the_blocking = false;

	public bool IsSailing
	{
		get
		{
			return navigation.IsOnRoute;
		}
	}

	public Block CurrentTarget
	{
		get
		{
			return target;
		}
	}

	public Block GoalTarget
	{
		get
		{
			return goal;
		}
	}

	Block target;

	bool bIsHero;

	void Awake()
	{
		navigation = GetComponent(typeof(Pathfinder)) as Pathfinder;
		move = GetComponent(typeof(ShipMove)) as ShipMove;
		fighter = GetComponent(typeof(Fighter)) as Fighter;
		ship = GetComponent<Ship>();

		bIsHero = (GetComponent<Ship>() != null);
	}

	void Update()
	{
		// The first frame on a route only fetches the first block; movement starts on the next
		// frame.
		if(target == null && navigation.IsOnRoute == true)
		{
			target = navigation.NextBlock();
		}
		else if(navigation.IsOnRoute == true)
		{
			bool bIsFighting = false;

			if(fighter != null && !fighter.bHumanControlled)
			{
				bIsFighting = fighter.IsFighting;
			}

			if(!bIsFighting)
			{
				if(Map.current.Occupied == true)
				{
					if(release_counter == release_frame)
					{
						Map.current.Occupied = false;
						set_the_blocking = false;
						release_counter = 0;
					}
					else
					{
						release_counter++;
					}

				}

				Vector3 wanted_position = target.point;

				float speed = move.config.speed.max;

				// A block counts as reached within one maximum-speed step, and the next block is
				// taken in the same frame.
				bool clear = Utils.IsDistanceLow(target.point, gameObject.transform.position, speed);

				if(clear == true)
				{
					target = navigation.NextBlock();

					wanted_position = target.point;
				}
				else
				{
					// Otherwise the ship aims one speed-length step toward the block: with speed 3
					// and the block 10 units away, the aim point is 3 units along that line.
					wanted_position = (wanted_position - gameObject.transform.position).normalized * speed + gameObject.transform.position;
				}

				Vector3 dir = wanted_position - transform.position;
				Vector3 cr = Vector3.Cross(transform.forward, dir);
				// The sign tells which side of the heading the goal lies on. dir2 becomes -1 or 1,
				// or 0 when Utils.IsCloseTo puts it within 10 of zero.
				float ldir = Vector3.Dot(cr, transform.up);

				if(!Utils.IsCloseTo(ldir, 0.0f, 10.0f) )
				{
					dir2 = (int)(Mathf.Sign(ldir));
				}
				else
				{
					dir2 = 0;
				}

				if(bIsHero == false)
				{
					move.Move(wanted_position);
				}
				else
				{
					move.Move(wanted_position, dir2);
				}
			}
		}
		else if(set_the_blocking == true && navigation.IsOnRoute == false)
		{
			set_the_blocking = false;
			Map.current.Occupied = false;
		}
	}

	int dir2 = 0;

	public bool SailTo(Block destination)
	{
		if(Map.current.Occupied == true)
		{
			return false;
		}

		destination.astar = true;
		Map.current.Occupied = navigation.MakeRouteTo(destination);

		set_the_blocking = Map.current.Occupied;

		return Map.current.Occupied;
	}

	public void ForcedSailTo(Block destination)
	{
		destination.astar = true;

		navigation.MakeRouteTo(destination);
	}

	public bool SailTo(Vector3 destination)
	{
		if(Map.current.Occupied == true)
		{
			return false;
		}

		Block new_dest = Map.current.GetBlock(destination);

		if(new_dest != null)
		{
			new_dest.astar = true;
		}

		Map.current.Occupied = navigation.MakeRouteTo(new_dest);

		set_the_blocking = Map.current.Occupied;

		return Map.current.Occupied;
	}

	public void Reset()
	{
		target = null;
		goal = null;

		if(Map.current.Occupied)
		{
			set_the_blocking = false;
			Map.current.Occupied = false;
		}

		if(navigation != null)
		{
			navigation.ClearPath();
		}
	}
}
