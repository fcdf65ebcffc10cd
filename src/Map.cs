using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Build map by array blocks.
/// </summary>
[AddComponentMenu("Util/Map")]
public class Map : AObject
{
	// Карта.
	private const string TAG = "Map";
	public const string GOLD_PORT = "GoldPort";
	public const float BLOCK_SIZE = 20f;
	/// <summary>
	/// This is 0.05, the same scale Block.x and Block.y use for the map's 20-unit blocks to turn
	/// world coordinates into grid indices.
	/// </summary>
	public const float BLOCK_PROPORTION = 1/BLOCK_SIZE;	// < 1
	public bool Occupied {get; set;}
	public Block[] blocks;
	public List<Block> ports;
	public int cols;
	public int rows;
	public List<ZonePath.Zone> mapZones;
	public static Map current;

	// Смещение в соседние клетки.
	readonly Vector2[] Offsets = {
		new Vector2(-1,1), new Vector2(0,1), new Vector2 (1,1), 
		new Vector2(-1,0), new Vector2 (1,0),
		new Vector2(-1,-1), new Vector2(0,-1), new Vector2 (1,-1)};

	public void Awake () 
	{
		current = this;
	}

	public List<Block> AllPorts
	{
		get
		{
			// Ports are gathered lazily on first use, and an empty result triggers a rescan on
			// every call; the list must already be non-null.
			if(ports.Count == 0)
			{
				foreach (Block b in blocks)
				{
					if(b.goldenPort)
					{
						ports.Add (b);
					}
				}
			}

			return ports;
		}
	}

	/// <summary>
	/// Gets number of Blocks in map
	/// </summary>
	/// <value>The of Blocks.</value>
	public int size {
		get { return blocks.Length; 
		}
	}
	
	/// <summary>
	/// Gets the max Block.
	/// </summary>
	/// <value>The max Block.</value>
	public Block maxBlock {
		get {
			// Resize fills blocks in row-major order, so the last element has the largest row and
			// column.
			return blocks [blocks.Length - 1];
		}
	}
	
	/// <summary>
	/// Gets the minimum Block.
	/// </summary>
	/// <value>The minimum Block.</value>
	public Block minBlock {
		get { 
			return blocks [0];
		}
	}
	
	/// <summary>
	/// Gets or sets gizmos for all Blocks.
	/// </summary>
	/// <value>The gizmos.</value>
	public bool gizmos {
		get {
			return blocks != null && blocks [0] != null
				? blocks [0].gizmos : false;
		} set {
			foreach (Block x in blocks) {
				x.gizmos = value;
			}
		}
	}
	
	/// <summary>
	/// Creates the game zone map.
	/// </summary>
	public static Map Create() {
		GameObject map_ = new GameObject(TAG);
		map_.tag = Map.TAG;
		Map map = map_.AddComponent<Map>();
		map.Clear();
		return map;
	}
	
