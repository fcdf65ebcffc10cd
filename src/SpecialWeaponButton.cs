/*
 * Represents one special weapon slot, which UpdateVisibility shows in one of three looks. An
 * enabled weapon shows a fire button with its ammo count, an enabled weapon without ammo shows
 * nothing, and any other weapon shows a lock icon with an optional buy button. UpdateState reads
 * the enabled and unlocked flags from WeaponsPurchased. OnButtonClicked either fires the weapon or
 * opens the purchase screen, depending on those flags.
 */
using UnityEngine;

public class SpecialWeaponButton : MonoBehaviour
{    
    public 	WeaponType.Type    m_weaponType;
    
    private Weapon            m_weapon;

    public  UIButtonWelvitor   m_buyButton;
    public  UIButtonWelvitor   m_weaponButton;
    public  UIView          m_weaponLockedIcon;
    public  TextMesh	    m_ammoCountView;

    private bool m_isUnlocked = false;
    private bool m_isEnabled = false;

    private static Color m_buyColor = new Color(1f, 1f, 1f, 0.75f);

    private void Update()
    {
        if (m_weapon == null && Scenario.current.heroShip != null)
        {
            // The numeric value of the weapon type is used as an index into the arsenal's weapon
            // list; until the hero ship exists, the count is not updated.
            m_weapon = Scenario.current.heroShip.arsenal.weapons[(int)m_weaponType];
        }

        if (m_weapon != null)
        {
            m_ammoCountView.text = m_weapon.ammo.ToString();
        }
    }
  
    public void UpdateState(bool active)
    {
        m_isUnlocked = 	WeaponsPurchased.IsLevelUnlocked(m_weaponType);
        m_isEnabled = 	WeaponsPurchased.IsBought(m_weaponType);
        UpdateVisibility();
    }
    
    public void SetEnabled(bool enable)
    {
		m_isEnabled = enable;
		m_isUnlocked = true;
    }
	
    public void UpdateVisibility()
    {
        if(!Options.lefthanded)
        {
            // Turns the parts by the negative of leftHandedOffset, undoing the offset that
            // SpecialWeaponArea adds to the bank layer. This keeps them at the same orientation
            // they have in left-handed mode.
            m_buyButton.transform.localRotation         = Quaternion.Euler(0f, 0f, -SpecialWeaponArea.leftHandedOffset);
            m_weaponButton.transform.localRotation      = Quaternion.Euler(0f, 0f, -SpecialWeaponArea.leftHandedOffset);
            m_weaponLockedIcon.transform.localRotation  = Quaternion.Euler(0f, 0f, -SpecialWeaponArea.leftHandedOffset);
            m_ammoCountView.transform.localRotation     = Quaternion.Euler(0f, 0f, -SpecialWeaponArea.leftHandedOffset);
        }
        else
        {
            m_buyButton.transform.localRotation         = Quaternion.identity;
            m_weaponButton.transform.localRotation      = Quaternion.identity;
            m_weaponLockedIcon.transform.localRotation  = Quaternion.identity;
            m_ammoCountView.transform.localRotation     = Quaternion.identity;
        }

        if(m_isEnabled && m_weapon != null && m_weapon.ammo <= 0)
        {
            m_weaponButton.show      = false;
            m_ammoCountView.gameObject.active = false;
            m_weaponLockedIcon.show  = false;
            m_buyButton.show         = false;
        }
        else if(m_isEnabled)
        {
            m_weaponButton.show = true;
            m_weaponLockedIcon.show = false;
            m_buyButton.show = false;
			m_ammoCountView.gameObject.active = true;
        }
        else
        {
            m_ammoCountView.gameObject.active = false;
            m_weaponButton.show = false;
            m_weaponLockedIcon.show = true;

            if (m_isUnlocked)
            {
                // A weapon that is unlocked but not bought shows its buy button at 75% opacity; a
                // locked weapon shows only the lock icon.
                m_buyButton.renderer.material.color = m_buyColor;
                m_buyButton.show = true;
            }
            else
            {
                m_buyButton.show = false;
            }
        }
    }
    
    public void OnButtonClicked(UIElement arg)
    {
        if (m_isEnabled && m_weapon != null)
        {
            m_weapon.Fire(1f);
            // Visibility is refreshed only when a shot leaves ammo at exactly 0; Update keeps the
            // count text current every frame.
            if (m_weapon.ammo == 0)
                UpdateVisibility();
        }
        else if (!m_isEnabled && m_isUnlocked)
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            
            HUDController.current.ActivateWeaponPurchaseScreen();            
        }
    }
}
