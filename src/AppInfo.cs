/*
 * Holds build-wide switches and store identifiers as static fields, and derives the active app id,
 * bundle id and per-weapon purchase ids from PAYINGVERSION. Static field initializers run once, in
 * textual order, when the class is first used. Every PAYINGVERSION ? commercial : free choice is
 * therefore fixed at that moment, and later assignments to PAYINGVERSION do not update the derived
 * fields.
 */
using UnityEngine;

public static class AppInfo
{
    public static int PCVERSION = 1;
    public static int PCVERSIONMAJOR = 0;
    public static int PCVERSIONMINOR = 0;
    public static bool PCDEBUG = false;
    public static bool ANDROID = false;

    public static string PUBLICKEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    public static bool GOOGLEPLAY = false;
    public static bool INSTALLERATTACHED = false;
    public static bool BILLINGENABLED = true;
    public static bool BANNERS = false;

    public static bool IPAYINGVERSION = true;
    public static bool ICHEATMYWEAPONS = false;
    public static bool ICHEATMYHOTKEYWEAPONS = false;

    public static bool ISAPPSTOREBUILD = false;
    public static bool IMCHEATING = false;

    /// <summary>
    /// PAYINGVERSION takes the value of IPAYINGVERSION at type initialization. It must stay
    /// declared above every field that reads it, because a field initialized before it would see
    /// the default false.
    /// </summary>
    public static bool PAYINGVERSION = IPAYINGVERSION;
    /// <summary>
    /// Both Set1 ids hold the same string, so AppPurchaseStringSet1 is the same in the paying and
    /// the free build.
    /// </summary>
    public static string AppComPurchaseStringSet1 = "sea_free_starter_pack";
    public static string AppFreePurchaseStringSet1 = "sea_free_starter_pack"; 

    /// <summary>
    /// These private commercial ids and the free ids below are read only by the AppPurchaseString*
    /// selectors further down, each of which picks one id from a pair.
    /// </summary>
    private static string AppComPurchaseStringNet = "sea_commercial_net";
    private static string AppComPurchaseStringFartBomb = "sea_commercial_fart_bomb";
    private static string AppComPurchaseStringCluster = "sea_commercial_cluster";
    private static string AppComPurchaseStringMine = "sea_commercial_mine_barrel";
    private static string AppComPurchaseStringMortar = "sea_commercial_mortar";
    private static string AppComPurchaseStringTurret = "sea_commercial_floating_turret";
    private static string AppComPurchaseStringVortex = "sea_commercial_vortex_mine";
    
    private static string AppFreePurchaseStringNet = "sea_free_net";
    private static string AppFreePurchaseStringFartBomb = "sea_free_fart_bomb"; 
    private static string AppFreePurchaseStringCluster = "sea_free_cluster";
    private static string AppFreePurchaseStringMine = "sea_free_mine_barrel";
    private static string AppFreePurchaseStringMortar = "sea_free_mortar";
    private static string AppFreePurchaseStringTurret = "sea_free_floating_turret";
    private static string AppFreePurchaseStringVortex = "sea_free_vortex_mine";
    
    public static int AppleIDFree = 0;    
    public static int AppleIDCommercial = 0;

    public static string sAppleIDFree = "YOUR_APPLE_APP_ID_FREE";    
    public static string sAppleIDCommercial = "YOUR_APPLE_APP_ID_COMMERCIAL";
    /// <summary>
    /// With PAYINGVERSION true this resolves to sAppleIDCommercial, otherwise to sAppleIDFree;
    /// BundleId and AppleID follow the same pattern.
    /// </summary>
    public static string sAppleID = PAYINGVERSION ? sAppleIDCommercial : sAppleIDFree;

    public static string BundleIdFree = "com.example.game.free";    
    public static string BundleIdCommercial = "com.example.game.commercial";
    public static string BundleId = PAYINGVERSION ? BundleIdCommercial : BundleIdFree;
    
    public static int AppleIDRennetraDE = 0;
    public static string sAppleIDRennetraDE = "YOUR_APPLE_APP_ID_DE";
    public static string BundleIdRennetraDE = "com.example.game.de";
    
    public static int AppleIDRennetraTH = 0;
    public static string sAppleIDRennetraTH = "YOUR_APPLE_APP_ID_TH";
    public static string BundleIdRennetraTH = "com.example.game.th";
    
    public static int AppleID = PAYINGVERSION ? AppleIDCommercial : AppleIDFree;
    /// <summary>
    /// Each selector returns the commercial id when PAYINGVERSION is true; for example,
    /// AppPurchaseStringNet becomes "sea_commercial_net" instead of "sea_free_net".
    /// </summary>
    public static string AppPurchaseStringSet1 = PAYINGVERSION ? AppComPurchaseStringSet1 : AppFreePurchaseStringSet1;
    public static string AppPurchaseStringNet = PAYINGVERSION ? AppComPurchaseStringNet : AppFreePurchaseStringNet;
    public static string AppPurchaseStringFartBomb = PAYINGVERSION ? AppComPurchaseStringFartBomb : AppFreePurchaseStringFartBomb;
    public static string AppPurchaseStringCluster = PAYINGVERSION ? AppComPurchaseStringCluster : AppFreePurchaseStringCluster;
    public static string AppPurchaseStringMine = PAYINGVERSION ? AppComPurchaseStringMine : AppFreePurchaseStringMine;
    public static string AppPurchaseStringMortar = PAYINGVERSION ? AppComPurchaseStringMortar : AppFreePurchaseStringMortar;
    public static string AppPurchaseStringVortex = PAYINGVERSION ? AppComPurchaseStringVortex : AppFreePurchaseStringVortex; 
    public static string AppPurchaseStringTurret = PAYINGVERSION ? AppComPurchaseStringTurret : AppFreePurchaseStringTurret;

    /// <summary>
    /// Evaluates to the negation of ANDROID at type initialization; MainMenu.Update reads it to
    /// decide whether to hide its heyzapButton.
    /// </summary>
    public static bool USEHEYZAP = ANDROID ? false : true;
}
