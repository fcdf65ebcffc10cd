/*
 * Caches a device check on its first call; the check as written finds nothing, so every call
 * returns false.
 */
using UnityEngine;

namespace DorraRo
{
	class HardwareUtilities
	{
		private static bool isJunkCached = false;
    	private static bool isJunk = false;

		public static bool IsDeviceOldPieceOfJunk()
		{
			if (isJunkCached)
				return isJunk;

			bool foundJunk = false;

			isJunkCached = true;
			isJunk = foundJunk;
			return isJunk;
		}
	}
}
