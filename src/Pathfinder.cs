/*
 * Lets a GameObject plan and follow a route over the shared Map. MakeRouteTo checks the
 * destination, may swap a costly one for a cheaper neighbour and stores the A* route. NextBlock
 * consumes that route from the front, and ClearPath drops the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pathfinder use A* algorithm.
/// </summary>
public class Pathfinder : MonoBehaviour {

	private List<IBlock> path;
	private AstarFinder astar;

	public bool IsOnRoute 
	{
		get { return path != null && path.Count > 0; }
	}

	void Awake()
	{
		astar = new AstarFinder(gameObject);
	}
	
	public bool MakeRouteTo(Block destination)
	{
		if (destination == null) 
		{
			return false;
		}

		if (!destination.IsWalkable) 
		{
			return false;
		}

		if (astar == null) 
		{
			astar = new AstarFinder(gameObject);
		}
		
		if (destination.Cost > 0) 
		{
			destination = astar.GetCheapestDestination(destination);
		}

		path = astar.CalculateRouteTo(destination);
		
		// A route of one block means the entity already stands on the destination, which counts
		// here as no route.
		if ((path != null) && (path.Count > 1)) 
		{
			foreach (Block block in path) 
			{
				block.TagForReserved2();
			}
			return true;
		}
		path = null;
		return false;
	}
	
	public Block NextBlock()
	{
		// Needs a stored route, so call only after MakeRouteTo returned true and before ClearPath.
		if(path.Count > 0)
		{
			Block result = (Block)path[0];			
			path.RemoveAt(0);
			result.TagForOpen();
			return result;
		}
		return null;
	}
	
	public void ClearPath()
	{
		if (path != null) 
		{
			foreach (Block block in path) 
			{
				block.TagForOpen();
			}
			path = null;
		}
	}

	/// <summary>
	/// My A* Finder
	/// </summary>
	private class AstarFinder : Astar {

		private readonly GameObject entity;

		public AstarFinder(GameObject entity) 
		{
			this.entity = entity;
		}
		
		protected override IBlock CurrentBlock
		{
			get 
			{
				Vector3 minRectPoint = Map.current.minBlock.transform.position; 
				Vector3 maxRectPoint = Map.current.maxBlock.transform.position; 
				Vector3 point = entity.transform.position;

				// Clamping each axis to the box between the first and last map blocks maps an
				// entity off the grid onto an edge block.
				point = new Vector3(Mathf.Clamp(point.x, minRectPoint.x, maxRectPoint.x), 
				                    Mathf.Clamp(point.y, minRectPoint.y, maxRectPoint.y), 
				                    Mathf.Clamp(point.z, minRectPoint.z, maxRectPoint.z));
				return Map.current.GetBlock (point);
			}
		}
		
		protected override IEnumerable GetAdjacentBlocks(IBlock block) {
			return Map.current.AllAdjacentBlocks ((Block)block);
		}
		
		protected override float CalculateMovementCost(IBlock a, IBlock b) {
			float x = Vector3.Distance (
				((Block)a).transform.position, ((Block)b).transform.position);
			// Step cost is centre distance plus the entered block's Cost; e.g. a diagonal step of
			// about 28.3 into a block costing 5 gives 33.3.
			x += b.CalculateCost();
			return x;
		}
		
		protected override float CalculateEstimatedMovementCost(IBlock start, IBlock destination) {
			float x = Vector3.Distance (
				((Block)start).transform.position, ((Block)destination).transform.position);
			x += destination.CalculateCost();
			return x;
		}
	}
}
