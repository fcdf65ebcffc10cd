/*
 * When a ship enters the trigger, raises onCollide with force scaled by how far ahead of forward
 * the ship lies.
 */
using UnityEngine;

using System;

public class ShipPhysics : TriggerWelvitor
{
    public event Action<Ship, float> onCollide = null;

    public float force = 1f;

    protected override void OnShipEnter(Ship target)
    {
        float relation = Vector3.Dot((target.position - position).normalized, forward);

        // A dot product of exactly zero, meaning the ship is straight abeam, counts as full force.
        if (relation == 0)
        {
            relation = 1f;
        }

        if (onCollide != null)
        {
            onCollide(target, force * relation);
        }
    }
}
