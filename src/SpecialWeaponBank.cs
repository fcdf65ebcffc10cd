/*
 * Holds a UI layer and its weapon buttons, four slots by default. SetActive shows or hides the
 * layer and refreshes the buttons' state only when showing it. GetButtonHit finds the button under
 * a world point.
 */
using UnityEngine;

public class SpecialWeaponBank : MonoBehaviour
{
    public  UILayer		m_uiLayer;
    public  SpecialWeaponButton[] 	m_weaponButtons = new SpecialWeaponButton[4];

    private void Awake()
    {
        m_uiLayer = GetComponent<UILayer>();
    }

    public void SetActive(bool active)
    {
        m_uiLayer.show = active;
        
        if (active)
        {
	         foreach (SpecialWeaponButton button in m_weaponButtons)
	         {
	             if (button != null)
	             {
	                 button.UpdateState(active);
	             }
	         }
        }
    }
    
    public SpecialWeaponButton GetButtonHit(Vector3 worldPoint)
    {
        // Projects the point to the screen and back into a ray from the UI camera. The first
        // button whose weapon or buy button contains the ray is returned, and null means nothing
        // was hit.
        Vector3 gui = UIManager.current.camera.WorldToScreenPoint(worldPoint);
        Ray guiRay = UIManager.current.camera.ScreenPointToRay(gui);
        
        foreach (SpecialWeaponButton button in m_weaponButtons)
        {
            if (button != null)
            {
                if (button.m_weaponButton.Contains(guiRay) || button.m_buyButton.Contains(guiRay))
                {
                    return button;
                }
            }
        }
        return null;
    }
}
