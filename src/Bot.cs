/*
 * Base bot component. It counts frames, runs a per-frame step and a slower behaviour step, and
 * takes the hero ship as its target through the scenario's hero-spawned event.
 */
using UnityEngine;

public class Bot : AObject
{
    public float aimRange = 80;
    public Interval aimDelta;
    public int behaviourDelay = 20;
    protected GoldChest goldChest;
    public float lookingDelta = 15;
    protected int tick;
    public Ship target;

    /// <summary>
    /// Aims lookingDelta units ahead of the target's heading, or at the player spawner when there
    /// is no target.
    /// </summary>
    protected Vector3 PlayerTarget
    {
        get
        {
            return target != null ? target.position + target.forward * lookingDelta : World.current.playerSpawner.position;
        }
    }


    void Update()
    {
        tick++;
        // With behaviourDelay 20 the behaviour step runs on frames 20, 40 and 60; the delay must
        // not be zero.
        if (tick%behaviourDelay == 0)
        {
            UpdateBehaviour();
        }
        OnFixedUpdate();
    }


    public virtual void Init(Ship target, GoldChest goldChest)
    {
        if (target != null)
        {
            TargetInit(target);
        }
        this.goldChest = goldChest;
        RegisterEvents();
    }


    protected virtual void OnFixedUpdate()
    {
    }
    
    protected virtual void UpdateBehaviour()
    {

    }

    public virtual void UpdateTarget()
    {
    }


    protected void TargetInit(Ship arg)
    {
        target = arg;
    }

    protected virtual void RegisterEvents()
    {
        Scenario.current.onHeroSpawned += TargetInit;
    }

    protected void UnregisterEvents()
    {
        Scenario.current.onHeroSpawned -= TargetInit;
    }

}
