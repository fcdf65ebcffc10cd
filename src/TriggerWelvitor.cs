/*
 * Base class for proximity triggers. Every checkDelay frames it scans all ships from
 * World.GetShips against checkRadius around this object. It calls OnShipEnter, OnShipStay or
 * OnShipExit as a ship comes into, stays in or leaves range. The collisions list holds the ships
 * currently in range. Subclasses override these hooks, along with AwakeTrigger, UpdateBehaviour
 * and RegisterShipEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerWelvitor : AObject
{
    protected List<Ship> collisions = new List<Ship>();

    protected List<Ship> ships
    {
        get
        {
            return World.GetShips();
        }
    }
    public float checkRadius = 15f;
    public int checkDelay = 10;

    void Awake()
    {
        RegisterShipEvent();
        AwakeTrigger();
    }

    protected virtual void AwakeTrigger() { }

    int tick;
    void Update()
    {
        // The first frame checks, because tick starts at 0. With checkDelay 10, frames 0, 10, 20
        // and so on check. A checkDelay of 0 throws DivideByZeroException.
        if (tick++ % checkDelay == 0)
            CheckCollision();
        UpdateBehaviour();
    }

    protected virtual void UpdateBehaviour() { }

    protected void CheckCollision()
    {
        foreach(Ship ship in ships)
        {
            // Skips this object itself when the trigger is also one of the world's ships.
            if (ship.gameObject != gameObject)
                if (Utils.IsDistanceLow(ship.position, position, checkRadius))
                {
                    if (collisions.Contains(ship))
                    {
                        OnShipStay(ship);
                    }
                    else
                    {
                        // OnShipEnter runs before the ship is added, so the collisions list does
                        // not yet contain it inside that hook.
                        OnShipEnter(ship);
                        collisions.Add(ship);
                    }
                }
                else if (collisions.Contains(ship))
                {
                    OnShipExit(ship);
                    collisions.Remove(ship);
                }
        }
    }

    protected virtual void OnShipEnter(Ship target) { }
    protected virtual void OnShipStay(Ship target) { }
    protected virtual void OnShipExit(Ship target) { }

    protected virtual void RegisterShipEvent() { }
}
