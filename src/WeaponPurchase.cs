/*
 * Runs the weapon store screen. It wires the buy, restore and back buttons, turns purchase results
 * into unlocked weapons, and closes the store back to the game menu, the unlock or win path, or
 * the main menu. Store-specific result handlers funnel into the succeeded, cancelled and failed
 * handlers. Each of those re-registers events and calls CloseStore with a message. WaitStore hangs
 * on onEnabled: when that fires it shows a wait message and unregisters everything, so the screen
 * stays inert until a result re-registers it. A restore runs through RestoreIAP callbacks that
 * grant each restored product and close the store when the restore fails or finishes.
 */
using UnityEngine;
                        
public class WeaponPurchase : MonoBehaviour {
	
    public LoadingPurchases         loadingPurchases    = null;
    /// <summary>
    /// Iterated without a null check in RegisterEvents and UnRegisterEvents, so the array must be
    /// assigned; null entries are skipped.
    /// </summary>
    public WeaponBuyButton[]        weaponBuyButtons    = null;
    public RestoreItemsButton       restoreButton       = null;
    public UILayer					weaponsBuyLayer     = null;
    public UILayer					gameMenuLayer       = null;
    public UILayer 					mainMenuLayer       = null;
    public GameMenu					gameMenuObject      = null;
	public MainMenu 				mainMenuObject 		= null;
	public UIButtonWelvitor 			tapjoyOfferwall 	= null;
	public UIButtonWelvitor 			tapjoyStore			= null;


	/// <summary>
	/// Fetched in Start. SetBackPauseEvent and SetBackUnlockEvent fetch it themselves when called
	/// before Start has run.
	/// </summary>
	private UIMenu					menuComponent		= null;
	
	/// <summary>
	/// Set by callers through PrevIsUnlock. When true, back and close go to the unlock weapon menu
	/// or the game win menu instead of the game menu.
	/// </summary>
	private bool                    bIsPrevUnlock       = false;
	/// <summary>
	/// Static, so it is shared by every instance and survives scene loads; initListeners runs once
	/// per process.
	/// </summary>
	private static bool 			storeSetUp 			= false;
	/// <summary>
	/// RegisterEvents adds WaitStore here, and RestoreItems raises it after starting a restore.
	/// </summary>
	public  event System.Action 	onEnabled 			= null;
	public  event System.Action		onDisabled 			= null;
    
    public  bool                    PrevIsUnlock        { get{return bIsPrevUnlock; } set{bIsPrevUnlock = value;} }
	
	
	public void Start () 
    {
		// Cached here for the back-button methods, which do nothing while it is null.
		menuComponent		= GetComponent<UIMenu>();
		
		if(!storeSetUp)
		{
			initListeners();
		}
		
		RegisterEvents();
	}
	
	public void initListeners()
	{
		// The flag is set before the platform check, so non-Android builds also skip later calls.
		storeSetUp = true;
		
		if(AppInfo.ANDROID)
		{
			Debug.Log("Setting up listeners");
			if(AppInfo.GOOGLEPLAY)
			{
				setUpGoogleListeners();
			}
			else
			{
				setUpAmazonListeners();
			}
		}
	}

    /// <summary>
    /// Cooldown used by BuyWeapon. A click sets it to 3, and any click in roughly the next three
    /// seconds returns early.
    /// </summary>
    private float timer;
    
    void Update()
    {
		// Stops counting once at or below -1, so the value stays near -1 instead of falling
		// without bound.
		if(timer > -1)
		{
			timer -= Time.deltaTime;
		}
    }
	
    private static System.Action<RestoreIAP, string> bc;
	
	private void setUpAmazonListeners()
	{
	}
	
	private void onAmazonItemDataRequestFailedEvent()
	{
		// Store errors without a product id pass an empty string; the failed handler does not read
		// it.
		onPurchaseFailedEvent(string.Empty);
	}
		
	private void onAmazonPurchaseFailedEvent()
	{
		onPurchaseFailedEvent(string.Empty);
	}
	
	private void setUpGoogleListeners()
	{
	}
	
	private void onGooglePurchaseSucceededEvent(string purchase)
	{
		onPurchaseSucceededEvent(purchase);
	}
	
	private void onGooglePurchaseCancelledEvent(string purchase)
	{
		onPurchaseCancelledEvent(purchase);
	}
	
	private void onGooglePurchaseFailedEvent(string purchase)
	{
		onPurchaseFailedEvent(purchase);
	}
	
