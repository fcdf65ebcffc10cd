/*
 * A mortar shell that, each frame, collects ship targets from the map blocks around it and hits
 * the first one if its hit check at radius 30 succeeds. Its Explosion is empty, so no effect is
 * spawned through that path.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mortar : Cannonball 
{
	private const string MORTARUNLOCK = "Mortar_Unlock";
	
	public float damageRadius = 10;

	protected override void Init()
	{
		base.Init();
		
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}
	
	protected override void CheckCollision()
	{
		var targets = InitTargets();
		// No check runs once the shell is dead.
		if (targets.Count > 0 && !dead)
		{
			var target = targets[0];
			var p = position;
			var hitState = target.CheckHit(p, 30);
			if (hitState.got)
				Implement(target, hitState, p);
		}
	}
	
	public override bool bUnlocked
	{
		get
		{
			if (SecurePlayerPrefs.HasKey(MORTARUNLOCK))
				return (SecurePlayerPrefs.GetInt(MORTARUNLOCK) == 1);
			
			return false;
		}
		set
		{
			SecurePlayerPrefs.SetInt(MORTARUNLOCK, value ? 1 : 0);
		}
	}
	
	public override bool isUnlocked()
	{
		if(WeaponsPurchased.IsBought(WeaponType.Type.Mortar))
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
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.Mortar);
	}
	
	public override void UnlockWeapon()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.Mortar);
	}

	protected virtual List<Target> InitTargets()
	{
		float gap = Map.BLOCK_SIZE;
		// rad is damageRadius in whole blocks, at least one; with a block size of 5 and a
		// damageRadius of 10, rad is 2 and range is 10, and the loops sample a 5 by 5 grid of
		// points.
		int rad = Mathf.RoundToInt(damageRadius / gap);
		if (rad == 0)
			rad = 1;
		float range = gap * rad;
		var list = new List<Target>();
		for (float x = position.x - range; x <= position.x + range; x += gap)
		for (float z = position.z - range; z <= position.z + range; z += gap)
		{
			var pos = new Vector3(x, 0, z);
			var block = Map.current.GetBlock(pos);
			// Skips the launching ship, targets already hit, targets already found from
			// neighbouring samples and, below, ground blocks.
			if (block != null && block.target != null && block.target != parentTarget && !hitTargets.Contains(block.target) && !list.Contains(block.target))
			{
				if (block.target.material != MaterialType.Type.Ground)
					list.Add(block.target);
			}
		}
		return list;
	}

	protected override void Explosion(GameObject effect)
	{
	}
}
