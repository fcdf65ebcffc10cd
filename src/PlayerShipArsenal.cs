/*
 * Keeps the player's weapons in step with saved game state. Awake mounts each weapon from the
 * Game.arsenal flags, SaveAmmos and LoadAmmos copy ammo counts to and from Game.ammos, and
 * ReplenishAmmo resets the counts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PlayerShipArsenal : ShipArsenal
{	   
    void Awake()
	{
		Mount(false );
	}
	
	void Start () 
	{		
		ThreeFingerWeapon = weapons[2];
	}	
	
	
	public void Mount(bool recharge)
	{
		// Loops over Game.arsenal, so weapons must hold at least that many entries. A flag of 1
		// mounts the weapon.
		for( int i = 0; i < Game.arsenal.Count; i++)
		{
			if( weapons[i] != null)
				weapons[i].Mount(Game.arsenal[i] == 1, recharge );
		}
	}
	
	public void LoadAmmos()
	{
		// Starts at 2, so slots 0 and 1, which ReplenishAmmo makes endless, keep their ammo.
		for( int i = 2; i < weapons.Count; i++)
		{
			if( weapons[i] != null)
				if( i < Game.ammos.Count )
				weapons[i].SetAmmo( Game.ammos[i] );
		}
	}
	
	public void ResetUnlocked()
	{
		for(int i = 0; i < weapons.Count; i++)
		{
			if( WeaponsPurchased.IsLevelUnlocked( (WeaponType.Type)i ) )
			{
				weapons[i].UnlockWeapon();
			}
			else
			{
				weapons[i].LockWeapon();
			}
		}
	}

	public void ReplenishAmmo()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
			if( weapons[i] != null)
			{
	            weapons[i].ammo = 3;
    	        if (i == 1 || i == 0) weapons[i].ammo = -1; // if torpedo or canon set to endless
	            if (i == 12 || i == 13 || i == 14) weapons[i].ammo = 0;
			}
		}
    }  

	public void SaveAmmos()
	{
		List<int> ammos = new List<int>();
		for( int i = 0; i < weapons.Count; i++) // save all ammos
			ammos.Add(weapons[i].ammo );
		Game.ammos = ammos;
	}
} // PlayerShipArsenal