	/// <summary>
	/// Resize game zone map.
	/// </summary>
	/// <param name="rows">Rows.</param>
	/// <param name="cols">Cols.</param>
	public void Resize(int rows, int cols) {
		this.rows = rows;
		this.cols = cols;
		Clear ();

		// The index is row × cols + col, and the row maps to world X while the column maps to
		// world Z.
		blocks = new Block[rows * cols];
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < cols; j++) {
				blocks [i * cols + j] =
					Block.Create (String.Format ("{0}x{1}", i, j), transform, 
				              new Vector3 (i, 0, j), BLOCK_SIZE);
			}
		}
	}
	
	/// <summary>
	/// Returns Block by row and col if exist, otherwise - null.
	/// </summary>
	/// <returns>The Block.</returns>
	/// <param name="x">Row.</param>
	/// <param name="y">Col.</param>
	public Block GetBlock(int x, int y) { // x = row, y = col
		
		// The check against the declared bounds keeps a column overflow from wrapping into the
		// next row; the index < size check covers blocks being shorter than rows×cols.
		if (x >= 0 && y >= 0 && x < rows && y < cols) {
			int index = x * cols + y;
			return index < size
				? blocks [index] : null;
		}
		return null;
	}
	
	/// <summary>
	/// Get Block by world position Vector.
	/// </summary>
	/// <returns>The Block.</returns>
	/// <param name="point">Position.</param>
	public Block GetBlock(Vector3 point) {
		return GetBlock(Mathf.RoundToInt(point.x*BLOCK_PROPORTION), Mathf.RoundToInt(point.z*BLOCK_PROPORTION));
	}

	/// <summary>
	/// Get enum GoldPorts.
	/// </summary>
	/// <returns>IEnumerable list of blocks with GoldPort Tag.</returns>
	public IEnumerable<Block> FindAllGoldPorts()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(GOLD_PORT))
		{
			Component comp = go.GetComponent(typeof(Block));
			if(comp != null)
			{
				yield return (Block)comp;
			}
		}
	}

	/// <summary>
	/// Get nearest port to krakens position.
	/// </summary>
	/// <returns>The block of port.</returns>
	/// <param name="point">position</param>
	public Block GetNearPort(Vector3 point)
	{
		if(AllPorts.Count > 0)
		{
			Block candidate = AllPorts[0];
			// Squared distances keep the nearest-port order without a square root; on a tie the
			// earlier port in the list wins.
			float candidDist = (point - candidate.position).sqrMagnitude;
			foreach(Block port in AllPorts)
			{
				float x = (port.position - point).sqrMagnitude;
				if (x < candidDist)
				{
					candidDist = x;
					candidate = port;
				}
			}

			return candidate;
		}
		return null;
	}

	public Vector3 GetFreePointByBetweenPoints(Vector3 firstPoint,  Vector3 secondPoint)
	{
		// dist is squared while num is also squared, so both compare on the same scale; the walk
		// goes from secondPoint toward firstPoint in steps of 2.
		float dist = (secondPoint - firstPoint).sqrMagnitude;
		Vector3 dir = (firstPoint - secondPoint).normalized;

		float num = 0;
		const float step = 2f;
		float x = step;
		while(num <= dist)
		{
			Vector3 candidatePoint = secondPoint + x*dir;
			num = x*x;
			Block block = GetBlock(candidatePoint);
			if(block != null && !block.close)
			{
				return candidatePoint;
			}
			x += step;
		}

		// If every sampled cell is closed or off the map, this returns firstPoint itself.
		return firstPoint;
	}

	/// <summary>
	/// Check free line from start to finish. Any - allow block occupied with miss.
	/// </summary>
	public bool CheckFreeLine(Vector3 vStartpoint, Vector3 vEndPoint, Target miss)
	{
		float dist = (vEndPoint - vStartpoint).sqrMagnitude;
		Vector3 dir = (vEndPoint - vStartpoint).normalized;
		
		float num = 0;
		float step = BLOCK_SIZE;
		float x = step;
		// Sampling is one block apart, starting one block past the start; only samples no farther
		// from the start than the end point are checked, and the loop stops at the first sample
		// past it.
		while(num <= dist)
		{
			Vector3 point = vStartpoint + x*dir;
			num = x*x;	// Текущий отрезок.
			Block block = GetBlock(point);			// Текущий блок.
			if(num <= dist && block != null && block.close && block.target != miss)	// Нулевой block или близкий и объект не миса
			{
				return false;
			}
			
			x += step;
		}
		
		return true;
	}

	/// <summary>
	/// Returns all adjacent blocks.
	/// </summary>
	/// <returns>The adjacent blocks.</returns>
	/// <param name="point">Current position.</param>
	public Block[] AllAdjacentBlocks(Vector3 point) {
		return AllAdjacentBlocks(GetBlock(point));
	}

	/// <summary>
	/// Returns all adjacent blocks.
	/// </summary>
	/// <returns>The adjacent blocks.</returns>
	/// <param name="block">Current block.</param>
	public Block[] AllAdjacentBlocks(Block block) {
		
		if(block != null)
		{
			// Neighbour lists are cached per block and never invalidated, so they stay fixed after
			// the first call even if the map is resized.
			if(!block.AreAdjacentCalculated)
			{
				List<Block> adjacentBlocks = new List<Block>();
				int x = block.x,
					y = block.y;
		
				foreach(Vector2 tempOffset in Offsets)
				{
					float offsetX = x + tempOffset.x;
					float offsetY = y + tempOffset.y;
					
					Block tempBlock = GetBlock((int)offsetX, (int)offsetY);
					if(tempBlock != null) {
						adjacentBlocks.Add(tempBlock);
					}

				}

				block.AdjacentBlocks = adjacentBlocks.ToArray();
			}

			return block.AdjacentBlocks;
		}

		return null;
	}

	/// <summary>
	/// Get gate to the zone if Pathfinder is far to.
	/// </summary>
	/// <returns>The gate or same point.</returns>
	/// <param name="fromPoint">From point.</param>
	/// <param name="toPoint">To point.</param>
	public Vector3 GetGate (Vector3 fromPoint, Vector3 toPoint)
	{
		Vector3 result = toPoint;

		Block a = GetBlock(fromPoint);
		Block b = GetBlock(toPoint);

		if(a != null && b != null)
		{
			// Compares the source block's zoneGate with the target block's zoneNum; if they match,
			// the target point is returned as it stands.
			int numA = a.zoneGate;
			int numB = b.zoneNum;

			if(numA != numB)
			{
				ZonePath.Zone zA = GetZoneByNum(mapZones, numA);
				// GetZoneByNum returns null for an unknown zone number, which would throw here;
				// mapZones must contain every zoneGate value in use.
				result = zA.GetNearGate(numB, fromPoint); // id of target zone and Vector3
			}
		}

		return result;
	}


	private ZonePath.Zone GetZoneByNum(List<ZonePath.Zone> zones, int num)
	{
		foreach (ZonePath.Zone zone in zones) 
		{
			if(zone.num == num)
			{
				return zone;
			}
		}

		return null;
	}

	/// <summary>
	/// Clear and destroy Blocks.
	/// </summary>
	private void Clear() {
		if (blocks != null) {
			foreach (Block block in blocks) {
				if (block != null) {
					block.Destroy();
				}
			}
		}
		blocks = new Block[0];
	}
}
