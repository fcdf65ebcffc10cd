using UnityEngine;

/// <summary>
/// Holds the ship still while it lasts; ShipMove's freeze counter lets several freezes overlap, and
/// its onFreeze shows the ice through ShipView.ShowFreeze.
/// </summary>
public class FreezeFeature : ShipFeature
{
	public override void AddFeature()
	{
		move.AddFreeze();
	}

	public override void RemoveFeature()
	{
		move.RemoveFreeze();
		base.RemoveFeature();
	}
}
