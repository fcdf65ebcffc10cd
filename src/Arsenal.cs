/*
 * Holds a ship's weapons and fires them by index, gated by MayShoot and each weapon's readiness. A
 * shot raises onFire and then plays the weapon's effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Arsenal of ship
/// </summary>
public class Arsenal: AObject {
	public List<Weapon> weapons;

	protected bool MayShoot = true;

	public virtual void Fire(int weapon, float charge) {
		if (MayShoot && weapons[weapon].isReady) {
			weapons[weapon].Fire(charge);
			OnFire(weapons[weapon]);
		}
	}

	public virtual void Fire(int weapon) {
		if (MayShoot) {
			Fire(weapon, 1f);
		}
	}
	
	public event Action<Weapon> onFire;
	
	protected void OnFire(Weapon weapon)
	{
		if (MayShoot)
		{
			if (onFire != null)
				onFire(weapon);
			weapon.ShootEffects();
		}
	}

	/// <summary>
	/// Factors compound across calls: applying 0.5 twice leaves a quarter of the original cooldown.
	/// </summary>
	public void ChangeWeaponsCoolDown(float factor) {
		foreach(var weapon in weapons) {
			weapon.cooldown *= factor;
		}
	}
	
}
