/*
 * A mine barrel that detaches from its launcher, stays where it was dropped and never tests for
 * collisions itself. When GoDown fires, it marks itself dead and explodes, damaging each target
 * from InitTargets that lies within bubbleRadius and passes the hit check. Unlocking follows the
 * same purchase-plus-flag rule as the other special weapons.
 */
using UnityEngine;

public class MineBarrel : FartBomb 
{
	private const string MINEUNLOCK = "Mine_Unlock";
	
	protected override void InitMount()
	{
		// Clearing the parent keeps the barrel at its world position instead of following the ship
		// that dropped it.
		goTransform.parent = null;
		renderer.enabled = true;
		
		if (spawnEffect != null)
		{
			Utils.NewInstantiate(spawnEffect, spawnEffectLow, position, rotation);
		}
		SoundManager.PlayOnce(shotSound);
		
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}
	
	protected override void GoDown()
	{
		// Unity carries out Destroy(gameObject) at the end of the frame, so Explosion can still
		// read this transform afterwards.
		Destroy();
		Explosion();
	}
	
	public override bool bUnlocked
	{
		get
		{
			if (SecurePlayerPrefs.HasKey(MINEUNLOCK))
				return (SecurePlayerPrefs.GetInt(MINEUNLOCK) == 1);
			
			return false;
		}
		set
		{
			SecurePlayerPrefs.SetInt(MINEUNLOCK, value ? 1 : 0);
		}
	}
	
	public override bool isUnlocked()
	{
		if(WeaponsPurchased.IsBought(WeaponType.Type.MineBarrels))
			return true;
		else
			return false;
	}
	
	public override bool isLevelUnlocked()
	{
		return isUnlocked() && bUnlocked;
	}
	
	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.MineBarrels);
	}
	
	public override void UnlockWeapon()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.MineBarrels);
	}

	protected void Explosion()
	{
		if (explosionEffect != null)
		{
			Utils.NewInstantiate(explosionEffect, explosionEffectLow, position, Quaternion.identity);
		}
		SoundManager.PlayOnce(explosionSound);
		
		var targets = InitTargets();
		if (targets != null)
		{
			foreach (var target in targets)
			{
				var pos = target.transform.position;
				if (Utils.IsDistanceLow(pos, transform.position, bubbleRadius))
				{
					// The hit effect appears at the target's own position, not at the barrel.
					var p = target.position;
					var hitState = target.CheckHit(transform.position, bubbleRadius);					
					if (hitState.got)
					{
						target.Strike(hitList.GetByMaterialType(hitState.material).damage);
						var effect = hitList.GetByMaterialType(hitState.material).effect;
					    if (effect != null)
					        Instantiate(effect, p, Quaternion.identity);
					}
				}
			}
		}	
	}

	protected override void CheckCollision()
	{
	}

	protected override void Destroy()
	{
		dead = true;
		Destroy(gameObject);
	}
}
