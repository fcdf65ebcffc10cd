/*
 * Bot for a kraken that surfaces, stays up for upTime seconds, dives, jumps to a new spot near its
 * target and surfaces again. The kraken's move events drive this cycle: surfacing starts the
 * timer, the timer running out triggers the dive, and the dive handler moves the kraken and brings
 * it back up. On the slower behaviour step it kicks the hero when close and surfaced, and
 * otherwise fires. Both happen only while the kraken is within targetRadius of the point ahead of
 * the target.
 */
using UnityEngine;

[RequireComponent(typeof (Kraken))]
public class KrakenBot : Bot
{
    private float angleDistance;
    private Area area;
    private Kraken kraken;
    private KrakenMove move;
    private float ratio;
    private float targetRadius;


    public float kickDistance = 35;

    public float timer;
    public float upTime = 20;
    private float distanceRadius = 1.5f;
    private Ship heroShip;

    private Spawner areaSpawner;
    void Awake()
    {
        kraken = gameObject.GetComponent<Kraken>();
        move = gameObject.GetComponent<KrakenMove>();
        RegisterKrakenEvent(kraken);
    }

    private void Start()
    {
        area = World.current.krakenSpawner;
        FightInit();
        if (Scenario.current.heroShip != null)
        {
            heroShip = Scenario.current.heroShip;
        }

    }

    /// <summary>
    /// Stores the search area and the spawner that FightInit falls back to when area is null.
    /// Unlike the base Init, this sets target even when it is null.
    /// </summary>
    public virtual void Init(Ship target, GoldChest goldChest, Area area, Spawner spawnArea)
    {
        TargetInit(target);
        this.goldChest = goldChest;
        this.area = area;
        areaSpawner = spawnArea;
        RegisterEvents();
    }



