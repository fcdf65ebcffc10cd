/*
 * Circles an iceberg around the map's central block and turns the grid blocks it covers into
 * temporary island blocks. Each frame it finds the block under it and that block's neighbours,
 * closes and locks them, and points them at the island's target. When the centre block changes,
 * RemoveCollision reopens any previously covered block that is no longer covered.
 * lastCollisionBlocks holds every block currently claimed and is shared by Update and
 * RemoveCollision, while Island.current.islandBlocks is kept in step with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Iceberg : MonoBehaviour
{
    public int radiusBlocks;
    private readonly List<Block> lastCollisionBlocks = new List<Block>();
    private Block lastCollisionBlock;
    private Vector3 middlePos;
    public float speed;

    public void Start()
    {
        // The pivot is fixed once at start as the block at rows/2, cols/2, for example row 5,
        // column 5 on a 10x10 map.
        this.middlePos = Map.current.GetBlock(Map.current.rows/2, Map.current.cols/2).transform.position;
    }

    public void Update()
    {
        this.transform.RotateAround(this.middlePos, Vector3.up, this.speed*Time.fixedDeltaTime);

        Block currentCollisionBlock = Map.current.GetBlock(this.transform.position);
        Block[] currentCollisionBlocks = Map.current.AllAdjacentBlocks(currentCollisionBlock);

        // Blocks under the iceberg become closed island blocks; each is added to islandBlocks
        // once while it stays covered.
        foreach (Block b in currentCollisionBlocks)
        {
            if (Scenario.current.heroShip != null)
            {
                b.TagForClosed(Scenario.current.heroShip.target);
            }

            b.LockBlock();
            b.target = Island.current.GetTarget();

            if (!Island.current.islandBlocks.Contains(b))
                Island.current.islandBlocks.Add(b);
        }



        // Blocks are released only when the centre block changes, so while the iceberg stays on
        // one block the claimed set can only grow; on the first frame nothing is released.
        if (this.lastCollisionBlock != null && currentCollisionBlock != this.lastCollisionBlock)
        {
            this.RemoveCollision(currentCollisionBlock, ref currentCollisionBlocks);
        }

        this.lastCollisionBlock = currentCollisionBlock;

        // Newly covered blocks are recorded without duplicates so RemoveCollision can release them
        // later.
        foreach (Block b in currentCollisionBlocks)
            if (!this.lastCollisionBlocks.Contains(b))
                this.lastCollisionBlocks.Add(b);

    }

    private void RemoveCollision(Block NewCollisionBlock, ref Block[] NewCollisionBlocks)
    {
        // Iterates over a copy because blocks that are left behind are removed from the list
        // inside the loop.
        foreach (Block tempLastCollisionBlock in this.lastCollisionBlocks.ToArray())
        {
            bool searchTarget = false;

            // Every old block that is not among the new ones is left behind and released.
            foreach (Block newBlock in NewCollisionBlocks)
            {
                if (newBlock == tempLastCollisionBlock)
                {
                    searchTarget = true;
                }
            }

            if (!searchTarget)
            {
                tempLastCollisionBlock.TagForOpen();
                tempLastCollisionBlock.OpenBlock();
                tempLastCollisionBlock.target = null;
                Island.current.islandBlocks.Remove(tempLastCollisionBlock);

                this.lastCollisionBlocks.Remove(tempLastCollisionBlock);
            }
        }
    }
}
