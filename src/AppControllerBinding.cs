/*
 * Bridges game code to native iOS functions through the "__Internal" import, with one public
 * static wrapper for each native entry point. Only InAppPurchaseRestoreItems forwards its call,
 * and only on the iPhone player. The other public wrappers have empty bodies, so calling them does
 * nothing here.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AppControllerBinding 
{
	/// <summary>
	/// "__Internal" binds to symbols statically linked into the iOS player binary, so these externs
	/// resolve only in iOS builds.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _InAppPurchaseRestoreItems();
	[DllImport ("__Internal")]
	private static extern void _FlurryTrackEvent(string eventName);
	[DllImport ("__Internal")]
	private static extern void _FlurryReportFirstOccurrence(string eventName, string levelName, int totalTimeSpent);
	[DllImport ("__Internal")]
	private static extern void _FlurryReportLevelStart(string eventName, string levelName, bool isFirstTime);
	[DllImport ("__Internal")]
	private static extern void _FlurryReportLevelEnd(string eventName, string levelName, int playTime, int amountOfDeaths, bool isFirstTime);
	[DllImport ("__Internal")]
	private static extern void _FlurryReportPurchase(string eventName, string purchasedItem, string lastPlayedLevel, int totalTimeSpent);
	
	public static void InAppPurchaseRestoreItems(string eventName) {
		// The platform check keeps the native call from running in the editor or on other
		// platforms, where the symbol does not exist.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_InAppPurchaseRestoreItems();
		}
	}

	public static void FlurryTrackEvent(string eventName) {
	}
	
	public static void FlurryReportFirstOccurrence(string eventName, string levelName, int totalTimeSpent) {
	}
	
	public static void FlurryReportLevelStart(string eventName, string levelName, bool isFirstTime) {
	}
	
	public static void FlurryReportLevelEnd(string eventName, string levelName, int playTime, int amountOfDeaths, bool isFirstTime) {
	}
	
	public static void FlurryReportPurchase(string eventName, string purchasedItem, string lastPlayedLevel, int totalTimeSpent) {
	}
}
