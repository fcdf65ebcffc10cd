/*
 * Builds the coin store. Awake fills a fixed list of StoreItem packs, each with an onUse delegate
 * that unlocks weapons and adds ammo, and Start turns every item into a button under
 * ItemGridObject. RefreshStoreItemButtons can be called again to rebuild the buttons from the same
 * list. Update keeps the coin label in step with the player's gold. PurchaseAmmo maps a weapon
 * type to a slot in Game.ammos and then asks a Player object, if one exists, to reload its ammo.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Class to manage the Store
/// </summary>
public class StoreController : MonoBehaviour 
{
	public UILabel CoinsAmountLabel;
	
	public GameObject BeginnerWeaponPackPref;
	public GameObject PirateWeaponPackPref;
	public GameObject SerialPirateExclusiveWeaponPackPref;
	
	public GameObject ItemGridObject;
	/// <summary>
	/// Filled by initStoreItems; while it is null, RefreshStoreItemButtons only logs and creates no
	/// buttons.
	/// </summary>
	private List<StoreItem> StoreItems;
	
	void Awake() {
		// The list is only built when it is still empty, so a list that is already filled is kept.
		if(StoreItems==null)
		{
			initStoreItems();
		}
	}
	
	void Start () 
	{
		// Start runs after Awake, so StoreItems already exists here.
		RefreshStoreItemButtons();
	}
	
	/// <summary>
	/// Refresh the store item buttons
	/// </summary>
	public void RefreshStoreItemButtons()
	{
		// Find all the previously added store items
		if(ItemGridObject!=null)
		{
			// Removes every button from an earlier refresh first, so calling this twice still
			// leaves one set of buttons.
			foreach(Transform child in ItemGridObject.transform)
			{		
				// Destroy waits for the end of the frame; hidden, the old button is left out of
				// the grid's Reposition below.
				child.gameObject.SetActive(false);
				Destroy(child.gameObject);		
			}	
		}
		
		if(StoreItems==null) {
			Debug.Log("RefreshStoreItemButtons: StoreItems == null");
		}
		else
		{
			foreach(StoreItem storeItem in StoreItems)
			{
				GameObject storeItemObj = InstantiateStoreItem(storeItem);
				// Setting the parent keeps the world scale and changes localScale, so the scale is
				// saved and restored to keep the prefab's own size inside the grid.
				Vector3 scale = storeItemObj.transform.localScale;
				storeItemObj.transform.parent = ItemGridObject==null ? null : ItemGridObject.transform;
				storeItemObj.transform.localScale = scale;
				Vector3 pos = storeItemObj.transform.localPosition;
				// Zeroing the local depth puts every button in the grid's plane, whatever z the
				// prefab had.
				pos.z = 0;
				storeItemObj.transform.localPosition = pos;
			}
		}
		
		if(ItemGridObject!=null)
		{
			// ItemGridObject must carry a UIGrid, which lays out the new children.
			ItemGridObject.GetComponent<UIGrid>().Reposition();
		}

		// The parent must have a child named BackButton with a ButtonPress component.
		ButtonPress backButton = transform.parent.Find("BackButton").GetComponent<ButtonPress>();
		if(backButton.MenuControllerObject == null)
		{
			// The controller is only looked up by the InGameUIController tag when none was
			// assigned in the editor.
			backButton.MenuControllerObject = GameObject.FindGameObjectWithTag("InGameUIController");	
		}
	}
	
	/// <summary>
	/// Initialize the store items. Add new ones in this method.
	/// </summary>
	private void initStoreItems()
	{
		// List order is the order in which buttons are instantiated into the grid.
		StoreItems = new List<StoreItem>();
		
		// Arguments are name, category, money price 0, coin price 800, buyable with coins, empty
		// icon name, and description. The name must match a case in InstantiateStoreItem to get
		// its own prefab.
		StoreItem item = new StoreItem("Beginner Weapon Pack",
			StoreItem.Categories.Weapon,0,800,true,
			string.Empty,"3 x Mortar \n3 x Homing Missile \n3 x Catapult"); // Only coin

		// When used, the pack unlocks each weapon and then adds 3 ammo per weapon through
		// PurchaseAmmo.
		item.onUse += delegate() 
		{ 
			WeaponsPurchased.BuyWeapon(WeaponType.Type.Mortar);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HomingRockets);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HumanCatapult);
			PurchaseAmmo(WeaponType.Type.Mortar, 3);
			PurchaseAmmo(WeaponType.Type.HomingRockets, 3);
			PurchaseAmmo(WeaponType.Type.HumanCatapult, 3);
		};
		StoreItems.Add(item);
		
		item = new StoreItem("Pirate Weapon Pack",
			StoreItem.Categories.Weapon,0,3100,true,
			string.Empty,"4 x Mortar \n4 x Homing Missile \n4 x Catapult \n4 x Mine Barrels \n4 x Fart Bomb"); // Only coin
		
		item.onUse += delegate() 
		{ 
			WeaponsPurchased.BuyWeapon(WeaponType.Type.Mortar);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HomingRockets);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HumanCatapult);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.MineBarrels);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FartBomb);
			PurchaseAmmo(WeaponType.Type.Mortar, 4);
			PurchaseAmmo(WeaponType.Type.HomingRockets, 4);
			PurchaseAmmo(WeaponType.Type.HumanCatapult, 4);
			PurchaseAmmo(WeaponType.Type.MineBarrels, 4);
			PurchaseAmmo(WeaponType.Type.FartBomb, 4);
		};
		StoreItems.Add(item);
		
		// The Harpoon in the description is granted as SlowdownHarpoon below.
		item = new StoreItem("Serial Pirate Exclusive Weaponry",
			StoreItem.Categories.Weapon,0,6900,true,
			string.Empty,"5 x Net \n5 x Catapult \n5 x Mine Barrels \n5 x Cluster Bomb \n5 x Floating Turret \n5 x Vortex Mine \n5 x Fart Bomb \n5 x Homing Missile \n5 x Harpoon \n5 x Mortar"); // Only coin
		
		item.onUse += delegate() { 
			WeaponsPurchased.BuyWeapon(WeaponType.Type.TheNet);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HumanCatapult);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.MineBarrels);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.ClusterBomb);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FloatingTurret);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.VortexMine);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FartBomb);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HomingRockets);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.Mortar);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.SlowdownHarpoon);
			PurchaseAmmo(WeaponType.Type.TheNet, 5);
			PurchaseAmmo(WeaponType.Type.HumanCatapult, 5);
			PurchaseAmmo(WeaponType.Type.MineBarrels, 5);
			PurchaseAmmo(WeaponType.Type.ClusterBomb, 5);
			PurchaseAmmo(WeaponType.Type.FloatingTurret, 5);
			PurchaseAmmo(WeaponType.Type.VortexMine, 5);
			PurchaseAmmo(WeaponType.Type.FartBomb, 5);
			PurchaseAmmo(WeaponType.Type.HomingRockets, 5);
			PurchaseAmmo(WeaponType.Type.Mortar, 5);
			PurchaseAmmo(WeaponType.Type.SlowdownHarpoon, 5);

		};
		StoreItems.Add(item);
		
		// Debug builds get an extra item with coin price 0 that grants 1000 ammo for ten weapons.
		// Its name has no case in InstantiateStoreItem, so it gets the default prefab.
		if(AppInfo.PCDEBUG)
		{
			item = new StoreItem("All weapons",
				StoreItem.Categories.Weapon,0,0,true,
				string.Empty,"1000 x Net \n1000 x Catapult \n1000 x Mine Barrels \n1000 x Cluster Bomb \n1000 x Floating Turret \n1000 x Vortex Mine \n1000 x Fart Bomb \n1000 x Homing Missile \n1000 x Harpoon \n1000 x Mortar"); // Only coin
			
			item.onUse += delegate() { 
			WeaponsPurchased.BuyWeapon(WeaponType.Type.TheNet);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HumanCatapult);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.MineBarrels);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.ClusterBomb);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FloatingTurret);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.VortexMine);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.FartBomb);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.HomingRockets);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.Mortar);
			WeaponsPurchased.BuyWeapon(WeaponType.Type.SlowdownHarpoon);
			PurchaseAmmo(WeaponType.Type.TheNet, 1000);
			PurchaseAmmo(WeaponType.Type.HumanCatapult, 1000);
			PurchaseAmmo(WeaponType.Type.MineBarrels, 1000);
			PurchaseAmmo(WeaponType.Type.ClusterBomb, 1000);
			PurchaseAmmo(WeaponType.Type.FloatingTurret, 1000);
			PurchaseAmmo(WeaponType.Type.VortexMine, 1000);
			PurchaseAmmo(WeaponType.Type.FartBomb, 1000);
			PurchaseAmmo(WeaponType.Type.HomingRockets, 1000);
			PurchaseAmmo(WeaponType.Type.Mortar, 1000);
			PurchaseAmmo(WeaponType.Type.SlowdownHarpoon, 1000);

			};
			StoreItems.Add(item);
		}

	}
	
	/// <summary>
	/// Instantiates the given store item into the GUI as button
	/// </summary>
	private GameObject InstantiateStoreItem(StoreItem item)
	{				
		GameObject newItem = null;
		// The prefab is picked by exact item name, so a renamed item drops to the default case.
		switch(item.Name) {
		case "Beginner Weapon Pack": {
			newItem = Instantiate(BeginnerWeaponPackPref, Vector3.zero, Quaternion.identity) as GameObject;
			newItem.transform.Find("HeaderLabel").GetComponent<UILabel>().text = item.Name;
			newItem.transform.Find("DescLabel").GetComponent<UILabel>().text = item.Description;
			break;
		}
		case "Pirate Weapon Pack": {
			newItem = Instantiate(PirateWeaponPackPref, Vector3.zero, Quaternion.identity) as GameObject;
			newItem.transform.Find("HeaderLabel").GetComponent<UILabel>().text = item.Name;
			newItem.transform.Find("DescLabel").GetComponent<UILabel>().text = item.Description;
			break;
		}
		case "Serial Pirate Exclusive Weaponry": {
			newItem = Instantiate(SerialPirateExclusiveWeaponPackPref, Vector3.zero, Quaternion.identity) as GameObject;
			newItem.transform.Find("HeaderLabel").GetComponent<UILabel>().text = item.Name;
			newItem.transform.Find("DescLabel").GetComponent<UILabel>().text = item.Description;
			break;
		}
		// Any other name, such as the debug item, reuses the beginner pack prefab.
		default: {
			newItem = Instantiate(BeginnerWeaponPackPref, Vector3.zero, Quaternion.identity) as GameObject;
			newItem.transform.Find("HeaderLabel").GetComponent<UILabel>().text = item.Name;
			newItem.transform.Find("DescLabel").GetComponent<UILabel>().text = item.Description;
			break;
		}
		}
		
		// Coin items show the coin icon and CoinPrice, and other items show the money icon and
		// MoneyPrice; for example, a coin price of 800 prints as "800".
		if(item.CanBuyUsingCoins==false)
		{
			newItem.transform.Find("CoinIcon").gameObject.SetActive(false);
			newItem.transform.Find("MoneyIcon").gameObject.SetActive(true);
			newItem.transform.Find("PriceLabel").GetComponent<UILabel>().text = string.Format("{0}",item.MoneyPrice);			
		}
		else 
		{
			newItem.transform.Find("CoinIcon").gameObject.SetActive(true);
			newItem.transform.Find("PriceLabel").GetComponent<UILabel>().text = string.Format("{0}",item.CoinPrice);
		}
		
		// Links the button to its item, so the prefab must carry a StoreButton component.
		newItem.GetComponent<StoreButton>().item = item;
		
		Destroy(newItem.GetComponent<UIPanel>());   // UIGRID needs this
		
		return newItem;
	}
	
	void Update () 
	{
		if(CoinsAmountLabel!=null) {
			// Updated every frame so gold changes made elsewhere show at once.
			CoinsAmountLabel.text = Profile.PlayerGoldAmount.ToString();
		}
	
	}
	
	/// <summary>
	/// Adds amount to one weapon's ammo slot by reading Game.ammos, raising one index and assigning
	/// the list back. The slots are HomingRockets 2, ClusterBomb 3, HumanCatapult 4, TheNet 5,
	/// SlowdownHarpoon 6, MineBarrels 7, FartBomb 8, Mortar 9, FloatingTurret 10 and VortexMine 11.
	/// For example, (Mortar, 3) raises ammos[9] by 3. Any other type changes nothing but still
	/// reaches the reload below.
	/// </summary>
	public void PurchaseAmmo(WeaponType.Type weaponType, int amount) {
		switch(weaponType) {
		case WeaponType.Type.HomingRockets: {
			List<int> ammo = Game.ammos;
			ammo[2] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.ClusterBomb: {
			List<int> ammo = Game.ammos;
			ammo[3] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.HumanCatapult: {
			List<int> ammo = Game.ammos;
			ammo[4] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.TheNet: {
			List<int> ammo = Game.ammos;
			ammo[5] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.SlowdownHarpoon: {
			List<int> ammo = Game.ammos;
			ammo[6] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.MineBarrels: {
			List<int> ammo = Game.ammos;
			ammo[7] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.FartBomb: {
			List<int> ammo = Game.ammos;
			ammo[8] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.Mortar: {
			List<int> ammo = Game.ammos;
			ammo[9] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.FloatingTurret: {
			List<int> ammo = Game.ammos;
			ammo[10] += amount;
			Game.ammos = ammo;
			break;
		}
		case WeaponType.Type.VortexMine: {
			List<int> ammo = Game.ammos;
			// This is the highest slot used, so Game.ammos must hold at least 12 entries.
			ammo[11] += amount;
			Game.ammos = ammo;
			break;
		}
		default: {
			break;
		}
		}
		// Reload the ammo stuff. Boss battles won't have Player object for now..
		GameObject pObj = GameObject.Find("Player");
		// Without a Player object the ammo is still stored, but nothing is reloaded.
		if(pObj!=null) {
			Player p = GameObject.Find("Player").GetComponent<Player>();
			if(p!=null) p.LoadAmmo();
		}
	}
}


/// <summary>
/// A class to represent a store item
/// </summary>
public class StoreItem : System.IComparable
{
	public delegate void UseDelegate();
	public delegate bool CanBuyDelegate();
	
	public enum Categories {Coins, Weapon, Boost, Misc}
	
	public string Name;
	public string Description;
	public Categories Category;
	/// <summary>
	/// MoneyPrice is shown when CanBuyUsingCoins is false, and CoinPrice otherwise, as
	/// InstantiateStoreItem does.
	/// </summary>
	public float MoneyPrice;
	public int CoinPrice;
	public bool CanBuyUsingCoins;
	public string IconSpriteName;
	
	// Called when the item is used
	public UseDelegate onUse;
	
	// Called to check whether the item can be bought
	public CanBuyDelegate canBuy;	

	/// <summary>
	/// Constructor
	/// </summary>
	public StoreItem(string name)
	{
		// These are the base defaults the longer constructors start from: Misc category, prices of
		// zero, buyable with coins, no icon and a placeholder description. canBuy is left unset,
		// so CanBuy returns true.
		Name = name;
		Category = Categories.Misc;
		MoneyPrice = 0f;
		CoinPrice = 0;
		CanBuyUsingCoins = true;
		IconSpriteName = string.Empty;
		Description = "Default description";
		onUse = null;
	}

	/// <summary>
	/// Constructor
	/// </summary>
	public StoreItem(string name, Categories category, float moneyPrice, int coinPrice, bool canBuyUsingCoins)
	: this(name)
	{
		// Overwrites the defaults from this(name), while the icon and description keep theirs.
		Category = category;
		MoneyPrice = moneyPrice;
		CoinPrice = coinPrice;
		CanBuyUsingCoins = canBuyUsingCoins;
	}
	
	/// <summary>
	/// Constructor
	/// </summary>
	public StoreItem(string name, Categories category, float moneyPrice, int coinPrice, bool canBuyUsingCoins, string iconSpriteName, string description)
	: this(name, category, moneyPrice, coinPrice, canBuyUsingCoins)
	{
		IconSpriteName = iconSpriteName;
		Description = description;
	}
	
	public void SerializeToXML() {
		
	}

	public void SerializeFromXML() {
		
	}

	/// <summary>
	/// Calls the onUse delegate if it's not null
	/// </summary>
	public void Use()
	{
		// With no delegate attached, Use does nothing.
		if(onUse!=null) onUse();
	}
	
	/// <summary>
	/// Calls the CanBuy delegate if it's not null
	/// </summary>
	public bool CanBuy()
	{
		// Without a canBuy check, every item counts as buyable.
		if(canBuy != null) return canBuy();
		return true;
	}
	
	/// <summary>
	/// IComparable interface implementation
	/// </summary>
    public int CompareTo(object other)
    {
        // A null argument sorts after this item, and an argument that is not a StoreItem throws
        // InvalidCastException at the cast.
        if (other == null) return -1;
        StoreItem otherItem = (StoreItem)other;
        // Items are ordered by Name alone, using culture-aware string comparison.
        return this.Name.CompareTo(otherItem.Name);
    }
}
