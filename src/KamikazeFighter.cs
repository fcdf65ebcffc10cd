/*
 * Turns a ship into a timed suicide rammer aimed at the hero. It sails toward the hero, and once
 * within 80 units it sounds an alarm, raises its speed settings and starts a fuse. When the fuse
 * runs out or CheckHit reports contact, the ship kills itself through its own Health. Death raises
 * NewShip's onDest or onDestroyed, and OnDie handles either one by playing the explosion, damaging
 * everything nearby through AreaDamage and restoring the saved movement settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * Kamikaze Fighter when fighting.
 * 
 * **/
public class KamikazeFighter : MonoBehaviour
{
	public MeshRenderer shipRenderer;
	public GameObject explosionEffect;
	public GameObject explosionEffectLow;
	public SoundManager.Clip explosionSound;

	private Target heroTarget = null;
	
	ShipNavigator navigator;
	
	private bool isRamming;

	public float explodeTime = 3.0f;
	public float ramSpeedFactor = 2.5f;
	public float accelerationFactor = 2f;
	public float maxSpeedFactor = 1.5f;
	private Pathfinder pathFinder = null;
	private ShipMove moveConfig = null;
	private ShipTarget selfTarget = null;
	private Health shipHealth = null;
	private List<Target> targetList;
	//for restoring movement params
	private float origAccelerationFactor;
	private float origMaxSpeedFactor;
	private float origMinSpeed;
	
	public float ramActivatingRange = 80;
	/*the maximum range that the kamikaze ship can damage others*/
	public float maxAreaDamageRadius = 50;
	/* this is half of the maximized damaged radius
	 * The targets inside it take full damage, the targets between it and
	 * the maximum radius take reduced damage*/
	public float halfAreaDamageRadius = 30;

	/// <summary>
	/// Copy of the starting explodeTime, used to refill the fuse after each explosion.
	/// </summary>
	private float maxExplodeTime = 0.0f; // maximized time will be charged every time it is killed.

	void Start ()
	{
		maxExplodeTime = explodeTime;
		navigator = GetComponent<ShipNavigator>();
		pathFinder = GetComponent<Pathfinder>();
		moveConfig = GetComponent<ShipMove>();
		selfTarget = GetComponent<ShipTarget>();
		shipHealth = GetComponent<Health>();
		NewShip ship = GetComponent<NewShip>();
		// Both death events are hooked, and OnDie unhooks both on its first call, so one death
		// triggers one explosion.
		ship.onDest += this.OnDie;
		ship.onDestroyed += this.OnDie;
		origAccelerationFactor = moveConfig.config.acceleration;
		origMaxSpeedFactor = moveConfig.config.speed.max;
		origMinSpeed = moveConfig.config.speed.min;
	}

	/// <summary>
	/// This ship is destroyed or dead.
	/// </summary>
	/// <param name="ship">
	/// the kamikaze ship
	/// </param>
	private void OnDie (NewShip ship)
	{
		PlayEffects ();
		AreaDamage ();
		ship.onDest -= this.OnDie;
		ship.onDestroyed -= this.OnDie;
		isRamming = false;
		heroTarget = null;
		// Restores the values Start saved, since ramming overwrote them in the movement config.
		this.moveConfig.config.speed.min = this.origMinSpeed;
		this.moveConfig.config.acceleration = origAccelerationFactor;
		this.moveConfig.config.speed.max = origMaxSpeedFactor;
		this.moveConfig.CalculateConfig();
	}

	void Update ()
	{
		ShipMove move = gameObject.GetComponent<ShipMove> ();
		
		if (shipHealth.isDead == true)
		{
			return;
		}
		
		//Check if the hero is in the kamikaze fighter activating range
		if (heroTarget != null && move.IsInVortex == false)
		{
			if (!navigator.IsSailing) {
				navigator.SailTo (heroTarget.transform.position);
			}
			
			//If the Kamikaze target is not ramming, then check if the ship is in the ramming range.
			//if so, then ramming..
			if (isRamming == false && Utils.IsDistanceLow(gameObject.transform.position, heroTarget.gameObject.transform.position, 80))
			{
				SoundManager.PlayOnce (SoundManager.Clip.KamikazeAlarm, 1.0f);
				isRamming = true;
				
				//update the ship's moving parameter
				moveConfig.config.speedLimitRatio = this.maxSpeedFactor;
				// Minimum speed is set equal to the boosted maximum so the ship cannot slow while
				// ramming. A top speed of 20 with ramSpeedFactor 2.5 gives 50 for both.
				float sp;
				sp = moveConfig.config.speed.max = moveConfig.config.speed.max * ramSpeedFactor;//speed up by ramspeedFactor;
				moveConfig.config.speed.min = sp; 
				
				// Acceleration is replaced by accelerationFactor, not multiplied by it.
				moveConfig.config.acceleration = accelerationFactor; //increase the acceleration
				moveConfig.config.friction = 1f; // for making ship moving faster
				moveConfig.CalculateConfig(); 

				moveConfig.ChangeMaxSpeed (sp);
				navigator.SailTo (heroTarget.transform.position);
			}
		}  else if (Scenario.current.heroShip != null) {
			heroTarget = Scenario.current.heroShip.target;
		}
		
		//Checks if the Kamikaze Fighter is ramming
		if (isRamming == true)
		{
			// The fuse counts down from explodeTime, 3 seconds by default. Damage equal to current
			// health kills the ship, which fires OnDie.
			explodeTime -= Time.deltaTime;
			if (explodeTime <= 0.0f || CheckHit() == true)
			{
				shipHealth.Damage(shipHealth.current);
				// Refilled so the next ram starts with the full fuse.
				explodeTime = maxExplodeTime;
			}
		}
	}
	
