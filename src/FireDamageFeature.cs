using UnityEngine;

/// <summary>
/// Burns the ship while it lasts: damage per second goes straight to its Health, so a ship that
/// burns down dies as from a hit.
/// </summary>
public class FireDamageFeature : ShipFeature
{
	public float damage = 10f;

	protected override void Update()
	{
		GetComponent<Health>().Damage(damage * Time.deltaTime);
		base.Update();
	}
}
