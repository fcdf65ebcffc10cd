using UnityEngine;

/// <summary>
/// Holds the ship in a vortex while it lasts: ShipMove stops moving it. Reset lets it go and keeps
/// the component, which a ship prefab may carry disabled.
/// </summary>
public class VacuumFeature : ShipFeature
{
	public override void AddFeature()
	{
		move.AddVacuumEffect();
	}

	public void Reset()
	{
		move.RemoveVacuumEffect();
	}

	public override void RemoveFeature()
	{
		Reset();
		base.RemoveFeature();
	}
}