	/// <summary>
	/// Plays the effects before destroyed.
	/// </summary>
	private void PlayEffects()
	{
		SoundManager.StopSound (SoundManager.Clip.KamikazeAlarm);
		SoundManager.PlayOnce (SoundManager.Clip.KamikazeExplode, 1.0f);
		if (this.explosionEffect != null) {
			Utils.NewInstantiate (this.explosionEffect, this.explosionEffectLow, transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Checks if terrain or enemy ship was hit.
	/// </summary>
	/// <returns> true, if it's hit. </returns>
	public bool CheckHit()
	{
		float headOffset = 0;
		// headOffset is the renderer's full x extent; with no renderer it stays 0.
		if (shipRenderer != null) {
			Bounds bounds = shipRenderer.bounds;
			Vector3 extents = bounds.extents;
			headOffset = extents.x;
		}
		
		// Standing on an unwalkable block counts as a hit, so running into terrain detonates the
		// ship at once.
		Block block = Map.current.GetBlock (transform.position);
		if (block != null && block.IsWalkable == false) {
			return true;
		}
		
		foreach (Target candidate in World.GetTargets ()) {
			if (candidate != null && candidate != selfTarget && candidate.type == NewShip.ShipType.HERO) {
				if (Utils.IsDistanceLow (transform.position, candidate.transform.position, headOffset)) {
					return true;
				}
			}
		} 
		
		return false;
	} 
	
	private void AreaDamage() {

		// Works on a copy of the target list so the loop runs over a fixed set while damage is
		// dealt.
		Target[] targetList = new Target[World.GetTargets ().Count];
		World.GetTargets ().CopyTo(targetList);
		int iNumTarget = targetList.Length;
		for (int i = 0; i < iNumTarget; i++)
		{
			Target t = targetList [i];
			// Skips itself, the island, and DIVER, DRAGON and BIGBOSS types.
			if (t != null && t != selfTarget && t != Island.current.islandTarget 
			    && t.type != NewShip.ShipType.DIVER && t.type != NewShip.ShipType.DRAGON 
			    && t.type != NewShip.ShipType.BIGBOSS && t != null  && t != Island.current.islandTarget)
			{
				//Get the distance of the target
				float distance = Vector3.Distance(gameObject.transform.position, t.transform.position);
				//check has distance is lesser than the max damage radius (50)
				if (distance <= this.halfAreaDamageRadius &&  distance <= this.maxAreaDamageRadius)
				{
					// Within halfAreaDamageRadius (30), a target loses all its current health,
					// except a SERPENTINE, which loses 10% of its maximum health.
					if (t!= null && t.type == NewShip.ShipType.SERPENTINE) {
						Health health = t.gameObject.GetComponent<Health>();//give damage at 10% of their total health
						if (health != null) {
							float damageMax10p = health.maxHealth * 0.1f;
							health.Damage(damageMax10p);
						}
					}  else {
						Health h = t.gameObject.GetComponent<Health>();//kill it
						if (h != null) {
							h.Damage (h.current);
						}
					}
				}
				else if (distance > this.halfAreaDamageRadius && distance <= this.maxAreaDamageRadius)
				{//half of the max damage radius : dealing 5% of the targets
					// Between 30 and 50, ordinary targets lose half their current health, so 40 of
					// 80, and serpentines lose 5% of their maximum. Beyond 50 nothing is dealt.
					if (t!= null && t.type == NewShip.ShipType.SERPENTINE) {
						Health health = t.gameObject.GetComponent<Health>();
						if (health != null) {
							float damageMax5p = health.maxHealth * 0.05f;//give damage at 5% of their total health
							health.Damage(damageMax5p);
						}
					}  else {
						Health h = t.gameObject.GetComponent<Health>();
						if (h != null) {
							h.Damage (h.current/2);//deals half of their remaining health
						}
					}
				}
				
			}
		}
	}
}
