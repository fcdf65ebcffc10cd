/*
 * Drives a gold thief ship through a repeating cycle: sail to a reserved golden port, stop and
 * load portions from the gold chest, sail to a map corner, drop the gold there, then pick a new
 * port. Update runs the cycle as a state machine over the flags startLoad, loading and loaded, and
 * acts only while the navigator is not sailing. Loading begins when ShipMove raises onStaying
 * after Brake, and OnLoadingGold turns that callback into the loading flag. ReturnToSteal closes a
 * cycle by reserving the next port and clearing all three flags; HumanControl also calls it when
 * its control ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// "GoldStealer" script depends on "ShipMove" script. So if GoldStealer goes on a game object,
// also a ShipMove script will be automatically attached.
[RequireComponent(typeof (ShipMove))]
[RequireComponent(typeof (ShipGoods))]
[RequireComponent(typeof (ShipNavigator))]
public class GoldStealer : MonoBehaviour {
	/// <summary>
	/// Sampled once in Start into waitingTime, so one thief keeps the same delay between pickups
	/// for its whole life.
	/// </summary>
	public Interval stealSpeedSecs;      // random time to pickup gold portion  	
	
	/// <summary>
	/// Corner block chosen by FindEscortPoint; it is kept while escaping so the destination does
	/// not change every frame, and cleared on arrival so the next trip picks again.
	/// </summary>
	private Block escapeBlock;
	private GoldChest goldChest;         // Gold chests where you pickup gold			
	private ShipGoods goods;             // how many gold a thief is carrying			
	private NewCombo combo;              // combo counter that helps quantify how valuable thief is
	private bool hasReachedEnd;			 // indicate the thief has reached the escorting point whether or not				 
	private bool bMaySteal = true; 
	private bool loaded;				 //The thief has loaded the gold 
	private bool loading;                // The thief is loading the gold 
	private ShipMove move;               // cache ShipMove object reference 	 	 
	private ShipView view;				 //cache ShipView object
	private ShipNavigator navigator;     // Ship Navigator 		 	 	 
	private bool startLoad;              // The thief would loading the gold 		 	 	 	 		 
	private Block targetGoldenPort;      // Gold thief's target goldenport		 	 	 		 	 	 	 		 
	private float timeWaited;            // Time thief waited while loading the gold		 	 	 
	private float waitingTime;           // how long time thief should wait currently 		 							

	private static int goldPortNr = 0;	// How many golden ports are in the game		 
	
	//====================================================
	// Property
	//==================================================== 	
	public bool CanStealGold 
	{
		get 
		{
			return bMaySteal;
		}
		set 
		{
			bMaySteal = value;
		}
	}
	
	/// <summary>
	/// Is ready to load gold currently.
	/// </summary>
	/// <value>
	/// The is ready to load gold.
	/// </value>
	public bool IsReadyToLoadGold 
	{
		get 
		{
			return startLoad;
		}
	}
	
	/// <summary>
	/// Is loading gold currently.
	/// </summary>
	/// <value>
	/// The is load gold.
	/// </value>
	public bool IsLoadingGold 
	{
		get 
		{
			return loading;
		}
	}
	
	public bool IsEscortingGold 
	{
		get 
		{
			return loaded;
		}
		set
		{
			loaded = value;
		}
	}
	
	public bool HasReachedEnd 
	{
		get 
		{
			return hasReachedEnd;
		}
	}
	
	public Block TargetGoldenPort 
	{
		get 
		{
			return targetGoldenPort;
		}
		set 
		{
			targetGoldenPort = value;
		}
	}
	
	/// <summary>
	/// Reads and writes the same flag as CanStealGold. Clearing either one stops Update from
	/// starting or continuing a load, but a ship already carrying gold still escapes, because the
	/// loaded branch does not check it.
	/// </summary>
	public bool MaySteal 
	{
		get 
		{
			return bMaySteal;
		}
		set 
		{
			bMaySteal = value;
		}
	}		
	
	/// <summary>
	/// Start and initialize.
	/// </summary>
	void Start () {
		navigator = GetComponent(typeof(ShipNavigator)) as ShipNavigator;
		move = GetComponent(typeof(ShipMove)) as ShipMove;
		goods = GetComponent(typeof(ShipGoods)) as ShipGoods;
		view = GetComponent(typeof(ShipView)) as ShipView;
		combo = GetComponent<NewCombo>();
		
		goldChest = Scenario.current.goldChest;
		// attempt to take it from the scenario
		if (goldChest == null) {
				// if the first attempt failed, look for any tagged as such
			goldChest = 
					GameObject.FindGameObjectWithTag("GoldChest").GetComponent<GoldChest>();
		}
		waitingTime = stealSpeedSecs.random;
		
		startLoad = false;
		hasReachedEnd = false;
		loaded = false;
		loading = false;
		
		goods.goods = 0;
		move.onStaying -= OnLoadingGold;
	}
	
	/// <summary>
	/// Thief updates its state.
	/// </summary>
	void Update () {

		// Shows or hides the gold cargo every frame from the carried amount, independent of the
		// state machine below.
		if (view != null && goods != null)
		{
			if (goods.goods > 0)
			{
				view.ShowGold();
			}
			else
			{
				view.HideGold();
			}
		}

		//if the thief is not moving
		if (navigator.IsSailing == false)
		{
			// Escape phase: SailTo is reissued on each idle frame until the ship is within 80
			// units of the corner. There the gold is handed over through StealGold and the cycle
			// restarts.
			if (loaded)
			{
				if (escapeBlock == null)
				{
					escapeBlock = FindEscortPoint();
				}
				navigator.SailTo (escapeBlock);
				hasReachedEnd = false;
				float approachRadius = 80.0f;
				if (Utils.IsDistanceLow(transform.position, escapeBlock.position, approachRadius))
				{
					view.HideGold();
					if (goods != null)
					{
						goods.StealGold();
					}
					hasReachedEnd = true;
					escapeBlock = null;
					ReturnToSteal();
				}
			}
			//if the thief has not reach the gold , continue loading
			else if (MaySteal)
			{
				if (loading)
				{
					// startLoad marks the first loading frame, so the steal animation plays once
					// per stop.
					if (startLoad)
					{
						if (view != null)
						{
							view.ShowStealGold();
						}
						startLoad = false;
					}
					if (goldChest == null) // if no one can pickup gold from chest, then finishing load
					{
						loading = false;
					}
					else {
						// Each pickup waits until timeWaited reaches waitingTime. With waitingTime
						// 2, portion 10 and capacity 30, the thief picks up three times over about
						// 6 seconds, and then the capacity check ends loading.
						int steal = goldChest.portion;
						timeWaited += Time.deltaTime;
						if (steal > 0 && goods.goods < goods.capacity) 
						{
							if (timeWaited >= waitingTime) { 
								goldChest.PickUp();
								timeWaited = 0.0f;
								goods.goods += steal;
							}
						}
						else 
						{
							// Loading also ends when the chest offers a zero portion.
							loading = false; 
						}
					}
					// Leaving the loading state switches to escorting, stops listening for
					// onStaying and calls the reserved port's open methods before forgetting it.
					if (!loading) 
					{
						loaded = true;
						move.onStaying -= OnLoadingGold;
						if (targetGoldenPort != null)
						{
							targetGoldenPort.OpenBlock();
							targetGoldenPort.OpenGoldPort();
							targetGoldenPort = null;
						}
					}
				}
				else if (!startLoad && navigator.CurrentTarget != null && navigator.CurrentTarget.goldenPort) 
				{ 
					// Arriving at a golden port: the ship brakes and waits for ShipMove's
					// onStaying callback to set loading.
					move.Brake();
					move.onStaying += OnLoadingGold;
					startLoad = true;
				}
				else if (startLoad == false && targetGoldenPort)
				{
					// Otherwise the ship heads back toward its reserved port whenever the
					// navigator is idle.
					navigator.SailTo(targetGoldenPort);
				}
			}
		}
	}
	
	/// <summary>
	/// Find the Nearest gold port from current thief.
	/// </summary>
	/// <returns>
	/// The nearest gold port.
	/// </returns>
	public Block FindNearestGoldPort()
	{
		Vector3 selfPos = gameObject.transform.position;
		List<Block> goldenPorts = Map.current.AllPorts;
		// Picks the closest unreserved port by squared distance and reserves it. If every port is
		// already reserved, goldenPorts[0] is never replaced, so that port is tagged and returned.
		// The method returns null only for an empty port list.
		if (goldenPorts.Count > 0)
		{
			Block nearestPort = goldenPorts[0];
			float distance = float.MaxValue;
			foreach (Block port in goldenPorts)
			{
				float newDistance = (selfPos - port.position).sqrMagnitude;
				if (newDistance < distance && port.IsPortReserved == false)
				{
					distance = newDistance;
					nearestPort = port;
				}
			}
			
			nearestPort.TagForPortReserved();
			return nearestPort;
		}
		return null;
	}
	
	/// <summary>
	/// Find the island escorting points.
	/// </summary>
	/// <returns>
	/// The gold escorting point.
	/// </returns>
	public Block FindEscortPoint()
	{
		int x = 0;
		int y = 0;
		
		// Rounding Random.value gives 0 or 1, so each axis lands on 0 or maxBlock. While the chest
		// is empty the corner is pulled 35 blocks inward: with maxBlock.x 100, x becomes |0-35| =
		// 35 or |100-35| = 65.
		if (goldChest.gold == 0) 
		{
			x = (int)Mathf.Abs(Mathf.Round(UnityEngine.Random.value) * Map.current.maxBlock.x - 35);
			y = (int)Mathf.Abs(Mathf.Round(UnityEngine.Random.value) * Map.current.maxBlock.y - 35);
		}
		else 
		{
			x = (int)Mathf.Round(UnityEngine.Random.value) * Map.current.maxBlock.x;
			y = (int)Mathf.Round(UnityEngine.Random.value) * Map.current.maxBlock.y;
		}
		
		Block escortPoint = Map.current.GetBlock(x, y);
		return  escortPoint;
	}

	/// <summary>
	/// Find the island escorting point.
	/// </summary>
	/// <returns>
	/// The position of escorting point.
	/// </returns>
	public Vector3 FindEscortPointPos()
	{
		// Makes the same corner choice as the non-empty case of FindEscortPoint, but returns the
		// world position instead of the block.
		int x = (int)Mathf.Round(UnityEngine.Random.value) * Map.current.maxBlock.x;
		int y = (int)Mathf.Round(UnityEngine.Random.value) * Map.current.maxBlock.y;
		
		Block escortPoint = Map.current.GetBlock(x, y);
		return escortPoint.position;
	}

	/// <summary>
	/// Handler for ShipMove.onStaying, attached only while braking at a port; dPos is ignored.
	/// </summary>
	private void OnLoadingGold(Vector3 dPos)
	{
		loading = true;
	}

	/// <summary>
	/// Reserves and targets the nearest free port, then clears all three phase flags so Update
	/// treats the ship as travelling to load again.
	/// </summary>
	public void ReturnToSteal()
	{
		targetGoldenPort = FindNearestGoldPort();
		navigator.SailTo(targetGoldenPort);
		startLoad = false;
		loading = false;
		loaded = false;
	}
}