    protected override void OnFixedUpdate()
    {
        // The timer is positive only after surfacing. It counts down once, and the kraken dives on
        // the frame it reaches zero or below.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                kraken.move.UnderWater();
            }
        }
    }

    protected override void UpdateBehaviour()
    {
        if (heroShip != null)
        {
            if (Utils.IsDistanceLow(kraken.position, PlayerTarget, targetRadius))
            {
                // A kick needs the hero within kickDistance (35 by default) and the kraken above
                // water; otherwise the kraken fires.
                if (Utils.IsDistanceLow(kraken.position, heroShip.position, kickDistance) &&
                    move.KrakenState == KrakenMove.State.Up)
                {
                    Kick();
                }
                else
                {
                    Aim();
                }
            }
        }
        else if (Scenario.current.heroShip != null)
        {
            heroShip = Scenario.current.heroShip;
        }
    }

    protected virtual void FightInit()
    {
        // targetRadius is aimRange plus a random point in the aimDelta interval.
        targetRadius = aimRange + aimDelta.Lerp(Random.value);
        // 2πr/360 is the arc length of one degree on the area's circle, so angleDistance is the
        // angle spanned by half of targetRadius. With radius 100 and targetRadius 90 that is 45 /
        // 1.745, about 25.8 degrees.
        if (area != null)
           angleDistance = 0.5f * targetRadius / (2 * Mathf.PI * area.radius / 360);
       else
        {
            area = areaSpawner;
             angleDistance = 0.5f * targetRadius / (2 * Mathf.PI * area.radius / 360);
        }

    }

    protected virtual void OnUpWater()
    {
        // Starts the time above water; OnFixedUpdate dives when it runs out.
        timer = upTime;
    }

    public void FindNewSpot()
    {
        if (area == null)
        {
            return;
        }
        Vector2 dir = Random.insideUnitCircle.normalized;

        float ringRadius = area.radius;
        bool relax = false;
        int tries = 0;
        // Without a target, the kraken keeps its spot.
        if (target != null)
        {
            // The spot is offset from the target along a random horizontal direction, scaled by
            // ringRadius times distanceRadius; with an area radius of 40 the scale is 60.
            Vector3 spot = target.transform.position + new Vector3(dir.x, position.y, dir.y)*(ringRadius*distanceRadius);
            bool foundPoint = false;
            // Keeps sampling until a point fits. After ten tries the rules relax and the ring
            // grows by 20 each try, so the loop can end even near land; a point off the map
            // starts the ring again from the area's radius.
            while (foundPoint == false)
            {
                Block startBlock;
                dir = Random.insideUnitCircle.normalized;

                spot = target.transform.position +
                      new Vector3(dir.x, position.y, dir.y) * (ringRadius * distanceRadius);

                // A mini kraken needs only its own block to fit; a large kraken also needs every
                // adjacent block to fit.
                if (kraken.bIsMiniKraken)
                {
                    startBlock = Map.current.GetBlock(spot);
                    if (startBlock != null)
                    {
                        // Strict mode also needs the block to be on screen. Relaxed mode needs
                        // only a walkable block that is not a kraken spot, and from the tenth try
                        // any walkable block is accepted.
                        if (!relax)
                        {
                            if (CheckKrakenBlock(startBlock))
                            {
                                foundPoint = true;
                            }
                        }
                        else
                        {
                            if (startBlock.IsWalkable && !startBlock.krakenSpot)
                            {
                                foundPoint = true;
                            }
                        }
                        if (tries >= 10 && startBlock.IsWalkable)
                        {
                            foundPoint = true;
                        }
                    }
                }
                else
                {
                    startBlock = Map.current.GetBlock(spot);
                    if (startBlock != null)
                    {
                        Block[] blocks = Map.current.AllAdjacentBlocks(startBlock);

                        bool foundAllBlocks = true;
                        // A null neighbour list leaves foundPoint false, so a new direction is
                        // sampled.
                        if (blocks != null)
                        {
                            foreach (Block block1 in blocks)
                            {
                                if (block1 != null)
                                {
                                    // The start block itself must be walkable and not a kraken
                                    // spot, in either mode.
                                    if (startBlock.IsWalkable && !startBlock.krakenSpot)
                                    {
                                        if (!relax)
                                        {
                                            if (!CheckKrakenBlock(block1))
                                            {
                                                foundAllBlocks = false;
                                            }
                                        }
                                        else
                                        {
                                            // In relaxed mode a neighbour fails only when it is
                                            // unwalkable and also not a kraken spot.
                                            if (!block1.IsWalkable && !block1.krakenSpot)
                                            {
                                                foundAllBlocks = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foundAllBlocks = false;
                                    }
                                }

                                // Checked inside the loop: the first neighbour that fails ends the
                                // search here, and the spot is taken only once all of them pass.
                                foundPoint = foundAllBlocks;
                                if (!foundAllBlocks)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                if (tries >= 10)
                {
                    relax = true;
                    ringRadius = startBlock != null ? ringRadius + 20 : area.radius;
                }
                tries++;
            }


           // The jump happens between the dive and resurfacing, and the kraken then turns toward
           // the hero.
           transform.position = spot;
            move.LookAtHero();
       }
    }

    protected virtual void OnDownWater()
    {
        // The new spot is chosen before UpWater, so the kraken surfaces at that spot.
        FindNewSpot();
        kraken.move.UpWater();
    }

    protected bool CheckKrakenBlock(Block block)
    {
        if (!block.krakenSpot && block.IsWalkable)
        {
            // A block counts only if its screen position lies strictly inside the screen rectangle
            // of the main camera.
            Vector3 blockPoint = Camera.main.WorldToScreenPoint(block.position);

            if(blockPoint.x >0 && blockPoint.y >0 && blockPoint.x < Screen.width && blockPoint.y < Screen.height) {
                return true;
            }
        }       
        return false;
    }

    protected void Aim()
    {
        if (target != null)
        {
            kraken.arsenal.TargetFire();
        }
    }

    protected void Kick()
    {
        if (target != null)
        {
            kraken.arsenal.Kick();
        }
    }

    protected virtual void RegisterKrakenEvent(Kraken kraken)
    {
        kraken.move.onUnderWater += OnDownWater;
        kraken.move.onUpWater += OnUpWater;
    }
}
