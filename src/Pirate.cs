/*
 * Ship bot that chases the point ahead of its target and, once within targetRadius, orbits that
 * point while firing. The per-frame step sets targetPoint to either the next orbit point or the
 * target point. The slower behaviour step steers toward it through MoveTo, which clamps each move
 * to one max-speed step and sidesteps blocks closed or reserved by other objects. Orbit settings
 * are worked out again whenever the ship's max speed changes.
 */
using UnityEngine;

public class Pirate : Bot
{
    protected NewShip ship;
    private ShipArsenal arsenal;
    protected float targetRadius;
    protected float ratio;
    protected int turnSide;
    protected Vector3 targetPoint;

    public int obstacleDelay = 5;
    private int dir = 0;

    void Awake()
    {
        ship = gameObject.GetComponent<NewShip>();
        arsenal = gameObject.GetComponent<ShipArsenal>();
        RegisterShipEvent(ship);
    }

    private void Start()
    {
        FightInit();
    }

    protected override void OnFixedUpdate()
    {
        if (Utils.IsDistanceLow(ship.position, PlayerTarget, targetRadius))
        {
            Fighting();
            Aim();
        }
        else
        {
            targetPoint = PlayerTarget;
        }
    }

    protected override void UpdateBehaviour()
    {
        MoveTo(targetPoint);
    }

    protected virtual void FightInit()
    {
        targetRadius = aimRange;
        // ratio is the angle in degrees swept by one max-speed step on a circle of radius
        // targetRadius. Example: aimRange 80 and speed 10 give 360 / 502.7 * 10, about 7.2
        // degrees.
        ratio = 360 / (2 * Mathf.PI * targetRadius) * ship.GetMove().config.speed.max;
        // Integer Random.Range(-1, 1) returns -1 or 0, and Mathf.Sign(0) is 1, so turnSide is -1
        // or 1.
        turnSide = (int)Mathf.Sign(Random.Range(-1, 1));

    }

    protected virtual void Fighting()
    {
        // Rotating the target-to-ship direction by ratio degrees and placing it targetRadius from
        // the target gives the next point on the orbit, in the chosen turning direction.
        Vector3 targetDir = (ship.position - PlayerTarget).normalized;
        targetDir = Quaternion.Euler(Vector3.up * ratio * turnSide)*targetDir;
        targetPoint = PlayerTarget + targetDir*targetRadius;
    }

    protected virtual void MoveTo(Vector3 movePoint)
    {
        movePoint = Map.current.GetGate(ship.position, movePoint);
        float speed = ship.GetMove().config.speed.max;
        // Far points are cut to one max-speed step: with speed 10 and a point 50 away, the ship
        // aims 10 units toward it.
        Vector3 pointToMove = Utils.IsDistanceLow(movePoint, ship.position, speed) ? movePoint : (movePoint - ship.position).normalized*speed + ship.position;
        pointToMove = (CheckCollide(pointToMove))? GetFreePoint(ship.position) : pointToMove; 
        Vector3 direction = pointToMove - transform.position;
        // The cross product with forward, dotted with up, is positive when the point lies to the
        // right. Inside the IsCloseTo tolerance of 10 the ship does not turn.
        Vector3 n = Vector3.Cross(ship.forward, direction);
        float s = Vector3.Dot(n, transform.up);
        if (!Utils.IsCloseTo(s,0,10))
        {
            dir = (int) Mathf.Sign(s);
        }
        else
        {
            dir = 0;
        }

        ship.GetMove().Move(pointToMove, dir);
    }

    protected Vector3 GetFreePoint(Vector3 point)
    {
        // Searches the neighbours of the block two block sizes ahead, skipping closed blocks
        // unless this object holds them, and takes the one nearest to point. If none qualifies,
        // the ship stays where it is.
        Block startBlock = Map.current.GetBlock(position + forward*Map.BLOCK_SIZE*2f);
        float shortestDistance = Mathf.Infinity;
        Block moveBlock = null;
        if (startBlock != null)
        {
            Block[] blocks = Map.current.AllAdjacentBlocks(startBlock);
            if (blocks != null)
            {
                foreach (Block block in blocks)
                {
                    if (block.close)
                    {
                        if (block.target != null)
                        {
                            if (block.target.gameObject != gameObject)
                            {
                                continue;
                            }
                        }
                        else continue;
                    }

                    float distance = (block.point - point).magnitude;
                    if (distance < shortestDistance)
                    {
                        moveBlock = block;
                        shortestDistance = distance;
                        // Every block that becomes the best so far is reserved, not only the final
                        // choice.
                        block.TagForReserved();
                    }
                }
            }
        }

        return (moveBlock != null) ? moveBlock.point : ship.position;
    }

    protected Vector3 GetNextBlocksPoint(Vector3 nextPoint)
    {
        Vector3 moveDir = (nextPoint - ship.position).normalized;

        // Scales the direction so its larger horizontal component is 40: (0.6, 0, 0.8) becomes
        // (30, 0, 40). A nextPoint closer than that is returned as is.
        moveDir = (Mathf.Abs(moveDir.x) > Mathf.Abs(moveDir.z))
            ? moveDir*(40f/Mathf.Abs(moveDir.x))
            : (moveDir.z != 0)
                ? moveDir*(40f/Mathf.Abs(moveDir.z))
                : moveDir;

        return ((nextPoint - ship.position).sqrMagnitude >= moveDir.sqrMagnitude) ? moveDir + ship.position : nextPoint;
    }

    protected bool CheckCollide(Vector3 point)
    {
        point = GetNextBlocksPoint(point);

        Block block = Map.current.GetBlock(point);
        if (block != null)
        {
            // Blocks held by this object do not count as collisions; a free block is reserved for
            // this ship.
            if (block.close || block.reserved)
            {
                if (block.target != null && block.target.gameObject == gameObject)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        if (block != null) block.TagForReserved();
        return false;
    }
    protected void Aim()
    {
        if (target != null && arsenal != null)
        {
            arsenal.TargetFire(target);
        }
    }

    protected virtual void UpdateTerget()
    {
    }

    protected virtual void RegisterShipEvent(NewShip ship)
    {
        if (ship != null)
        {
            ship.onDest += (a) => UnregisterEvents();
            ship.GetMove().onMaxSpeedChanged += FightInit;
        }
    }
}
