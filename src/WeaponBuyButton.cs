/*
 * Keeps one weapon store button's look in step with the purchase and unlock state of one of eight
 * purchasable items, and raises onBuy when it is clicked while buyable. SetCorrectProductID maps
 * buyItem to a product id and reads the purchase, level-unlock and progress flags. Update and
 * OnClicked both call it first, so each acts on fresh state rather than on cached flags. The
 * button shows one of three looks: purchased (state 0 with the stamp), buyable (state 0 with the
 * dollar sign) or locked (state 2 with the lock icon). Clicks reach OnClicked only after
 * RegisterEvents, and the owning store subscribes to onBuy.
 */
using UnityEngine;

public class WeaponBuyButton : MonoBehaviour 
{
    public UIButtonMultiState		weaponButton		= null;
	public UIView					dollarSign			= null;
	public UIView					lockedIcon			= null;
	public UIView					purchasedStamp		= null;
	/// <summary>
	/// Picks which branch of SetCorrectProductID runs, and so which product id and unlock
	/// thresholds this button uses.
	/// </summary>
	public BUYITEM					buyItem				= BUYITEM.SET1;
	
	/// <summary>
	/// Raised with this button only when the item is buyable and not yet purchased.
	/// </summary>
	public event System.Action<WeaponBuyButton> 	onBuy				= null;
	
	/// <summary>
	/// These flags are cached by SetCorrectProductID and overwritten every frame, so writing them
	/// from elsewhere has no lasting effect.
	/// </summary>
	private bool					isWeaponPurchased		= false;
	private bool					isWeaponRealUnlocked	= false;
	private bool					isWeaponLevelUnlocked	= false;
	/// <summary>
	/// True once the relevant chapter's open level has reached the item's threshold.
	/// </summary>
	private bool					isUnlockLevelOpen		= false;
	/// <summary>
	/// True when the current scenario has finished in the scene whose build index is one below that
	/// threshold, so the item can be bought right after the level that unlocks it.
	/// </summary>
	private bool					isInUnlockScreen		= false;

	private string 					productID				= string.Empty;
	
	public  string 					ProductID				{ get{return productID;} }
	
	public enum BUYITEM
	{ 
		SET1,
		NET,
		FARTBOMB,
		CLUSTER,
		MINE,
		MORTAR,
		VORTEX,
		TURRET
	}

	
	/// <summary>
	/// Falls back to a UIButtonMultiState on the same GameObject, and fills productID early so
	/// ProductID is valid before the first Update.
	/// </summary>
	void Awake()
	{
		if(weaponButton == null)
			weaponButton			= GetComponent<UIButtonMultiState>();
			
		SetCorrectProductID();
	}

	
	void Update()
	{
		SetCorrectProductID();
		
		// Showing as purchased needs both bought and real-unlocked; bought but not real-unlocked
		// falls through to the buyable or locked look.
		if(isWeaponPurchased && isWeaponRealUnlocked)
		{

			if(weaponButton!=null)
				weaponButton.ChangeState(0);
				
			if(dollarSign!=null)
				dollarSign.show			= false;
			
			if(purchasedStamp!=null)
				purchasedStamp.show		= true;
			
			if(lockedIcon!=null)
				lockedIcon.show			= false;
		}
		else
		{
			// Buyable condition, matching OnClicked. Example for MORTAR with the level unlocked:
			// openLevelCH1 = 12 outside scene 12 gives locked; 13 gives buyable.
			if(isWeaponLevelUnlocked && 
				(isUnlockLevelOpen || isInUnlockScreen))
			{
				if(weaponButton!=null)
					weaponButton.ChangeState(0);
				
				if(dollarSign!=null)
					dollarSign.show			= true;
				
				if(purchasedStamp!=null)
					purchasedStamp.show		= false;
				
				if(lockedIcon!=null)
					lockedIcon.show			= false;
			}
			else
			{
				if(weaponButton!=null)
					weaponButton.ChangeState(2);
				
				if(dollarSign!=null)
					dollarSign.show			= false;
				
				if(purchasedStamp!=null)
					purchasedStamp.show		= false;
				
				if(lockedIcon!=null)
					lockedIcon.show			= true;
			}
		}
	}
	
