using UnityEngine;

/// <summary>
/// Game zone square. 
/// </summary>
public class Block : AObject, IBlock {
	/// <summary>
	/// Object based in the game zone own coordinate system. Start point Vector3(0,0,0)
	/// </summary>
	public Target target;
	public bool lightHouse = false;
	public bool close = false;
	public bool goldenPort = false;
	public bool gizmos = false;
	public bool krakenSpot = false;
	public float height;
	public bool astar = false;
	public int zoneNum;
	public int zoneGate;
	public bool reserved;
	private bool reserved2;
	private bool portReserved;
	
	// Данные блока.
	private const float OFFSET = 0;
	private const float HEIGHT = 100;
	private const float DEPTH = 200;
	private const float CUBE = 2f;
	private const float OBSTACLE = .5f;
	private const float SELECT = .7f;
	public static float blockSize = 20;
	public static float SIZE { get { return blockSize; } }
	
	/// <summary>
	/// Blocks start locked, so a first TagForClosed always applies; afterwards TagForNonClosed can
	/// only clear close while the block is unlocked.
	/// </summary>
	private bool locked = true;
	private float ttl;
	private float cost;
	private Block[] adjacentBlocks;
	private bool bAdjacentCalculated;
	
	public Block[] AdjacentBlocks
	{
		get { return adjacentBlocks; }
		set { bAdjacentCalculated = true;
			adjacentBlocks = value; }
	}

	public bool AreAdjacentCalculated
	{
		get { return bAdjacentCalculated; }
	}
	
	/// <summary>
	/// Returns the weight of crossing the cell. 0 - full crossing.
	/// </summary>
	/// <returns>The cost.</returns>
	public float CalculateCost() 
	{
		return cost;
	}
	
	public float Cost {
		get {
			return cost;
		}
		set {
			cost = value;
		}
	}

	// Методы алгоритма "Астар".
	public int x {
		get {
			// Dividing by the block size maps world units to the grid index, for example x = 60
			// gives index 3 for 20-unit cells.
			return Mathf.RoundToInt(position.x/blockSize);
		}
	}

	public int y {
		get {
			return Mathf.RoundToInt(position.z/blockSize);
		}
	}
	
	public Vector3 point {
		get { return new Vector3(position.x, height, position.z); }
	}
	
	/// <summary>
	/// Создать блок.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="owner">Где создать.</param>
	/// <param name="position">Позиция.</param>
	public static Block Create (string name, Transform owner, Vector3 position, float blockSize)
	{
		Block b = new GameObject(name)
		{
			transform = { parent = owner, localPosition = position * blockSize }
		}.AddComponent<Block>();
		// Overwrites the shared static size for every block, so the last Create call sets it for
		// all.
		Block.blockSize = blockSize;
		return b;
	}

	public void Destroy () {
		// DestroyImmediate removes the object in the same frame, which Map.Resize needs before it
		// fills the new array.
		DestroyImmediate(gameObject);	// Must be destroy true!
	}

	public void UpdateHeight ()
	{
		RaycastHit hit;
		// Casts from 100 units above the block straight down for up to 200 units, so only ground
		// within 100 units above or below the block is found; on a miss the old height is kept.
		if (Physics.Raycast (position + Vector3.up * HEIGHT, Vector3.down, out hit, DEPTH)) 
		{
			height = hit.point.y;
		}
	}

	public void TagForKraken ()
	{
		krakenSpot = true;
	}

	public void OpenForKraken ()
	{
		krakenSpot = false;
	}
	
	public void TagForNonClosed ()
	{ 
		if (!locked) {
			close = false;
		}
		reserved = false;
		reserved2 = false;
		target = null;
	}
	
	public void TagForClosed (Target currentTarget)
	{
		// Acts if the block is free or unlocked; a closed and locked block keeps its current
		// target.
		if ((!close) || (!locked)) 
		{
			close = true;
			reserved = false;
			locked = false;
			ttl = 1f;
			target = currentTarget;
		}
	}
	
	public void TagForReserved ()
	{
	}
	
	public void TagForReserved2 ()
	{
	}

	public void TagForPortReserved ()
	{
		if(!portReserved && !close)
		{
			portReserved = true;
		}
	}
	
	public void OpenGoldPort()
	{
		if(portReserved)
		{
			portReserved = false;
		}
	}

	public void TagForOpen ()
	{
		if (reserved2) 
		{
			reserved2 = false;
		}
	}
	
	public void LockBlock ()
	{
		if (!locked) 
		{
			locked = true;
			IsStatic = true;
		}
	}
	
	public void OpenBlock ()
	{
		if (locked) 
		{
			locked = false;
			IsStatic = false;
		}
	}
	
	public bool IsStatic {
		get { return locked; }
		// Empty setters make these flags read-only in effect, so assigning IsStatic in LockBlock
		// and OpenBlock has no effect; locked alone drives the value.
		set {}
	}

	public bool IsPortReserved
	{
		get { return portReserved; }
		set {}
	}

	public bool IsWalkable {
		get {
			// A block is blocked only when it is both closed and locked; closed but unlocked cells
			// stay walkable.
			if ((close) && (IsStatic)) 
			{
				return false;
			}
			return true;
		}
	}
}
