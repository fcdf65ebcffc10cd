/*
 * Keeps weapon ownership in SecurePlayerPrefs as integer flags, where 1 means set. Each weapon has
 * three flags: a buy flag read by IsBought, a level flag read by IsLevelUnlocked, and a real flag
 * read by IsRealUnlocked. One more flag covers the whole first set of homing rockets, harpoon and
 * human catapult. Purchase and unlock methods write 1 and the lock methods write 0, so the order
 * of calls decides what a player keeps. TempUnlockWeapon sets no real flag, so LockAllSets can
 * take its grants back.
 */
using UnityEngine;
public class  WeaponsPurchased {
	/// <summary>
	/// Set-wide real flag. LockAllSets uses it alone to decide whether the first set's buy and
	/// level flags survive.
	/// </summary>
	const string REALUNLOCKSET1="real unlocked set 1";
	
	/// <summary>
	/// Level flags are read by IsLevelUnlocked. LockAllSets clears them only while chapter progress
	/// is below a per-weapon threshold.
	/// </summary>
	const string HOMINGLEVELUNLOCK="Homing level unlock";
	const string HUMANLEVELUNLOCK="Human level unlock";
	const string FARTBOMBLEVELUNLOCK="Fartbomb level unlock";
	const string MINELEVELUNLOCK="Mine level unlock";
	const string HARPOONLEVELUNLOCK="Harpoon level unlock";
	const string NETLEVELUNLOCK="Net level unlock";
	const string CLUSTERLEVELUNLOCK="Cluster level unlock";
	const string MORTARLEVELUNLOCK="Mortar level unlock";
	const string TURRETLEVELUNLOCK="Turret level unlock";
	const string VORTEXLEVELUNLOCK="Vortex level unlock";
	
	
	
	/// <summary>
	/// Buy flags are read by IsBought and, through it, by IsSet1Purchased and
	/// IsThereSomethingLeftToBuy.
	/// </summary>
	const string HOMINGBUYUNLOCK="Homing buy unlock";
	const string HUMANBUYUNLOCK="Human buy unlock";
	const string FARTBOMBBUYUNLOCK="Fartbomb buy unlock";
	const string MINEBUYUNLOCK="Mine buy unlock";
	const string HARPOONBUYUNLOCK="Harpoon buy unlock";
	const string NETBUYUNLOCK="Net buy unlock";
	const string CLUSTERBUYUNLOCK="Cluster buy unlock";
	const string MORTARBUYUNLOCK="Mortar buy unlock";
	const string TURRETBUYUNLOCK="Turret buy unlock";
	const string VORTEXBUYUNLOCK="Vortex buy unlock";


	/// <summary>
	/// Real flags are written by BuySet1, BuyWeapon and UnlockAllSets. LockAllSets checks them to
	/// decide whether a weapon keeps its other flags.
	/// </summary>
	const string HOMINGREALUNLOCK="Homing real unlock";
	const string HUMANREALUNLOCK="Human real unlock";
	const string FARTBOMBREALUNLOCK="Fartbomb real unlock";
	const string MINEREALUNLOCK="Mine real unlock";
	const string HARPOONREALUNLOCK="Harpoon real unlock";
	const string NETREALUNLOCK="Net real unlock";
	const string CLUSTERREALUNLOCK="Cluster real unlock";
	const string MORTARREALUNLOCK="Mortar real unlock";
	const string TURRETREALUNLOCK="Turret real unlock";
	const string VORTEXREALUNLOCK="Vortex real unlock";
	public WeaponsPurchased()
	{
	}
	/// <summary>
	/// True only when the set flag exists and holds 1; a missing key counts as locked.
	/// </summary>
	public static bool IsSet1RealUnlocked()
	{
		if(SecurePlayerPrefs.HasKey(REALUNLOCKSET1))
		{
			if(SecurePlayerPrefs.GetInt(REALUNLOCKSET1) == 1)//1 is True
				return true;
		}
		return false;
	}

