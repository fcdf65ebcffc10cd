/*
 * Cluster shell that flies like a Cannonball but bursts on a timer instead of at the surface. Init
 * starts the countdown, CheckGoDown runs it, and GoDown spawns subWeapon at the burst point.
 * Unlock state combines a stored flag with the purchase record.
 */
using UnityEngine;
using System.Collections.Generic;

public class Clasterball : Cannonball
{
	private const string CLUSTERUNLOCK = "ClusterBomb_Unlock";
	
	public GameObject subWeapon;
	
	private float timer;
	
	public float explosionTime = 0.75f;
	
	public float damageRadius = 10f;
	
	public override bool bUnlocked { get {
			// True only when the stored key exists and holds 1.
			return SecurePlayerPrefs.HasKey(CLUSTERUNLOCK) ? (SecurePlayerPrefs.GetInt(CLUSTERUNLOCK) == 1 ? true : false) : false;
		} 
		set {
			SecurePlayerPrefs.SetInt(CLUSTERUNLOCK, value ? 1 : 0);
		}
	}
	
	public override bool isUnlocked(){
		return WeaponsPurchased.IsBought(WeaponType.Type.ClusterBomb) ? true : false;
	}
	public override bool isLevelUnlocked ()
	{
		// Requires both the purchase and the flag that UnlockWeapon sets.
		return isUnlocked() && bUnlocked;
	}
	
	public override void UnlockWeapon ()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.ClusterBomb);
	}
	
	public override bool isBought(){
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.ClusterBomb);
	}
	
	protected override void Init()
	{
		base.Init();
		
		timer = explosionTime;
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}
	
	protected override void CheckGoDown(float deltaTime)
	{
		timer -= deltaTime;
		
		// With the default 0.75, the burst comes 0.75 seconds after launch at whatever height the
		// shell has; the object is then deactivated.
		if (timer < 0) {
			GoDown();
			
			gameObject.SetActiveRecursively(false);
		}
	}	
	
	protected virtual List<Target> InitTargets()
	{
		float delta = Map.BLOCK_SIZE;
		
		// With a block size of 5 and a radius of 10, count is 2, so the scan covers a 5 by 5 grid
		// of points from -10 to +10 on each axis. Count is never below 1.
		int count = Mathf.RoundToInt(damageRadius / delta);
			
		if (count == 0)
			count = 1;
		
		float radius = delta * count;
		
		List<Target> targetList = new List<Target>();
		
		for (float i = position.x - radius; i <= position.x + radius; i += delta) {
			
			for (float j = position.z - radius; j <= position.z + radius; j += delta) {
				
				Vector3 pos = new Vector3(i, 0, j);
			
				Block block = Map.current.GetBlock(pos);
				
				// Skips the shooter, targets already hit, duplicates and ground.
				if (block != null && 
					 block.target != null && 
					 block.target != parentTarget &&
					 !hitTargets.Contains(block.target) &&
					 !targetList.Contains(block.target) &&
					 block.target.material != MaterialType.Type.Ground) {
					targetList.Add(block.target);
				}
			}
		}
		
		return targetList;
	}
	
	protected override void GoDown()
	{
		if (dieEffect != null) {
			Utils.NewInstantiate(dieEffect, dieEffectLow, position, Quaternion.identity);
		}
		
		// Aligns the facing with the last step before the sub-weapon is spawned with rotation.
		UpdateDirection();
		
		if (subWeapon != null) {
			Instantiate(subWeapon, position, rotation);
		}
		
		SoundManager.PlayOnce(dieSound);
		
		Destroy();
	}
}
