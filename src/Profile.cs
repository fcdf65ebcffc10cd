/*
 * Keeps the player's gold, ship count and health in SecurePlayerPrefs. Gold and ships are stored
 * as strings, and their getters write the default the first time a key is missing. The static
 * constructor resets the ship count to MaxShipsAmount on the first use of the class in a run.
 */
using UnityEngine;

public class Profile
{
    static readonly string SAVE_VERSION = "PCVersion";

    static readonly int defaultMaxHealth = 500;
    static readonly int defaultShipAmount = 3;
    static readonly int defaultGoldAmount = 0;

    static readonly string PGM = "PlayerGoldAmount";
    static readonly string PSM = "PlayerShipAmount";

    public static int PlayerGoldAmount
    {
        get {
            if (!SecurePlayerPrefs.HasKey(PGM))
            {
                SecurePlayerPrefs.SetString(PGM, defaultGoldAmount.ToString());
            }
            // int.Parse throws if the stored text is not an integer.
            return int.Parse(SecurePlayerPrefs.GetString(PGM));
        }
        set
        {
            SecurePlayerPrefs.SetString(PGM, value.ToString());
        }
    }

    public static readonly int MaxShipsAmount = 3;

    static readonly string playerHealthKey = "SEA_PlayerHealth";

    public static int PlayerShipAmount
    {
        get { 
            if (!SecurePlayerPrefs.HasKey(PSM))
            {
                SecurePlayerPrefs.SetString(PSM, defaultShipAmount.ToString());
            }
            return int.Parse(SecurePlayerPrefs.GetString(PSM)); 
        }
        set { SecurePlayerPrefs.SetString(PSM, value.ToString() ); }
    }
	public static int PlayerHealth
	{
        // A missing health key reads as 500.
        get { return SecurePlayerPrefs.GetInt(playerHealthKey, defaultMaxHealth); }
		// Writes are clamped, so 600 is stored as 500 and −5 as 0.
		set { SecurePlayerPrefs.SetInt(playerHealthKey, Mathf.Clamp (value, 0, defaultMaxHealth)); }
	}


    static Profile()
    {
        PlayerShipAmount = MaxShipsAmount;
    }

}
