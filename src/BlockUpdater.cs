using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Update the position of target according to the map.
/// </summary>
[RequireComponent (typeof(Target))]
public class BlockUpdater : AObject {
	public int delay;
	public int size = 3;

	private List<Vector3> points;
	private Block[] shipBlocks = new Block[3];
	private Target target;
	private int tick;
	
	private bool bPaused = false;
	// Use this for initialization
	void Awake () 
	{
		// The offsets form a size×size square centred on the origin; with size 3 and blocks of 20
		// they run from -20 to +20 on both X and Z.
		points = GetPoints();	// For size = 3.
		target = gameObject.GetComponent<Target>();
	}
	
	/// <summary>
	/// Обновляет блок и следит за паузой.
	/// </summary>
	void Update() 
	{
		if (bPaused) 
		{
			return;
		}
		// Post-increment means the block update runs once every delay + 2 frames, for example
		// every 7 frames when delay is 5.
		if (tick++ > delay) 
		{
			UpdateBlock();
			tick = 0;
		}
	}


	/// <summary>
	/// Get zone blocks. 
	/// </summary>
	public IEnumerable<Block> GetZoneBlocks(Vector3 arg)
	{
		foreach (Vector3 p in points) 
		{
			Block block = Map.current.GetBlock(arg + p);
			if (block != null) 
			{
				yield return block;
			}
		}
	}

	/// <summary>
	/// Get all points.
	/// </summary>
	private List<Vector3> GetPoints()
	{
		List<Vector3> result = new List<Vector3>();
		float startX = - Block.blockSize / 2 * (size - 1);
		float startZ = - Block.blockSize / 2 * (size - 1);
		for (int i = 0; i < size; i++) 
		{
			for(int j = 0; j < size; j++)
			{
				result.Add (new Vector3 (
					startX + Block.blockSize * i, 0, 
					startZ + Block.blockSize * j));
			}
		}

		return result;
	}

	private void UpdateBlock()
	{
		Vector3 position = gameObject.transform.position;
		// The previous footprint is freed before the new one is marked, so cells still under the
		// ship are closed again right after.
		foreach (Block b in shipBlocks) 
		{
			if(b != null) 
			{
				b.TagForNonClosed();
			}
		}

		shipBlocks[0] = Map.current.GetBlock(position);
		
		// The footprint is three cells along the forward axis: the centre plus one block ahead and
		// one behind.
		shipBlocks[1] = Map.current.GetBlock(position + forward*Map.BLOCK_SIZE);
		shipBlocks[2] = Map.current.GetBlock(position + forward*(-Map.BLOCK_SIZE));
		
		foreach (Block b in shipBlocks) 
		{
			if(b != null) 
			{
				b.TagForClosed(target);
			}
		}
	}

	/// <summary>
	/// Releases the blocks.
	/// </summary>
	public void ReleaseBlocks ()
	{
		foreach (Block b in shipBlocks) 
		{
			if (b != null) 
			{
				b.TagForNonClosed();
			}
		}
	}

	/// <summary>
	/// Pause UpdateBlock.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public void Pause(bool pause)
	{
		bPaused = pause;
	}
}
