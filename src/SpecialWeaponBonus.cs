/*
 * Pickup bonus that shows a localized message, unlocks all weapon sets, grants one ammo to two
 * hero weapons, refreshes the special weapons HUD and removes itself.
 */
using UnityEngine.Serialization;
using System.Collections.Generic;

public class SpecialWeaponBonus : Bonus
{
    private string message = "str_msg_pickup_GIFTBOX";

    public SpecialWeaponBonus()
    {

    }

    protected override void OnTaking()
    {
        ShowDescription(Language.Get(message));
        WeaponsPurchased.UnlockAllSets();
        if (Scenario.current.heroShip != null)
        {
            List<Weapon> weapons = Scenario.current.heroShip.arsenal.weapons;
            foreach (Weapon weapon in weapons)
            {
                if (weapon != null)
                {
                    bool wasBought = weapon.isBought;
                    // The list must hold at least ten weapons. Slots 9 and 6 get one more ammo if
                    // already bought, or exactly one if not, and are then unlocked.
                    if (weapon == weapons[9] || weapon == weapons[6])
                    {
                        if (wasBought)
                            weapon.AddAmmo(1);
                        else
                            weapon.SetAmmo(1);
                        weapon.UnlockWeapon();
                    }
                }
            }
        }
        HUDController.current.specialWeapons.ShowWeapons();
        Destroy();
    }
}
