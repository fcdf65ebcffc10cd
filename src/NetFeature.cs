using UnityEngine;

/// <summary>
/// Snares the ship in a net while it lasts, through ShipMove's net counter.
/// </summary>
public class NetFeature : ShipFeature
{
	public override void AddFeature()
	{
		move.AddNet();
	}

	public override void RemoveFeature()
	{
		move.RemoveNet();
		base.RemoveFeature();
	}
}
