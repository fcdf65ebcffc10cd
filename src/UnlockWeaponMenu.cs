/*
 * Announces an unlocked weapon after a win, showing the logo and text at the unlocked index from
 * two parallel arrays. Activate subscribes the Continue and Buy handlers and shows the menu.
 * Either handler unsubscribes and hides the menu: Continue returns to the win menu, and Buy hands
 * over to the weapon purchase layer, which is set up so that its back action leads here.
 */
using UnityEngine;

public class UnlockWeaponMenu : UIMenu
{
    public UIView[] weaponTexts;
    public UIView[] weaponLogos;
    public UITextView wpnText1;
    public UITextView wpnText2;
    public UIButtonWelvitor continueButton;
    public UIButtonWelvitor BuyButton;
    public WeaponPurchase wpnPurchase;           // ref to wpn Purchase menu
    public UILayer wpnLayer;              // ref to wpn Purchase layer

    /// <summary>
    /// Index into weaponLogos and weaponTexts; with a value of 0, Activate shows no weapon.
    /// </summary>
    int wpnUnlockedIndex;

    public int WpnUnlockIndex
    {
        get { return wpnUnlockedIndex; }
        set { wpnUnlockedIndex = value; }
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        continueButton.onClicked += OnContinueClicked;
        BuyButton.onClicked += OnBuyButtonClicked;
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        continueButton.onClicked -= OnContinueClicked;
        BuyButton.onClicked -= OnBuyButtonClicked;
    }
    
    private void OnContinueClicked(UIElement arg)
    {
        UnRegisterEvents();
		show = false;
        HUDController.current.ShowGameWinMenu(false);
    }
    
    private void OnBuyButtonClicked(UIElement arg)
    {
        UnRegisterEvents();
		show = false;
        // Without both references, the menu just hides and nothing else opens.
        if(wpnPurchase!=null && wpnLayer!=null)
        {
            wpnPurchase.RegisterEvents();
            wpnPurchase.SetBackUnlockEvent();
            // The calls on wpnPurchase happen before its layer is shown, so the layer opens
            // already wired.
            wpnPurchase.PrevIsUnlock = true;
            wpnLayer.show = true;
        }
    }

    void HideAll()
    {
        foreach (UIView view in weaponLogos)
        {
            if (view!=null)
                view.show = false;
        }
        foreach (UIView view in weaponTexts)
        {
            if (view != null)
                view.show = false;
        }
    }

    /// <summary>
    /// wpnIndex must lie inside both arrays. Every view is hidden first, so only one weapon stays
    /// visible.
    /// </summary>
    public void showWeapon(int wpnIndex)
    {
        HideAll();
        if (weaponLogos[wpnIndex]!=null)
            weaponLogos[wpnIndex].show = true;
        if (weaponTexts[wpnIndex] != null)
        {
            // The text at index 2 is always left hidden, even when the view exists.
            if(wpnIndex!=2) //do not show
                weaponTexts[wpnIndex].show = true;
            else
                weaponTexts[wpnIndex].show = false;
        }
    }

    public void SetText(string s1, string s2)
    {
        if(wpnText1 != null)
        {
            wpnText1.text = s1;
        }
        if(wpnText2 != null)
        {
            wpnText2.text = s2;
        }
    }

    public void Activate()
    {
        RegisterEvents();
		show = true;
        
        // In the paying build the Buy button is hidden for index 2, and nothing here shows it
        // again for later indices.
        if (AppInfo.PAYINGVERSION)
        {
            if (wpnUnlockedIndex == 2)
            {
                if (BuyButton != null)
                    BuyButton.show = false;
            }
        }

        // For index 0, the views keep whatever visibility they already had.
        if(wpnUnlockedIndex != 0)
        {
            showWeapon(wpnUnlockedIndex);
        }
    }
}
