/*
 * Central ship component that connects the sibling parts: move, health, physics, target, goods,
 * collision checker and view. It does this by subscribing its handlers to their events in Awake.
 * Movement events drive the view's tilt and trail, hits apply damage and effects, and health
 * changes either crash the ship or show damage, playing a low-health clip for the player. Destroy
 * runs OnDestroyed, then unsubscribes, then destroys the GameObject. Two flags record whether the
 * ship was hit and whether it picked up gold.
 */
using System;
using UnityEngine;

/**
 * Base Class for Ship Controllers so they can all be Controllable and have similar skeleton
 */
public class Ship : AObject
{
    bool HasStolen = false;
    bool IsPlayerhit = false;

    // For conditional UI accessing
    public NewShip.ShipType type = NewShip.ShipType.HERO;

    public ShipArsenal arsenal;
    public bool bIsPlayer;
    public CollisionChecker collisionChecker;
    public ShipDifficulty difficulty;
    public ShipGoods goods;
    public Health health;
    public MaterialType.Type materialType;
    public ShipMove move;
    public Action<Ship> onDestroyed;
    public ShipPhysics physics;
    public Scores scores;
    public ShipTarget target;
    public ShipView view;
    public UnityEngine.GameObject hitParticle;
    public UnityEngine.GameObject hitParticleLow;
    public SoundManager.Clip hitSound;


    ShipLight shipLight;

    public bool LeaveNothing
    {
        get;
        set;
    }

    /// <summary>
    /// Returns the same reference as target.
    /// </summary>
    public ShipTarget heroTarget
    {
        get
        {
            return target != null ? target : null;
        }        
    }

    /// <summary>
    /// RegisterEvents dereferences move, view, collisionChecker, health, physics, target and goods,
    /// so all of them must be assigned before Awake runs.
    /// </summary>
    void Awake()
    {
        RegisterEvents();
        LeaveNothing = false;
    }

    /// <summary>
    /// OnDestroyed runs first, while every part is still intact. Destroy(gameObject) calls Unity's
    /// Object.Destroy overload, not this method, and the removal takes effect at the end of the
    /// frame.
    /// </summary>
    public void Destroy()
    {
        OnDestroyed();
        UnRegisterEvents();
        Destroy(gameObject);
    }

    protected virtual void OnDestroyed()
    {
        if (view.ShipPoint != null)
        {
            HUDController.current.shipPoints.OnShipDestroy(view.ShipPoint);
        }

        // Scores are awarded only when the ship actually died, not when it is removed for another
        // reason.
        if (scores != null && health.isDead)
        {
            scores.SetScores();
        }

        if (onDestroyed != null)
            onDestroyed(this);

        // Setting LeaveNothing before Destroy suppresses the gold and bonus drops.
        if(LeaveNothing == false)
        {
            goods.LeaveGold();
            goods.LeaveBonus();
        }
    }

    /// <summary>
    /// Only the rotation delta reaches the view, and ShipView keeps only its y component.
    /// </summary>
    protected void OnMoving(Vector3 deltaPos, Vector3 deltaRot)
    {
        view.deltaAngle = deltaRot;
    }

    protected void OnMoveEnded()
    {
        view.deltaAngle = Vector3.zero;
        move.Stop();
    }

    protected void OnFreeze(bool arg)
    {
        view.ShowFreeze(arg);
    }

    /// <summary>
    /// A ship that is staying in place but still displaced keeps its trail, and a zero displacement
    /// hides it.
    /// </summary>
    protected void OnStaying(Vector3 deltaPos)
    {
        view.deltaAngle = Vector3.zero;
        if (deltaPos == Vector3.zero)
        {
            view.HideTrail();
        }
        else
        {
            view.ShowTrail();
        }
    }
    protected void OnCollide(Ship target, float force)
    {
        // Pushes the other ship along this ship's forward direction, scaled by this ship's current
        // speed and the collision force. This ship's own motion is not changed here.
        target.move.Impulse = forward * move.CurrentSpeed * force;
    }

    // exchange of obstacle with the ship
    public void OnObstacle(Vector3 dir, float force)
    {
        // Replaces any current impulse with one of length force along dir.
        move.Impulse = force * dir.normalized;
    }

    protected void OnHit(float damage)
    {
        health.Damage(damage);

        if(hitParticle != null)
        {
            Utils.NewInstantiate(hitParticle, hitParticleLow, position, Quaternion.identity);
        }

        SoundManager.PlayOnce(hitSound);

        // This flag is never cleared in this class, so IsPlayerHit stays true after the first hit.
        IsPlayerhit = true;

        if ( shipLight != null)
        {
            shipLight.FlashRed();
        }
    }

    public bool IsPlayerHit()
    {
        return IsPlayerhit;
    }

    protected void OnHealthChanged(float healthState, float delta)
    {
        if (health.isDead)
        {
            view.ShowCrash(position);
            Destroy();
        }
        else
        {
            view.ShowDamage(healthState);

            if (bIsPlayer == true)
            {
                // a low health sound
                if (health.current < (health.maxHealth * 10) /100)
                {
                    var rnd = new System.Random();
                    int lowHealthClip = rnd.Next(2);
                    if (lowHealthClip == 0)
                    {
                        SoundManager.PlayOnce(SoundManager.Clip.LowHP1);
                    }
                    else
                    {
                        SoundManager.PlayOnce(SoundManager.Clip.LowHP2);
                    }             
                }
            }
        }
    }

    protected void OnGold()
    {
        view.ShowGold();
        // Set by the goods onGold event and read through HasStolenGold.
        HasStolen = true;
    }

    protected void OnStealGold()
    {
        view.ShowStealGold();
    }

    public bool HasStolenGold()
    {
        return HasStolen;
    }

    /// <summary>
    /// Called by the player's ShipLight so that OnHit can flash it red.
    /// </summary>
    public void AssignLight( ShipLight light )
    {
        shipLight = light;
    }

    void RegisterEvents()
    {
        move.onMoveStarted += view.ShowTrail;
        move.onMoving += OnMoving;
        // CheckCollide shares onMoving with OnMoving, so collisions are checked on every movement
        // step.
        move.onMoving += collisionChecker.CheckCollide;
        move.onMoveEnded += OnMoveEnded;
        move.onStaying += OnStaying;
        move.onFreeze += OnFreeze;
        health.onChanged += OnHealthChanged;
        physics.onCollide += OnCollide;
        target.onHit += OnHit;
        goods.onGold += OnGold;
        collisionChecker.onObstacle += OnObstacle;
    }
    void UnRegisterEvents()
    {

        // Each -= mirrors a += in RegisterEvents, including a fresh delegate for view.ShowTrail,
        // which compares equal to the original.
        move.onMoveStarted -= view.ShowTrail;
        move.onMoving -= OnMoving;
        move.onMoving -= collisionChecker.CheckCollide;
        move.onMoveEnded -= OnMoveEnded;
        move.onStaying -= OnStaying;
        move.onFreeze -= OnFreeze;
        health.onChanged -= OnHealthChanged;
        physics.onCollide -= OnCollide;
        target.onHit -= OnHit;
        goods.onGold -= OnGold;
        collisionChecker.onObstacle -= OnObstacle;
    }

    public void DisableMove()
    {
        move.DisableMove();
    }

    public void EnableMove()
    {
        move.EnableMove();
    }

    public void DisableShoot()
    {
        arsenal.DisableShoot();
    }

    public void EnableShoot()
    {
        arsenal.EnableShoot();
    }
}
