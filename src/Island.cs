/*
 * Registers the map's closed blocks as island blocks at start and, every delay-th frame, pushes
 * the hero ship away from nearby island blocks. Start tags each unowned closed block with the
 * island's target and raises the Cost of its non-port neighbours by 100. Iceberg also adds and
 * removes entries in islandBlocks at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

public class Island : MonoBehaviour
{
    private const string TAG = "Island";
    public static Island current;
    public int delay = 1;
    public float deltaForce = 1.2f;
    public List<Block> islandBlocks = new List<Block>();
    public float radius = 50f;
    private Ship ship;
    private Target target;
    private int tick;

    public Target islandTarget
    {
        get
        {
            return this.target;
        }
    }

    private void Awake()
    {
        Island.current = this;
        this.target = this.gameObject.GetComponent<Target>();
    }

    private void Start()
    {
        foreach (Block b in Map.current.blocks)
        {
            if (b.close && b.target == null)
            {
                b.target = target;
                islandBlocks.Add(b);

                Block[] tempBlocks = Map.current.AllAdjacentBlocks(b);

                if (tempBlocks != null)
                {
                    foreach (Block block in tempBlocks)
                    {
                        if (!(block.goldenPort))
                        {
                            block.Cost += 100;
                        }
                    }
                }
            }
        }
    }

    private void Update()
    {
        // tick counts frames before incrementing; with delay 3 the check runs on frames 0, 3, 6
        // and so on.
        if (this.tick++%this.delay == 0)
        {
            this.CheckCollision();
        }
    }

    public Target GetTarget()
    {
        return this.target;
    }

    private void CheckCollision()
    {
        Vector3 dir = Vector3.zero;
        if (ship != null)
        {
            foreach (Block b in islandBlocks)
            {
                if (Utils.IsDistanceLow(b.point, this.ship.position, this.radius))
                {
                    dir += this.ship.position - b.point;
                }
            }
        }
        else if (Scenario.current != null)
        {
            // The ship is fetched lazily, and the frame that fetches it applies no push.
            this.ship = Scenario.current.heroShip != null ? Scenario.current.heroShip : null;
        }

        if (dir != Vector3.zero)
        {
            dir = dir.normalized;
            // The negated cosine of the angle between the push direction and the ship's forward is
            // positive only when that angle exceeds 90 degrees, meaning the ship is heading toward
            // the blocks. The push then scales with the ship's current speed.
            float dot = -Mathf.Cos(Mathf.Deg2Rad * Vector3.Angle(dir, this.ship.forward));
            if (dot > 0)
            {
                this.ship.OnObstacle(dir, this.ship.move.CurrentSpeed * this.deltaForce);
            }
        }
    }
}
