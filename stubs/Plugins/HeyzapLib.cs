// Stand-in for the achievements check-in service: a check-in is printed.
using UnityEngine;

public static class HeyzapLib
{
	public static void checkin()
	{
		checkin("");
	}

	public static void checkin(string message)
	{
		Debug.Log("Heyzap checkin: " + message);
	}
}
