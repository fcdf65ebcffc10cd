/*
 * Forwards every OnShipStay callback to onCollide subscribers, passing the ship and the configured
 * force.
 */
using UnityEngine;

[RequireComponent(typeof(Kraken))]
public class KrakenPhysics : TriggerWelvitor {
    public event System.Action<Ship, float> onCollide;

    public float force = 10;

    protected override void OnShipStay(Ship target) {
        if (onCollide != null) {
            onCollide(target, force);
        }
    }
}
