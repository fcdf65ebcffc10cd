/*
 * Drives a thief ship through a mission sequence. It heads for the gold chest's nearest port,
 * loads gold once stopped there, then sails to an exit point where it steals the gold and destroys
 * its ship. Each fixed tick advances a timer, re-issues MoveTo, may switch Fight to Gold, and on
 * the tick a mission changes calls the matching To* method. Near the player it aims, and it also
 * fights while in Fight. The ship-move events OnLoading and OnOut carry the loading and exit
 * steps.
 */
using System;
using UnityEngine;


public class Thief : Pirate
{
	private bool fight;
	private bool loaded;
	private bool loading;
	public float cowardice = 0.5f;
	public float fightingTime = 60;
	private float timer;
	/// <summary>
	/// Stores the current goal and the one before it; Set shifts current into prev, and Reset puts
	/// prev back as current.
	/// </summary>
	private class Mission
		{
			public enum Type
			{
				No,
				Fight,
				Gold,
				Complete
			}

			private Type currentState;
			private Type prevState;
		
			public Mission(Type arg)
			{
				currentState = prevState = arg;
			}

			public Mission() : this(Type.No) { }

			public Type current  { get { return currentState; } }
			public Type prev     { get { return prevState; } }
			
			public void Set(Type arg)
			{
				prevState = currentState; 
				currentState = arg;
			}

			public void Reset()
			{
				currentState = prevState;
			}
		}
		private readonly Mission mission = new Mission();

		private Vector3 OutPoint
		{
			get
			{
				return World.GetOutPoint(ship.position);
			}
		}

        private Vector3 GoldTarget
		{
			get
			{
				return goldChest.GetNearPort(ship.position);
			}
		}
		
    void Start()
		{
			// This makes prev No and current Gold, so the first OnFixedUpdate sees a change and
			// calls ToGold.
			mission.Set(Mission.Type.Gold);
			
			FightInit();
		}
		
	protected override void OnFixedUpdate()
	{
		timer += Time.deltaTime;
		// Movement is re-issued only on ticks divisible by obstacleDelay, and never while loading.
		if (tick % obstacleDelay == 0 && !loading)
		    MoveTo(targetPoint);

		if (mission.current == Mission.Type.Fight)
		{
			// Fighting ends once the shared timer passes fightingTime or healthState is at or
			// below cowardice.
			if (ship.GetHealth().healthState <= cowardice || timer > fightingTime)
				mission.Set(Mission.Type.Gold);
			else
				targetPoint = PlayerTarget;
		}
		
		// loaded stays true once set by OnLoading, so as soon as loading stops the mission becomes
		// Complete.
		if (loaded && !loading)
			mission.Set(Mission.Type.Complete);
		
		// The change to the new target runs only on the frame the goal changes. The last line
		// makes prev equal current.
		if (mission.prev != mission.current)
		{
			switch (mission.current)
			{
				case Mission.Type.Fight:
					ToFight();
					break;
				case Mission.Type.Gold:
					ToGold();
					break;
				case Mission.Type.Complete:
					ToOut();
					break;
			}
		}
		
		if (Utils.IsDistanceLow(ship.position, PlayerTarget, aimRange))
			{
				if (mission.current == Mission.Type.Fight)
					Fighting();
				Aim();
			}
			
			// Within 50 of the port, the ship is told to stay once within 25 and OnLoading is
			// attached to onStaying. mandatoryStop is held true except when the ship has stopped
			// before loading began.
			if (mission.current == Mission.Type.Gold && Utils.IsDistanceLow(targetPoint, ship.position, 50))
			{
				if (Utils.IsDistanceLow(targetPoint, ship.position, 25))
				{
					ship.GetMove().Stay();
				}
				ship.GetMove().onStaying += OnLoading;
				CollisionChecker cc = GetComponent<CollisionChecker>();
                if (cc != null)
                    cc.mandatoryStop = true;

				if (cc != null && !loaded && !loading && ship.GetMove().CurrentSpeed == 0)
				{
					cc.mandatoryStop = false;
				}
			}
			else
			{
				// Leaving the zone detaches OnLoading and releases the stop.
				ship.GetMove().onStaying -= OnLoading;
				CollisionChecker cc = GetComponent<CollisionChecker>();
                if (cc != null)
                    cc.mandatoryStop = false;
			}
			
			mission.Set(mission.current);
	}

	protected override void UpdateBehaviour()
    {
	}

	private void ToFight()
	{
		targetPoint = PlayerTarget;
		MoveTo(targetPoint);
	}
	
	private void ToGold()
	{
	    targetPoint = GoldTarget;
		MoveTo(targetPoint);
	}
	
	private void ToOut()
	{
	    // OnLoading is detached so that staying at the exit cannot restart loading; OnOut runs
	    // when the move ends.
	    ship.GetMove().onStaying -= OnLoading;
		ship.GetMove().onMoveEnded += OnOut;
		targetPoint = OutPoint;
		MoveTo(targetPoint);
	}
	
	/// <summary>
	/// A portion of 0 or a failed Load ends loading. With portion 0, loaded is already true, so the
	/// next tick sets Complete and calls ToOut.
	/// </summary>
	private void Loading()
	{
	    int portion = goldChest.portion;
		if (portion > 0)
		{
			if (ship.GetGoods().Load(portion))
				goldChest.PickUp();
			else
				loading = false;
		}
		else
			loading = false;
	}

	private void OnLoading(Vector3 deltaPos)
	{
		if (ship.GetMove().CurrentSpeed <= 0)
		{
			loading = true;
			loaded = true;
			Loading();
		}
		else
			loading = false;
	}
	
	private void OnOut()
	{
	    // OnOut detaches itself before stealing the gold and destroying the ship.
	    ship.GetMove().onMoveEnded -= OnOut;
		ship.GetGoods().StealGold();
		ship.Destroy();
	}

	public override void UpdateTarget()
    {
		// Re-aims at the hero when one exists and recomputes targetPoint for the current mission.
		if (Scenario.current.heroShip != null)
			{
				target = Scenario.current.heroShip;
			}
			
			switch (mission.current)
			{
				case Mission.Type.Fight:
				    targetPoint = PlayerTarget;
					break;
				case Mission.Type.Gold:
				    targetPoint = GoldTarget;
					break;
				case Mission.Type.Complete:
				    targetPoint = OutPoint;
					break;
			}
	}
}
