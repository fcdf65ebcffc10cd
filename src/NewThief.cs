/*
 * Points its GoldStealer at the nearest gold port on Start and exposes the stealer's gold states
 * as read-only queries.
 */
using UnityEngine;

[RequireComponent(typeof(Health))]
[RequireComponent(typeof(GoldStealer))]
public class NewThief : MonoBehaviour
{
	GoldStealer stealer;

	public float cowardice = 0.5f;

	void Start ()
	{
		GoldStealer gs = GetComponent(typeof(GoldStealer)) as GoldStealer;
		stealer = gs;
		gs.TargetGoldenPort = gs.FindNearestGoldPort();
	}

	void Update ()
	{

	}

	/// <summary>
	/// Each query returns false when no GoldStealer was found, rather than throwing.
	/// </summary>
	public bool GetIsReadyToLoad()
	{
		if(stealer != null)
		{
			return stealer.IsReadyToLoadGold;
		}
		
		return false;
	}

	public bool GetIsLoading()
	{
		if(stealer != null)
		{
			return stealer.IsLoadingGold;
		}
		
		return false;
	}

	public bool GetIsLoaded()
	{
		if(stealer != null)
		{
			return stealer.IsEscortingGold;
		}
		
		return false;
	}

	public bool GetHasEscaped()
	{
		if(stealer != null)
		{
			return stealer.HasReachedEnd;
		}
		
		return false;
	}
}