	/// <summary>
	/// Maps the type to its real flag and returns true only for a stored 1; a missing key gives
	/// false.
	/// </summary>
	public static bool IsRealUnlocked(WeaponType.Type wpnType)
	{
		string weapon=string.Empty;
		switch(wpnType)
		{
		case WeaponType.Type.HomingRockets:
			weapon=HOMINGREALUNLOCK;
			break;
		case WeaponType.Type.Mortar:
			weapon=MORTARREALUNLOCK;
			break;
		case WeaponType.Type.MineBarrels:
			weapon=MINEREALUNLOCK;
			break;
		case WeaponType.Type.ClusterBomb:
			weapon=CLUSTERREALUNLOCK;
			break;
		case WeaponType.Type.SlowdownHarpoon:
			weapon=HARPOONREALUNLOCK;
			break;
		case WeaponType.Type.HumanCatapult:
			weapon=HUMANREALUNLOCK;
			break;
		case WeaponType.Type.FartBomb:
			weapon=FARTBOMBREALUNLOCK;
			break;
		case WeaponType.Type.TheNet:
			weapon=NETREALUNLOCK;
			break;
		case WeaponType.Type.FloatingTurret:
			weapon=TURRETREALUNLOCK;
			break;
		case WeaponType.Type.VortexMine:
			weapon=VORTEXREALUNLOCK;
			break;
		}
		if(SecurePlayerPrefs.HasKey(weapon))
		{
			return SecurePlayerPrefs.GetInt(weapon)==1;
		}
		else
			return false;
	}
	/// <summary>
	/// True while any buy flag checked here is unset. Homing, harpoon and human catapult count only
	/// as a whole through IsSet1Purchased. For example, owning homing and harpoon but not the
	/// catapult keeps the result true even if all seven other weapons are bought.
	/// </summary>
	public static bool IsThereSomethingLeftToBuy()
	{
		 return	!IsSet1Purchased()||
			!IsBought(WeaponType.Type.TheNet)||
				!IsBought(WeaponType.Type.ClusterBomb)||
				!IsBought(WeaponType.Type.FartBomb)||
				!IsBought(WeaponType.Type.Mortar)||
				!IsBought(WeaponType.Type.MineBarrels)||
				!IsBought(WeaponType.Type.FloatingTurret)||
				!IsBought(WeaponType.Type.VortexMine);
	}
	/// <summary>
	/// Writes 0 to the set flag and every buy flag, but leaves level flags and per-weapon real
	/// flags as they were. A later LockAllSets then treats the first set as not owned, while other
	/// weapons keep their real flags.
	/// </summary>
	public static void LockWeaponsAgain()
	{
		Debug.LogError("LockWeaponsAgain");
		
		SecurePlayerPrefs.SetInt(REALUNLOCKSET1, 0);
		SecurePlayerPrefs.SetInt(HOMINGBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(HUMANBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(NETBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(HARPOONBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(MORTARBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(FARTBOMBBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(CLUSTERBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(MINEBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(TURRETBUYUNLOCK, 0);
		SecurePlayerPrefs.SetInt(VORTEXBUYUNLOCK, 0);
	}
	/// <summary>
	/// Reports the default set as owned in every case, with no stored flag behind it.
	/// </summary>
	public static bool IsDefaultSetPurchased()
	{
		return true;
	}

	/// <summary>
	/// Maps the type to its buy flag and is true only when that flag holds 1. A type with no case
	/// here, such as LeftCannon, leaves weapon empty and takes the final branch.
	/// </summary>
	public static bool IsBought(WeaponType.Type wpnType)
	{
		string weapon=string.Empty;
		switch(wpnType)
		{
		case WeaponType.Type.HomingRockets:
			weapon=HOMINGBUYUNLOCK;
			break;
		case WeaponType.Type.Mortar:
			weapon=MORTARBUYUNLOCK;
			break;
		case WeaponType.Type.MineBarrels:
			weapon=MINEBUYUNLOCK;
			break;
		case WeaponType.Type.ClusterBomb:
			weapon=CLUSTERBUYUNLOCK;
			break;
		case WeaponType.Type.SlowdownHarpoon:
			weapon=HARPOONBUYUNLOCK;
			break;
		case WeaponType.Type.HumanCatapult:
			weapon=HUMANBUYUNLOCK;
			break;
		case WeaponType.Type.FartBomb:
			weapon=FARTBOMBBUYUNLOCK;
			break;
		case WeaponType.Type.TheNet:
			weapon=NETBUYUNLOCK;
			break;
		case WeaponType.Type.FloatingTurret:
			weapon=TURRETBUYUNLOCK;
			break;
		case WeaponType.Type.VortexMine:
			weapon=VORTEXBUYUNLOCK;
			break;
		}
		if(weapon!=string.Empty)
		{
			if(SecurePlayerPrefs.HasKey(weapon))
			{
				if(SecurePlayerPrefs.GetInt(weapon)==1)//1 is True
					return true;
				else
					return false;
			}
			else
				return false;//none created so false
		}
		else
			return true;//unknown weapon type so true
	}

	/// <summary>
	/// All three first-set buy flags must hold 1. The separate set flag is not consulted here.
	/// </summary>
	public static bool IsSet1Purchased()
	{
		return IsBought(WeaponType.Type.HomingRockets)&&
			   IsBought(WeaponType.Type.SlowdownHarpoon)&&
			   IsBought(WeaponType.Type.HumanCatapult);
	}
	
	public static void CloseStore(InAppPurchase store, LoadingPurchases.Message msg)
	{	
		store.Close();
	}
	/// <summary>
	/// Writes the buy and real flags of the three first-set weapons and the set flag, but no level
	/// flags. IsLevelUnlocked for these three still depends on LevelUnlockWeapon, TempUnlockWeapon,
	/// BuyWeapon or UnlockAllSets.
	/// </summary>
	public static void BuySet1()
	{
		SecurePlayerPrefs.SetInt(HOMINGBUYUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HARPOONBUYUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HUMANBUYUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HOMINGREALUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HARPOONREALUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HUMANREALUNLOCK, 1);
		SecurePlayerPrefs.SetInt(REALUNLOCKSET1,1);
	}
	
	/// <summary>
	/// Writes all three flags for one weapon; a type with no case leaves weaponBuy empty and
	/// nothing is written. For homing, harpoon or the catapult this sets the weapon's own real flag
	/// but not the set flag, and LockAllSets checks only the set flag for those three.
	/// </summary>
	public static void BuyWeapon(WeaponType.Type wpnType)
	{
		string weaponBuy=string.Empty;
		string weaponReal=string.Empty;
		string weaponLevel=string.Empty;
		switch(wpnType)
		{
		case WeaponType.Type.FartBomb:
			weaponBuy=FARTBOMBBUYUNLOCK;
			weaponReal=FARTBOMBREALUNLOCK;
			weaponLevel=FARTBOMBLEVELUNLOCK;
			break;
		case WeaponType.Type.HomingRockets:
			weaponBuy=HOMINGBUYUNLOCK;
			weaponReal=HOMINGREALUNLOCK;	
			weaponLevel=HOMINGLEVELUNLOCK;
			break;
		case WeaponType.Type.TheNet:
			weaponBuy=NETBUYUNLOCK;
			weaponReal=NETREALUNLOCK;
			weaponLevel=NETLEVELUNLOCK;
			break;
		case WeaponType.Type.ClusterBomb:
			weaponBuy=CLUSTERBUYUNLOCK;
			weaponReal=CLUSTERREALUNLOCK;
			weaponLevel=CLUSTERLEVELUNLOCK;
			break;
		case WeaponType.Type.HumanCatapult:
			weaponBuy=HUMANBUYUNLOCK;
			weaponReal=HUMANREALUNLOCK;		
			weaponLevel=HUMANLEVELUNLOCK;
			break;
		case WeaponType.Type.MineBarrels:
			weaponBuy=MINEBUYUNLOCK;
			weaponReal=MINEREALUNLOCK;
			weaponLevel=MINELEVELUNLOCK;
			break;
		case WeaponType.Type.SlowdownHarpoon:
			weaponBuy=HARPOONBUYUNLOCK;
			weaponReal=HARPOONREALUNLOCK;
			weaponLevel=HARPOONLEVELUNLOCK;
			break;
		case WeaponType.Type.Mortar:
			weaponBuy=MORTARBUYUNLOCK;
			weaponReal=MORTARREALUNLOCK;
			weaponLevel=MORTARLEVELUNLOCK;
			break;

		case WeaponType.Type.FloatingTurret:
			weaponBuy=TURRETBUYUNLOCK;
			weaponReal=TURRETREALUNLOCK;
			weaponLevel=TURRETLEVELUNLOCK;
			break;
		case WeaponType.Type.VortexMine:
			weaponBuy=VORTEXBUYUNLOCK;
			weaponReal=VORTEXREALUNLOCK;
			weaponLevel=VORTEXLEVELUNLOCK;
			break;
		}
		if(weaponBuy!=string.Empty)
		{
			SecurePlayerPrefs.SetInt(weaponBuy, 1);
			SecurePlayerPrefs.SetInt(weaponReal,1);
			SecurePlayerPrefs.SetInt(weaponLevel,1);
		}
	}
	
	/// <summary>
	/// Clears only the first-set buy flags. Level and real flags stay, so IsSet1RealUnlocked can
	/// still return true afterwards.
	/// </summary>
	public static void LockSet1()
	{
		SecurePlayerPrefs.SetInt(HOMINGBUYUNLOCK,0);
		SecurePlayerPrefs.SetInt(HARPOONBUYUNLOCK,0);
		SecurePlayerPrefs.SetInt(HUMANBUYUNLOCK,0);
	}
	
	/// <summary>
	/// Writes 1 to all thirty per-weapon flags, ten of each kind. The set flag is not written, so a
	/// later LockAllSets clears the first-set buy flags unless that flag was already 1.
	/// </summary>
	public static void UnlockAllSets()
	{
		SecurePlayerPrefs.SetInt(NETBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(HARPOONBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(MORTARBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(FARTBOMBBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(CLUSTERBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(MINEBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(HOMINGBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(HUMANBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(TURRETBUYUNLOCK,1);
		SecurePlayerPrefs.SetInt(VORTEXBUYUNLOCK,1);
			
		SecurePlayerPrefs.SetInt(NETLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HARPOONLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(MORTARLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(FARTBOMBLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(CLUSTERLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(MINELEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HOMINGLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(HUMANLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(TURRETLEVELUNLOCK, 1);
		SecurePlayerPrefs.SetInt(VORTEXLEVELUNLOCK, 1);
			
		SecurePlayerPrefs.SetInt(NETREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(HARPOONREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(MORTARREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(FARTBOMBREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(CLUSTERREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(MINEREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(HOMINGREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(HUMANREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(TURRETREALUNLOCK,1);
		SecurePlayerPrefs.SetInt(VORTEXREALUNLOCK,1);
	}	
	
	/// <summary>
	/// Sets the buy and level flags but not the real flag. The next LockAllSets therefore clears
	/// the buy flag, and also the level flag while progress is below that weapon's threshold.
	/// </summary>
	public static void TempUnlockWeapon(WeaponType.Type wpnType)
	{
		switch(wpnType)
		{
		case WeaponType.Type.HomingRockets:
			SecurePlayerPrefs.SetInt(HOMINGBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(HOMINGLEVELUNLOCK, 1);
			break;
		case WeaponType.Type.ClusterBomb:
			SecurePlayerPrefs.SetInt(CLUSTERBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(CLUSTERLEVELUNLOCK, 1);
			break;

		case WeaponType.Type.TheNet:
			SecurePlayerPrefs.SetInt(NETBUYUNLOCK, 1);
			SecurePlayerPrefs.SetInt(NETLEVELUNLOCK, 1);
			break;
		case WeaponType.Type.FartBomb:
			SecurePlayerPrefs.SetInt(FARTBOMBBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(FARTBOMBLEVELUNLOCK, 1);
			break;
		case WeaponType.Type.HumanCatapult:
			SecurePlayerPrefs.SetInt(HUMANBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(HUMANLEVELUNLOCK, 1);
			break;
		case WeaponType.Type.SlowdownHarpoon:
			SecurePlayerPrefs.SetInt(HARPOONBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(HARPOONLEVELUNLOCK, 1);
			break;
		case WeaponType.Type.MineBarrels:
			SecurePlayerPrefs.SetInt(MINEBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(MINELEVELUNLOCK, 1);
			break;
		case WeaponType.Type.Mortar:
			SecurePlayerPrefs.SetInt(MORTARBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(MORTARLEVELUNLOCK, 1);
			break;
		case WeaponType.Type.FloatingTurret:
			SecurePlayerPrefs.SetInt(TURRETBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(TURRETLEVELUNLOCK, 1);
			break;
			
		case WeaponType.Type.VortexMine:
			SecurePlayerPrefs.SetInt(VORTEXBUYUNLOCK,1);
			SecurePlayerPrefs.SetInt(VORTEXLEVELUNLOCK, 1);
			break;
		}
	}
	
	/// <summary>
	/// Handles each weapon group in turn. Without a real flag, the buy flag is cleared; the level
	/// flag is cleared too while a chapter counter is below that weapon's threshold. For example,
	/// with openLevelCH1 at 12 and no purchases, cluster (below 15) and mortar (below 13) lose
	/// level flags. The first set keeps its level flags, because 12 is not below 10.
	/// </summary>
	public static void LockAllSets()
	{
		// When AppInfo.PCDEBUG is set, the method returns before writing any flag.
		if(AppInfo.PCDEBUG)
		{
			return;
		}
		//Set1
		if(IsSet1RealUnlocked()==false)
		{
			//Weapons
			SecurePlayerPrefs.SetInt(HOMINGBUYUNLOCK,0);
			SecurePlayerPrefs.SetInt(HARPOONBUYUNLOCK,0);
			SecurePlayerPrefs.SetInt(HUMANBUYUNLOCK,0);

			//levels
			if(Game.openLevelCH1<10)
			{
				SecurePlayerPrefs.SetInt(HOMINGLEVELUNLOCK,0);
				SecurePlayerPrefs.SetInt(HARPOONLEVELUNLOCK,0);
				SecurePlayerPrefs.SetInt(HUMANLEVELUNLOCK,0);
			}
		}
		
		//Set2
		if(IsRealUnlocked(WeaponType.Type.FartBomb)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(FARTBOMBBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH3<24)
			{
				SecurePlayerPrefs.SetInt(FARTBOMBLEVELUNLOCK,0);
			}
		}
		
		if(IsRealUnlocked(WeaponType.Type.ClusterBomb)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(CLUSTERBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH1<15)
			{
				SecurePlayerPrefs.SetInt(CLUSTERLEVELUNLOCK,0);
			}
		}
		
		if(IsRealUnlocked(WeaponType.Type.MineBarrels)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(MINEBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH2<21)
			{
				SecurePlayerPrefs.SetInt(MINELEVELUNLOCK,0);			
			}
		}
		
		if(IsRealUnlocked(WeaponType.Type.Mortar)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(MORTARBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH1<13)
			{
				SecurePlayerPrefs.SetInt(MORTARLEVELUNLOCK,0);
			}
		}
		
		if(IsRealUnlocked(WeaponType.Type.TheNet)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(NETBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH2<18)
			{
				SecurePlayerPrefs.SetInt(NETLEVELUNLOCK,0);
			}
		}
		if(IsRealUnlocked(WeaponType.Type.FloatingTurret)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(TURRETBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH4<28)
			{
				SecurePlayerPrefs.SetInt(TURRETLEVELUNLOCK,0);
			}
		}
		if(IsRealUnlocked(WeaponType.Type.VortexMine)==false)
		{//Weapons
			SecurePlayerPrefs.SetInt(VORTEXBUYUNLOCK,0);
			//levels
			if(Game.openLevelCH4<30)
			{
				SecurePlayerPrefs.SetInt(VORTEXLEVELUNLOCK,0);
			}
		}

	}
	
	/// <summary>
	/// Both cannons are always unlocked. Every other listed type needs its level flag at 1, and a
	/// missing key or an unlisted type gives false.
	/// </summary>
	public static bool IsLevelUnlocked(WeaponType.Type type)
	{
		
		switch(type)
		{
		case WeaponType.Type.LeftCannon:
			return true;
		case WeaponType.Type.RightCannon:
			return true;
		case WeaponType.Type.HomingRockets:
			if(SecurePlayerPrefs.HasKey(HOMINGLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(HOMINGLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.ClusterBomb:
			if(SecurePlayerPrefs.HasKey(CLUSTERLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(CLUSTERLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.HumanCatapult:
			if(SecurePlayerPrefs.HasKey(HUMANLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(HUMANLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.MineBarrels:
			if(SecurePlayerPrefs.HasKey(MINELEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(MINELEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.Mortar:
			if(SecurePlayerPrefs.HasKey(MORTARLEVELUNLOCK))
			{				
				return SecurePlayerPrefs.GetInt(MORTARLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.FartBomb:
			if(SecurePlayerPrefs.HasKey(FARTBOMBLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(FARTBOMBLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.TheNet:
			if(SecurePlayerPrefs.HasKey(NETLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(NETLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.SlowdownHarpoon:
			if(SecurePlayerPrefs.HasKey(HARPOONLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(HARPOONLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.FloatingTurret:
			if(SecurePlayerPrefs.HasKey(TURRETLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(TURRETLEVELUNLOCK)==1;
			}
			else 
				return false;
		case WeaponType.Type.VortexMine:
			if(SecurePlayerPrefs.HasKey(VORTEXLEVELUNLOCK))
			{
				return SecurePlayerPrefs.GetInt(VORTEXLEVELUNLOCK)==1;
			}
			else 
				return false;
		}	
		return false;
	}
	
	/// <summary>
	/// Sets only the level flag. LockAllSets can clear it again while the weapon's real flag is
	/// unset and progress is below its threshold.
	/// </summary>
	public static void LevelUnlockWeapon(WeaponType.Type type)
	{
		switch(type)
		{
		case WeaponType.Type.HomingRockets:
			SecurePlayerPrefs.SetInt(HOMINGLEVELUNLOCK,1);
			break;
		case WeaponType.Type.ClusterBomb:
			SecurePlayerPrefs.SetInt(CLUSTERLEVELUNLOCK,1);
			break;
		case WeaponType.Type.HumanCatapult:
			SecurePlayerPrefs.SetInt(HUMANLEVELUNLOCK,1);
			break;
		case WeaponType.Type.MineBarrels:
			SecurePlayerPrefs.SetInt(MINELEVELUNLOCK,1);
			break;
		case WeaponType.Type.Mortar:
			SecurePlayerPrefs.SetInt(MORTARLEVELUNLOCK,1);
			break;
		case WeaponType.Type.FartBomb:
			SecurePlayerPrefs.SetInt(FARTBOMBLEVELUNLOCK,1);
			break;
		case WeaponType.Type.TheNet:
			SecurePlayerPrefs.SetInt(NETLEVELUNLOCK,1);
			break;
		case WeaponType.Type.SlowdownHarpoon:
			SecurePlayerPrefs.SetInt(HARPOONLEVELUNLOCK,1);
			break;
		case WeaponType.Type.FloatingTurret:
			SecurePlayerPrefs.SetInt(TURRETLEVELUNLOCK,1);
			break;
		case WeaponType.Type.VortexMine:
			SecurePlayerPrefs.SetInt(VORTEXLEVELUNLOCK,1);
			break;
		}	
	}
	
}
