/*
 * Keeps one weapon's icons and buy button in sync with its purchase state, checked every frame.
 * While the weapon's unlock is met, the icons go to state 0 and the buy button shows until the
 * weapon is bought; otherwise the icons go to state 1 with the button hidden. Pressing buy swaps
 * this menu for the purchase menu and wires up its events and back action.
 */
using UnityEngine;

public class LevelSelectionWeaponIcon : MonoBehaviour {
	
	public WeaponType.Type		wpnToUnlock;
	public UIButtonWelvitor		buyButton;
	public UIButtonMultiState[]	weaponIcons;
	public UIMenu				levelSelectionMenu;
	public UIMenu				buyMenu;
	public WeaponPurchase		wpnPurchaseMenu;
	
	// Use this for initialization
	void Start () {
		RegisterEvents();
		UpdateIcon();
	}

	// Update is called once per frame
	void Update () {
		UpdateIcon();
	}
	
	private void RegisterEvents()
	{
		if (buyButton != null)
		{
			buyButton.onClicked += GoToBuyMenu;
		}
	}
	
	private void UnregisterEvents()
	{
		if (buyButton != null)
		{
			buyButton.onClicked -= GoToBuyMenu;
		}
	}
	
	private void GoToBuyMenu(UIElement element)
	{
		levelSelectionMenu.show = false;
		buyMenu.show = true;
		wpnPurchaseMenu.RegisterEvents();
		wpnPurchaseMenu.SetBackEvent();
	}
	
	private void UpdateIcon()
	{
		if (weaponIcons != null)
		{
			if (WeaponsPurchased.IsLevelUnlocked(wpnToUnlock))
			{
				foreach(UIButtonMultiState icon in weaponIcons)
				{
					icon.ChangeState(0);
				}
				buyButton.show = (WeaponsPurchased.IsBought(wpnToUnlock))?false:true;
			}
			else
			{
				foreach(UIButtonMultiState icon in weaponIcons)
				{
					icon.ChangeState(1);
				}
				buyButton.show = false;
			}
		}
	}
}
