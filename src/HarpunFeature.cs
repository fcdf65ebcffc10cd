using UnityEngine;

/// <summary>
/// The slowdown harpoon: shows the barrel anchored to the ship and halves its top speed while it
/// lasts.
/// </summary>
public class HarpunFeature : ShipFeature
{
	private float slowdown;

	public override void AddFeature()
	{
		view.ShowBarrelAnchor(true);
		slowdown = move.ChangeMaxSpeed(move.MaxSpeed * 0.5f - move.MaxSpeed);
	}

	public void HideBarrel()
	{
		view.ShowBarrelAnchor(false);
	}

	public override void RemoveFeature()
	{
		HideBarrel();
		move.ChangeMaxSpeed(-slowdown);
		base.RemoveFeature();
	}
}
