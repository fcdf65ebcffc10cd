/*
 * Deactivates its GameObject on Awake unless AppInfo.PCDEBUG is set.
 */
using UnityEngine;

public class DebugDisable : MonoBehaviour
{
	void Awake ()
	{
		if (!AppInfo.PCDEBUG)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
