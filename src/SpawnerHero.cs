/*
 * Places a hero prefab on a free map block near the island. Up to 10 attempts pull the start point
 * within 150 units of the island, then step it sideways around the island. A block is accepted
 * when it and all its neighbours have no target and are not closed. Otherwise the prefab falls
 * back to the last block that was free by itself, then to this Area's position.
 */
using UnityEngine;

public class SpawnerHero : Area
{
    public GameObject[] objects;
    
    int randomIndex
    {
        get { return Random.Range(0, objects.Length); }
    }

    void Update()
    {
    }

    public Ship SpawnRandomShip()
    {
        return SpawnShip(randomIndex);
    }

    public GameObject SpawnObject(int index)
    {
        if (index < objects.Length)
        {
            Block nearestBlock = null;
            Block walkableBlock = null;
            Block[] adjacentBlocks = new Block[8];
            Vector3 deltaPosition = new Vector3();

            Vector3 pos = this.position;
            bool spawnSuccess = false;

            for (int i = 0; i < 10; ++i)
            {
                // Squared distances avoid a square root. A point farther than 150 from the island
                // moves 30 units (150 / 5) toward it per attempt.
                if ((pos - World.current.island.transform.position).sqrMagnitude > 150 * 150)
                {
                    pos = Vector3.MoveTowards(pos, World.current.island.transform.position, 150 / 5);
                }

                pos += deltaPosition * 20 * 4;

                nearestBlock = Map.current.GetBlock(pos);
                spawnSuccess = false;
                if (nearestBlock != null && nearestBlock.target == null && !nearestBlock.close)
                {
                    walkableBlock = nearestBlock;
                    adjacentBlocks = Map.current.AllAdjacentBlocks(nearestBlock);

                    spawnSuccess = true;
                    if (adjacentBlocks != null)
                    {
                        foreach (Block block in adjacentBlocks)
                        {
                            if (block.target != null || block.close) spawnSuccess = false;
                        }
                    }
                    if (spawnSuccess) break;
                }
                deltaPosition = pos - World.current.island.transform.position;
                // (z, 0, -x) turns the island-to-point vector by 90 degrees in the XZ plane, so
                // the next attempt steps 80 units sideways; for example, (1, 0, 0) gives (0, 0,
                // -1). The first attempt has a zero delta and tests the start point itself.
                deltaPosition = new Vector3(deltaPosition.z, 0, -deltaPosition.x).normalized;
            }
            if (!spawnSuccess)
            {
                if (walkableBlock != null)
                {
                    pos = walkableBlock.position;
                }
                else
                {
                    pos = this.position;
                }
            }
            Quaternion rotation = Quaternion.Euler(Vector3.down * Vector3.Angle(Vector3.forward, pos));
            return (GameObject)Instantiate(objects[index], pos, rotation);
        }
        return null;
    }

    public Ship SpawnShip(int index) { return SpawnObject(index).GetComponent<Ship>(); }


}