	/// <summary>
	/// All eight BUYITEM values have a case. SET1 reads set-level purchase queries but checks level
	/// unlock through HomingRockets. The chapter field differs by item: CH1 for SET1, MORTAR and
	/// CLUSTER; CH2 for NET and MINE; CH3 for FARTBOMB; CH4 for TURRET and VORTEX.
	/// </summary>
	private void SetCorrectProductID()
	{
		switch(buyItem)
		{
		case BUYITEM.SET1:
		{
			productID 				= AppInfo.AppPurchaseStringSet1;
			isWeaponPurchased		= WeaponsPurchased.IsSet1Purchased();
			isWeaponRealUnlocked	= WeaponsPurchased.IsSet1RealUnlocked();
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.HomingRockets);
			isUnlockLevelOpen		= Game.openLevelCH1>=10;
			// Application.loadedLevel is the build index of the loaded scene. Each case pairs it
			// with a threshold one higher, e.g. 9 with 10.
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==9;
				
			break;
		}
		case BUYITEM.MORTAR:
		{
			productID 				= AppInfo.AppPurchaseStringMortar;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.Mortar);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.Mortar);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.Mortar);
			isUnlockLevelOpen		= Game.openLevelCH1>=13;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==12;
			break;
		}
		case BUYITEM.CLUSTER:
		{
			productID 				= AppInfo.AppPurchaseStringCluster;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.ClusterBomb);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.ClusterBomb);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.ClusterBomb);
			isUnlockLevelOpen		= Game.openLevelCH1>=15;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==14;
			break;
		}
		case BUYITEM.NET:
		{
			productID 				= AppInfo.AppPurchaseStringNet;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.TheNet);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.TheNet);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.TheNet);
			isUnlockLevelOpen		= Game.openLevelCH2>=18;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==17;
			break;
		}
		case BUYITEM.MINE:
		{
			productID 				= AppInfo.AppPurchaseStringMine;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.MineBarrels);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.MineBarrels);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.MineBarrels);
			isUnlockLevelOpen		= Game.openLevelCH2>=21;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==20;
			break;
		}
		case BUYITEM.FARTBOMB:
		{
			productID 				= AppInfo.AppPurchaseStringFartBomb;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.FartBomb);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.FartBomb);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.FartBomb);
			isUnlockLevelOpen		= Game.openLevelCH3>=24;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==23;
			break;
		}
		case BUYITEM.TURRET:
		{
			productID 				= AppInfo.AppPurchaseStringTurret;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.FloatingTurret);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.FloatingTurret);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.FloatingTurret);
			isUnlockLevelOpen		= Game.openLevelCH4>=28;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==27;
			break;
		}
		case BUYITEM.VORTEX:
		{
			productID 				= AppInfo.AppPurchaseStringVortex;
			isWeaponPurchased		= WeaponsPurchased.IsBought(WeaponType.Type.VortexMine);
			isWeaponRealUnlocked	= WeaponsPurchased.IsRealUnlocked(WeaponType.Type.VortexMine);
			isWeaponLevelUnlocked	= WeaponsPurchased.IsLevelUnlocked(WeaponType.Type.VortexMine);
			isUnlockLevelOpen		= Game.openLevelCH4>=30;
			isInUnlockScreen		= Scenario.current!=null &&
										Scenario.current.IsFinished && 
										Application.loadedLevel==29;
			break;
		}
		}
	}
	
	/// <summary>
	/// Unlike the other methods there is no null check here, so weaponButton must already be set.
	/// </summary>
	public void disabled(bool disable)
	{
        weaponButton.disabled = disable;
	}
	
	/// <summary>
	/// Each call adds another subscription, so pair every call with UnRegisterEvents or clicks are
	/// handled more than once.
	/// </summary>
	public void RegisterEvents()
	{
		if(weaponButton != null)
		{
            weaponButton.onClicked		+= OnClicked;
		}
	}
	
	public void UnRegisterEvents()
	{
		if(weaponButton != null)
		{
            weaponButton.onClicked		-= OnClicked;
		}
	}
	
	/// <summary>
	/// Refreshes state before deciding. A click on a locked or already purchased item does nothing,
	/// not even the click sound.
	/// </summary>
	private void OnClicked(UIElement arg)
	{
		SetCorrectProductID();
		
		if(isWeaponLevelUnlocked && 
				(isUnlockLevelOpen || isInUnlockScreen))
		{
			if(!isWeaponPurchased)
			{
				SoundManager.PlayOncePriority(SoundManager.Clip.Click);
				if(onBuy != null)
					onBuy(this);
			}	
		}
	}
}