	/// <summary>
	/// Compares the id with each AppInfo product string. The first match adds a weapon-package
	/// achievement and grants the set or weapon. An id that matches none grants nothing but still
	/// refreshes the HUD, is reported and closes with Success.
	/// </summary>
	private void onPurchaseSucceededEvent(string purchase)
	{
		if(purchase == AppInfo.AppPurchaseStringSet1)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuySet1();
		}
		else if(purchase == AppInfo.AppPurchaseStringNet)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.TheNet);
		}
		else if(purchase == AppInfo.AppPurchaseStringFartBomb)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FartBomb);
		}
		else if(purchase == AppInfo.AppPurchaseStringCluster)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.ClusterBomb);
		}
		else if(purchase == AppInfo.AppPurchaseStringMine)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.MineBarrels);
		}
		else if(purchase == AppInfo.AppPurchaseStringMortar)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.Mortar);
		}
		else if(purchase == AppInfo.AppPurchaseStringTurret)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FloatingTurret);
		}
		else if(purchase == AppInfo.AppPurchaseStringVortex)
		{
			Achievements.AddWeaponPackage();
			WeaponsPurchased.BuyWeapon(WeaponType.Type.VortexMine);
		}
		
		// HUDController.current exists only while a game HUD is up; rebuilding its buttons makes
		// the new weapon appear there.
		if(HUDController.current!=null)
		{
			HUDController.current.specialWeapons.MakeAllShootingButtons();
		}

		FlurryEventTracker.current.PurchaseMade(purchase);
		
		// Re-registering is needed because WaitStore unregistered everything when the request
		// began; the back button is wired again for the same reason.
		RegisterEvents();
		RegisterBackButton();
		CloseStore(LoadingPurchases.Message.Success, true);
	}
	
	/// <summary>
	/// Cancel and failure share the success teardown and differ only in the message shown.
	/// </summary>
	private void onPurchaseCancelledEvent(string purchase)
	{
		RegisterEvents();
		RegisterBackButton();
		CloseStore(LoadingPurchases.Message.Canceled, true);
	}
	
	private void onPurchaseFailedEvent(string purchase)
	{
		RegisterEvents();
		RegisterBackButton();
		CloseStore(LoadingPurchases.Message.Failed, true);
	}

	/// <summary>
	/// Every call adds each handler again with += and UnRegisterEvents removes one copy, so the
	/// calls must stay balanced.
	/// </summary>
	public void RegisterEvents()
    {
        foreach(WeaponBuyButton buyButton in weaponBuyButtons)
        {
			if(buyButton != null)
			{
            	buyButton.RegisterEvents();
            	buyButton.onBuy			+= BuyWeapon;
			}
        }

        if(restoreButton != null)
        {
            restoreButton.RegisterEvents();
            restoreButton.onRestore		+= RestoreItems;
        }
		
		// Any later raise of onEnabled shows the wait message and disables the store's buttons.
		onEnabled							+= WaitStore;
		
		if(tapjoyOfferwall != null)
		{
			tapjoyOfferwall.onClicked 		+= OnTapjoyOfferwallClicked;
		}
		
		if(tapjoyStore != null)
		{
			tapjoyStore.onClicked 			+= OnTapjoyStoreClicked;
		}
	}
	
	private void OnTapjoyOfferwallClicked(UIElement button)
	{
	}
	
	private void OnTapjoyStoreClicked(UIElement button)
	{
	}
	
	/// <summary>
	/// Only OnBackButtonClicked is removed by UnRegisterEvents. Handlers added by the SetBack
	/// methods stay attached and run alongside it.
	/// </summary>
	public void RegisterBackButton()
    {
		if(menuComponent != null)
			menuComponent.backButton.onClicked		+= OnBackButtonClicked;
	}
	
	public void SetBackEvent()
    {
		if(menuComponent != null)
			menuComponent.backButton.onClicked		+= ReturnToMenu;
	}
    
    /// <summary>
    /// Can run before Start, so menuComponent is fetched here when still null.
    /// </summary>
    public void SetBackPauseEvent()
    {
		if(menuComponent != null)
		{
			menuComponent.backButton.onClicked		+= ReturnToPauseScreen;
		}
		else
		{
			menuComponent = GetComponent<UIMenu>();
			
			if(menuComponent != null)
				menuComponent.backButton.onClicked		+= ReturnToPauseScreen;
		}
	}
	
	public void SetBackUnlockEvent()
    {
		if(menuComponent != null)
			menuComponent.backButton.onClicked		+= ReturnToUnlockScreen;
        else
		{
              menuComponent = GetComponent<UIMenu>(); 
            
              if(menuComponent != null)
                 menuComponent.backButton.onClicked		+= ReturnToUnlockScreen;
		}

	}
	
    /// <summary>
    /// Hides the store, shows the pause menu and re-activates its events; it does nothing unless
    /// all three references are set.
    /// </summary>
    private void ReturnToPauseScreen(UIElement element)
    {
		if(gameMenuObject != null && 
        	weaponsBuyLayer != null &&
        	gameMenuLayer != null)
        {
            weaponsBuyLayer.show 					= false;
            gameMenuObject.show 					= true;
			gameMenuObject.ActivateEvents();
        }
    }
	
	/// <summary>
	/// Reads HUDController.current without a null check, so it relies on an in-game HUD being
	/// present.
	/// </summary>
	private void ReturnToUnlockScreen(UIElement element)
    {
        if(HUDController.current.unlockWeaponMenu != null)
		{
            weaponsBuyLayer.show 					= false;
            HUDController.current.unlockWeaponMenu.show 	= true;
			HUDController.current.unlockWeaponMenu.Activate();
		}
    }
    
    private void ReturnToMenu(UIElement element)
    {
		if(mainMenuLayer != null && 
        	weaponsBuyLayer != null &&
        	mainMenuObject != null)
        {
            weaponsBuyLayer.show 					= false;
            mainMenuObject.show 					= true;
			mainMenuObject.ActivateButtons();
        }
    }
    
	/// <summary>
	/// Unregistering first stops the store buttons from responding once the layer is hidden.
	/// bIsPrevUnlock then picks the game menu or the unlock weapon menu.
	/// </summary>
	private void OnBackButtonClicked(UIElement arg)
	{
		UnRegisterEvents();
        weaponsBuyLayer.show 			= false;
        
        if(!bIsPrevUnlock)
        {
            if(weaponsBuyLayer != null && 
            	gameMenuLayer != null &&
            	gameMenuObject != null)
            {
                gameMenuLayer.show 						= true;
				gameMenuObject.ActivateFromBuyButtons();
            }
        }
        else
        {
            if(HUDController.current.unlockWeaponMenu != null)
            {
                HUDController.current.unlockWeaponMenu.show 	= true;
                HUDController.current.unlockWeaponMenu.Activate();
            }
        }
	}
	
	/// <summary>
	/// Deactivates the menu's events and removes this class's handlers. Removing a handler that was
	/// never added is harmless in C#.
	/// </summary>
	public void UnRegisterEvents()
    {
		if(menuComponent != null)
		{
			menuComponent.DeactivateEvents();
			menuComponent.backButton.onClicked		-= 		OnBackButtonClicked;
		}
        
        foreach(WeaponBuyButton buyButton in weaponBuyButtons)
        {
			if(buyButton != null)
			{
            	buyButton.UnRegisterEvents();
            	buyButton.onBuy		-= BuyWeapon;
			}
        }

        if(restoreButton != null)
        {
            restoreButton.UnRegisterEvents();
            restoreButton.onRestore		-= RestoreItems;
        }
        
        onEnabled -= WaitStore;
		
		// Also covers the case where menuComponent was never cached, because Start has not run
		// yet.
		if(GetComponent<UIMenu>()!=null)
			GetComponent<UIMenu>().backButton.onClicked			-= 		OnBackButtonClicked;
		
		if(tapjoyOfferwall != null)
		{
			tapjoyOfferwall.onClicked -= OnTapjoyOfferwallClicked;
		}
		
		if(tapjoyStore != null)
		{
			tapjoyStore.onClicked -= OnTapjoyStoreClicked;
		}
	}
    
    /// <summary>
    /// The button that was clicked is not used here; only the cooldown is checked and reset.
    /// </summary>
    private void BuyWeapon(WeaponBuyButton buyButton)
    {
		if(timer > 0)
		{
			return;
		}
		else
		{
			timer = 3;
		}
    }
    
    /// <summary>
    /// IMCHEATING replaces the given message with CheatBuy. onDisabled is raised whatever happens.
    /// With Back true and the game menu references set, the game menu path wins; otherwise the main
    /// menu path runs if its references are set. With Back false only the message and onDisabled
    /// happen.
    /// </summary>
    private void CloseStore(LoadingPurchases.Message msg, bool Back)
    {
		if(AppInfo.IMCHEATING)
		{
			loadingPurchases.ShowMessage(LoadingPurchases.Message.CheatBuy, true);
		}
		else
		{
			loadingPurchases.ShowMessage(msg, true);
		}
        
		if(onDisabled != null)
			onDisabled();
		
        if(Back &&
           gameMenuObject != null && 
            weaponsBuyLayer != null &&
            gameMenuLayer != null)
        {
            weaponsBuyLayer.show 						= false;

            // true shows the game win menu through the HUD instead of returning to the game menu.
            if(!bIsPrevUnlock)
            {
                gameMenuLayer.show 						= true;
                gameMenuObject.WeaponsHasBeenPurchased();
            }
            else
            {
                HUDController.current.ShowGameWinMenu(false);
            }
        }
        else if(Back &&
            mainMenuLayer != null && 
            weaponsBuyLayer != null &&
            mainMenuObject != null)
        {
		    mainMenuLayer.show 							= true;
            weaponsBuyLayer.show 						= false;
            mainMenuObject.show 						= true;
            mainMenuObject.WeaponsHasBeenPurchased();
        }
        

    }
    
    /// <summary>
    /// Shown while a store request is pending. Unregistering keeps further clicks from starting a
    /// second request until a result handler registers again.
    /// </summary>
    private void WaitStore()
    {
		loadingPurchases.ShowMessage(LoadingPurchases.Message.Wait, true);
        		
		UnRegisterEvents();
    }
    
    /// <summary>
    /// When Create returns null nothing happens, and onEnabled is not raised.
    /// </summary>
    private void RestoreItems(RestoreItemsButton restoreButton)
    {
        RestoreIAP restoreIAP = RestoreIAP.Create();
        
        if(restoreIAP != null)
        {
            // Can run once for each restored product; it grants items without closing the UI,
            // which the finished or failed callback does.
            restoreIAP.onRestoreItem		+=	(inAppPurchase, restoredItem)=>{
                                            if(restoredItem == AppInfo.AppPurchaseStringSet1)
                                            {
												Achievements.AddWeaponPackage();
                                                WeaponsPurchased.BuySet1();
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringNet)
                                            {
												Achievements.AddWeaponPackage();
                                                WeaponsPurchased.BuyWeapon(WeaponType.Type.TheNet);
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringFartBomb)
                                            {
												Achievements.AddWeaponPackage();
                                                WeaponsPurchased.BuyWeapon(WeaponType.Type.FartBomb);
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringCluster)
                                            {
												Achievements.AddWeaponPackage();
                                                WeaponsPurchased.BuyWeapon(WeaponType.Type.ClusterBomb);
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringMine)
                                            {
												Achievements.AddWeaponPackage();
                                                WeaponsPurchased.BuyWeapon(WeaponType.Type.MineBarrels);
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringMortar)
                                            {
												Achievements.AddWeaponPackage();
                                                WeaponsPurchased.BuyWeapon(WeaponType.Type.Mortar);
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringTurret)
                                            {
												Achievements.AddWeaponPackage();
												WeaponsPurchased.BuyWeapon(WeaponType.Type.FloatingTurret);
                                            }
                                            else if(restoredItem == AppInfo.AppPurchaseStringVortex)
                                            {
												Achievements.AddWeaponPackage();
												WeaponsPurchased.BuyWeapon(WeaponType.Type.VortexMine);
                                            }
                                            };
             
            // Same teardown as a failed purchase, then closes the restore object.
            restoreIAP.onRestoreFailed		+=	(inAppPurchase, pID)=>{											
	                                            RegisterEvents();
	                                            RegisterBackButton();                                            
	                                            CloseStore(LoadingPurchases.Message.Failed, true);
												inAppPurchase.Close();
                                            };
            
			// Refreshes the in-game weapon display when a HUD exists before closing with Success.
			restoreIAP.onRestoreFinished	+=	(inAppPurchase)=>{
												if(HUDController.current!=null)
												{
													HUDController.current.specialWeapons.ShowWeapons();
												}
	                                            RegisterEvents();
	                                            RegisterBackButton();                                            
	                                            CloseStore(LoadingPurchases.Message.Success, true);
												inAppPurchase.Close();
                                            };

			// onEnabled is raised only after Restore has started, so the wait message and
			// unregister follow the request.
			restoreIAP.Restore();
			
			if(onEnabled != null)
				onEnabled();
        }
    }
}
