/*
 * Fires a ship's inherited weapons list in several modes: aimed fire at a target, wild fire, and
 * charged fire from two special slots and a three-finger slot. Every shot that goes off is passed
 * to OnFire. All modes except the Renderer overload are gated by MayShoot, which DisableShoot and
 * EnableShoot toggle. Slots are chosen by weapon type, and the type's integer value serves as the
 * index into weapons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShipArsenal : Arsenal
{
    public event Action<Weapon, WeaponType.Type, Weapon, WeaponType.Type> onSWChanged;
	
	WeaponType.Type ActiveWeaponType1;	
	WeaponType.Type ActiveWeaponType2;
	protected Weapon ThreeFingerWeapon = null;
 
    public Weapon activeSpecialWeapon1;
    public Weapon activeSpecialWeapon2;
	
	
    void Start()
    {
    }
    /// <summary>
    /// Fires each ready weapon whose forward ray meets the target ship's target shape. Weapons not
    /// pointed at the target stay ready.
    /// </summary>
    public void TargetFire(Ship target)
    {
		if (MayShoot)
        foreach (Weapon weapon in weapons)
        {
            if (weapon.isReady)
                if (target.target.Contains(new Ray(weapon.position, weapon.forward)))
                {
                    weapon.Fire(1.0f);
                    OnFire(weapon);
                }
        }
    }

    /// <summary>
    /// Checks each ray against the renderer's world bounding box and fires without consulting
    /// MayShoot.
    /// </summary>
    public void TargetFire(Renderer rend)
    {
        foreach (Weapon weapon in weapons)
        {
            if (weapon.isReady)
            {
                Debug.DrawLine(weapon.position,
                    weapon.forward * 10.0f);
                if (rend.bounds.IntersectRay(
                    new Ray(weapon.position, weapon.forward * 10.0f)) )
                {
                    weapon.Fire(1.0f);
                    OnFire(weapon);
                }
            }
        }
    }
	
	public void TargetFire(ShipTarget target)
    {
		if (MayShoot)
	        foreach (Weapon weapon in weapons)
	        {
	            if (weapon.isReady)
	                if (target.Contains(new Ray(weapon.position, weapon.forward)))
	                {
	                    weapon.Fire(1.0f);
	                    OnFire(weapon);
	                }
	        }
    }

    public void WildFire()
    {
		if (MayShoot)
			foreach (Weapon weapon in weapons)
			{
				if (weapon.isReady)
				{				
					weapon.Fire(1.0f);
					OnFire(weapon);
				}
			}
    }

    public void SpecialFire(float charge)
    { 
		if (MayShoot)
		if (activeSpecialWeapon1 != null)
        if (activeSpecialWeapon1.Fire(charge))
        {
            OnFire(activeSpecialWeapon1);
        }
    }

    public void SpecialFire2(float charge)
    {
		if (MayShoot)
		if (activeSpecialWeapon2 != null)
        if (activeSpecialWeapon2.Fire(charge))
        {
            OnFire(activeSpecialWeapon2);
        }
    }
	
	public void SpecialFire3Finger(float charge)
    {
		if (MayShoot)
        if( ThreeFingerWeapon != null )
		if (ThreeFingerWeapon.Fire(charge))
        {
            OnFire(ThreeFingerWeapon);
        }
    }
	
	/// <summary>
	/// Fills slot 1 with the chosen type and slot 2 with the type that GetWeaponTypeFromSet pairs
	/// with it. Only the first type is checked against the list size.
	/// </summary>
	public void SetActiveWeapon1( WeaponType.Type type )
	{
		if( (int)type < weapons.Count )
		{
			activeSpecialWeapon1 = weapons[ (int)type ];
			activeSpecialWeapon2 = weapons[ (int)WeaponType.GetWeaponTypeFromSet( type ) ];			
		}
	}
	public void SetThreeFingerWeapon( WeaponType.Type type )
	{
		if( (int)type < weapons.Count )
		{
			ThreeFingerWeapon = weapons[(int)type];						
		}
	}
    /// <summary>
    /// Adds ammo to one random mounted weapon that isn't endless (-1) and returns that weapon's
    /// index in weapons. It returns 0 when no weapon qualifies.
    /// </summary>
    public int AmmoFeatures(int count)
    {
        int slot =0;
        List<Weapon> weaps = new List<Weapon>();
        foreach (Weapon weapon in weapons)
        {
            if (weapon.isMount && weapon.ammo != -1)
                weaps.Add(weapon);
        }
        if (weaps.Count > 0)
        {
			int pick = UnityEngine.Random.Range(0, weaps.Count);
            if (weaps[pick] != null)
            {
                weaps[pick].AddAmmo(count);
                slot = weapons.IndexOf(weaps[pick]);
            }
            
        }
        return slot;
    }
    /// <summary>
    /// Subscribers are notified before the stored active types change.
    /// </summary>
    protected void OnSWChanged(Weapon weapon, WeaponType.Type type, Weapon weapon2, WeaponType.Type type2)
    {
        if (onSWChanged != null)
        {
            onSWChanged(weapon, type, weapon2, type2);
        }
		
		ActiveWeaponType1 = type;
		ActiveWeaponType2 = type2;
    }

    /// <summary>
    /// Slots 2 and 4 always end one above their previous count, and slots 0 and 1 end endless, so
    /// weapons needs at least five entries. For example, with ammoNr 5, slot 2 holding 3 and set 1
    /// not unlocked, every weapon is set to 5 and then slot 2 becomes 4.
    /// </summary>
    public void SetAmmoToAllWeapons(int ammoNr)
    {
		int ammoTemp = weapons[2].ammo;
		int ammoTemp2 = weapons[4].ammo;
		
        foreach (Weapon weapon in weapons)
        {
            if (!WeaponsPurchased.IsSet1RealUnlocked())
			{
                weapon.ammo = ammoNr;
			}
			else
			{
				weapon.AddAmmo(1 );
			}
		
		}
		weapons[2].ammo = ammoTemp+1;
		weapons[4].ammo = ammoTemp2+1;
		
        weapons[1].ammo = -1; //torpedoes and canon get infinite ammo 
        weapons[0].ammo = -1;
		
    }

	public void DisableShoot()
	{
		MayShoot = false;
	}
	
	public void EnableShoot()
	{
		MayShoot = true;
	}
}
