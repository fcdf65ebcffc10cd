using UnityEngine;

/// <summary>
/// Marks the hero for its lifetime; ShipLight pulses its light while the hero has one.
/// </summary>
public class DelayedShootFeature : ShipFeature
{
}
