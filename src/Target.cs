/*
 * Base for anything that can be hit. CheckHit reports whether a point and radius count as a hit,
 * via the overridable TargetCollider (true by default), together with the target's material.
 * Strike passes damage to onHit listeners only while CanBeHit is true.
 */
using UnityEngine;
using System;

public class Target : AObject
{

    public Transform entity;
    public MaterialType.Type material;
    protected bool bIsHumanControlled;
    public NewShip.ShipType type;
    public Health health;

    protected bool bCanBeHit = true;

    public event Action<float> onHit;

    public bool isHumanControlled
    {
        get { return bIsHumanControlled; }
        set { bIsHumanControlled = value; }
    }
    public bool isDead
    {
        get
        {
            // Without a Health component, the target counts as dead.
            if (health != null) return health.isDead;
            return true;
        }
    }

    public bool CanBeHit
    {
        get { return bCanBeHit;}
        set { bCanBeHit = value; }
    }

    public HitState CheckHit(Vector3 point, float radius)
    {
        HitState state = new HitState();
        state.got = TargetCollider(point, radius);
        state.material = material;
        return state;
    }

    public void Strike(float damage)
    {
        if (onHit != null && CanBeHit)
            onHit(damage);
    }

    protected virtual bool TargetCollider(Vector3 point, float radius) { return true; }
}

public class HitState
{
    public bool got;
    public MaterialType.Type material;
}
