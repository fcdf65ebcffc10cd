/*
 * Base for pickups that expire after lifeTime seconds and are collected by proximity to the
 * player's ship. Each FixedUpdate counts down the lifetime and, every delay-th tick, checks the
 * distance to the tracked ship. Inside takingRadius the bonus is taken and destroyed; inside
 * attractionRadius it starts moving toward the ship. The tracked ship comes from Scenario.current
 * at Start and is replaced whenever the scenario raises onHeroSpawned. Destroy removes that
 * subscription before destroying the object.
 */
using UnityEngine;

/// <summary>
/// Bonus base class.
/// </summary>
public class Bonus : AObject {
	
	public float attractionRadius = 30f;
	public float attractionSpeedAdd = 0.1f;
	public float delay = 10f;
	public GameObject takeEffect;
	public float takingRadius = 10f;
	public float lifeTime = 10f;
	public GameObject bonusDescr;
	public Scores scores;
	
	protected Ship playerShip;
	private int tick;
	private bool taking;
	private float attractionSpeed;
	protected bool IsTaken;

	
	void Start() {
		RegisterEvents();

		// take and init playership
		if (Scenario.current.heroShip != null) {
			PlayerInit(Scenario.current.heroShip);
		}
	}
	
	void FixedUpdate() {
		lifeTime-=Time.deltaTime;
		if (lifeTime <= 0) {
			OnTimeOut();
		}
		// Example: with delay 10 the check runs on ticks 0, 10, 20 and so on, not on every step.
		if (tick++ % delay == 0)
		CheckTaking();
		if(taking) {
			Attraction();
		}
	}
	
	private void PlayerInit(Ship ship) {
		playerShip = ship;
	}

	protected virtual void CheckTaking() {
		if(playerShip != null) {
			if((playerShip.position-position).sqrMagnitude <= takingRadius*takingRadius) {	// take it
				OnTaking();
				IsTaken = true;
			} else 
			if((playerShip.position-position).sqrMagnitude <= attractionRadius*attractionRadius) {
				taking = true;
				IsTaken = true;
			}
		}
	}

	protected virtual void Attraction() {
		if(playerShip!=null) {
			// Speed grows on every step, so the pull accelerates: with the default 0.1 the bonus
			// moves 0.1, then 0.2, then 0.3 units, and so on.
			attractionSpeed+=attractionSpeedAdd;
			position += (playerShip.position-position).normalized*attractionSpeed;
		} else {
			taking = false;
		}	
	}

	protected virtual void OnTaking() {
		//take effect - package taken!
		Utils.NewInstantiate(takeEffect, takeEffect, new Vector3(position.x, 0.1f, position.z), Quaternion.identity);

		if (scores != null) {
			scores.SetScores();
		}

		Destroy();
	}

	protected virtual void ShowDescription(string text) {
		if (bonusDescr != null) {
			GameObject descr = Instantiate(bonusDescr, position, Quaternion.identity) as GameObject;
			BonusDescr object_descr = descr.GetComponent<BonusDescr>();
			if (object_descr != null) {
				object_descr.Init(text);
			}
		}
	}

	protected virtual void OnTimeOut() {
		Destroy();
	}
	
	protected virtual void RegisterEvents() {
		Scenario.current.onHeroSpawned += PlayerInit;
	}

	protected virtual void UnregisterEvents() {
		Scenario.current.onHeroSpawned -= PlayerInit;
	}

	protected virtual void Destroy() {
		UnregisterEvents();
		Destroy (gameObject);
	}
	
	public bool BonusIsTaken() {
		return IsTaken;
	}
}
