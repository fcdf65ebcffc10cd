/*
 * Homing rocket with three flight phases, all driven from CheckGoDown. It flies straight for
 * homingTime seconds and then turns toward a rally point 200 units above the launch for
 * climbingTime seconds. After that it steers toward a chosen enemy until it drops below zero.
 * OnMoving moves it straight along forward, so only these rotation changes bend the path. Init
 * bypasses base.Init, so speed is not raised by 1.5. The RallyPoint object Init creates is removed
 * by Destroy along with the rocket.
 */
using UnityEngine;

public class HomingRocket : Cannonball
{
	private const string HOMINGUNLOCK = "Homing_Unlock";
	
	private Target guidance;
	
	private RallyPoint rallyPoint;
	
	private float timer;
	
	private float upwardsTimer;
	
	public float homingTime = 0.75f;
	
	public float rotateSpeed = 5f;
		
	public float climbingTime = 1.45f;
	
	private Vector3 topPosition;
	
	private float DownPercent;
	
	private const float RADIUS = 1f;
	
	public bool flyUpwards = true;
	
	public override bool bUnlocked { get {
			return SecurePlayerPrefs.HasKey(HOMINGUNLOCK) ? (SecurePlayerPrefs.GetInt(HOMINGUNLOCK) == 1 ? true : false) : false;
		} 
		set {
			SecurePlayerPrefs.SetInt(HOMINGUNLOCK, value ? 1 : 0);
		}
	}

	public override bool isUnlocked(){
		return WeaponsPurchased.IsBought(WeaponType.Type.HomingRockets) ? true : false;
	}
	
	public override bool isLevelUnlocked ()
	{
		return isUnlocked() && bUnlocked;
	}
	
	public override bool isBought(){
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.HomingRockets);
	}
	
	public override void UnlockWeapon ()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.HomingRockets);
	}
	
	protected override void Init()
	{
		SoundManager.PlayOnce(SoundManager.Clip.HomingShot);
		
		InitBall();
		InitMoveParams();

		timer = homingTime;
		
		rallyPoint = RallyPoint.Create(goTransform, RADIUS);
		
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
		
		if (flyUpwards) {
		
			upwardsTimer = climbingTime;
		
			Vector3 newPos = position;
			newPos.y += 200;
		
			rallyPoint.position = newPos;
		
			flyDown = false;
		}
	}
	
	protected override void CheckGoDown(float deltaTime)
	{
		if (flyUpwards) {
		
			timer -= deltaTime;
		
			// With the defaults, the climb starts at 0.75 seconds and ends at 2.2 seconds, because
			// upwardsTimer only runs down after timer has expired.
			if (timer < 0) {
				if (guidance == null) {
					// The target is picked once, when the climb begins.
					guidance = GetGuidance();
				}
			
				upwardsTimer -= deltaTime;
			
				if (upwardsTimer > 0) {
				
					rallyPoint.LookAt(position);
				
					rallyPoint.Inverse();
					// The rocket's rotation is eased toward the rally point's rotation at
					// rotateSpeed per second.
					rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, deltaTime * rotateSpeed);
					
				} else {
				
					flyUpwards = false;
					flyDown = true;
				
					topPosition = position;
					// At the end of the climb, the current height becomes the new arc base.
					height = position.y;
				}
			}
		} else {
			// A missing or dead target triggers a new pick, and steering resumes on the next call.
			if (guidance == null || guidance.isDead) {
				guidance = GetGuidance();
			} 
			else {
			
				rallyPoint.position = guidance.position;
			
				rallyPoint.LookAt(position);
			
				rallyPoint.Inverse();
				rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, deltaTime * rotateSpeed);
			}
					
			if (position.y < 0) {
				GoDown();
			}
		}		
	}
	
	protected override void Destroy()
	{
		dead = true;
		
		if (renderer != null) {
			renderer.enabled = false;
		}
				
		GameObject.Destroy(rallyPoint.gameObject);
		// Removed at once, with no delayed destroy.
		GameObject.Destroy(gameObject);
	}
	
	private Target GetGuidance()
	{
				
		targets = InitTargets();
		
		Target target = null;
		bool kraken = false;
		// Returns null when there are no candidates.
		if (targets.Length > 0) {
			
			target = targets[0];
		
			// Non-Kraken targets win over Kraken ones, and among non-Kraken targets the nearest by
			// squared distance is kept. Example: a Kraken at 10, A at 50 and B at 30 gives A
			// replacing the Kraken, then B replacing A.
			foreach (Target t in targets) {
				if(t != null)
				{
					if(t.GetComponent<Kraken>() == null)
					{
						if(target.GetComponent<Kraken>() == null)
							target = (t.position - position).sqrMagnitude < (target.position - position).sqrMagnitude ? t : target;
						else
							target = t;
					}	
				
					if(target == null){
						target = (t.position - position).sqrMagnitude < (target.position - position).sqrMagnitude ? t : target;
					}
				}
			}
		}
		
		return target;
	}
	
	
	private Target[] InitTargets()
	{
		System.Collections.Generic.List<Target> targetList = new System.Collections.Generic.List<Target>();
		
		foreach (Target target in World.GetTargets()) {
			// Candidates exclude the island, the hero, human-controlled targets and dead targets.
			if (target != null && 
				 target != Island.current.islandTarget && 
				 target.type != NewShip.ShipType.HERO &&
				 target.isHumanControlled == false &&
				 target.isDead == false) {
				targetList.Add(target);
			}
		}
		
		return targetList.ToArray();
	}	
	
	protected override void OnMoving(float deltaTime)
	{
		
		float offset = speed * deltaTime;
		
		distance += offset;
		
		Vector3 newVector = position;
		
		newVector += forward * offset;
		
		prevPos = position;
		
		position = newVector;
		
		if (updateDir) {
			UpdateDirection();
		}
		
		CheckGoDown(deltaTime);
	}
	
	protected override void CheckCollision()
	{
		Block block = Map.current.GetBlock(position);
		
		if (block != null && block.close && block.target != null && block.target != parentTarget && 
			!hitTargets.Contains(block.target)) {
				
			HitState hs = block.target.CheckHit(position, 25f);
				
			if (hs.got) {
				// Hits count only below height 10, so the rocket passes over targets while it is
				// high.
				if (position.y < 10f) {
					Implement(block.target, hs, position);
				}				
			}
		}
	}
}
