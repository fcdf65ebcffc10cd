/*
 * Stationary gas cloud. It does not move; each OnMoving counts down lifeTime, and each
 * CheckCollision damages every qualifying target within bubbleRadius. Awake hides the renderer and
 * randomizes startTime, and Start shows the renderer and detaches the object. When lifeTime runs
 * out, GoDown and then Destroy end the cloud. Unlock state combines a stored flag with the
 * purchase record.
 */
using UnityEngine;
using System.Collections.Generic;

public class FartBomb : Mount
{
	private const string FARTUNLOCK = "Fartbomb_Unlock";
	
	public float bubbleRadius = 10f;
	
	public float lifeTime = 10f;
	
	public override bool bUnlocked { get {
			return SecurePlayerPrefs.HasKey(FARTUNLOCK) ? (SecurePlayerPrefs.GetInt(FARTUNLOCK) == 1 ? true : false) : false;
		} 
		set {
			SecurePlayerPrefs.SetInt(FARTUNLOCK, value ? 1 : 0);
		}
	}
	
	public override bool isUnlocked(){
		return WeaponsPurchased.IsBought(WeaponType.Type.FartBomb) ? true : false;
	}
	public override bool isLevelUnlocked ()
	{
		return isUnlocked() && bUnlocked;
	}
	
	public override bool isBought(){
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.FartBomb);
	}
	
	public override	 void UnlockWeapon ()
	{
		bUnlocked = true;
		WeaponsPurchased.LevelUnlockWeapon(WeaponType.Type.FartBomb);
	}
	
	private void Awake()
	{
		if (renderer != null) {
			renderer.enabled = false;
		}
						
		// Picks a random start between 0 and the configured value.
		startTime = Random.Range(0, startTime);
		
		InitEffects();
	}
	
	private void Start()
	{
		InitMount();
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}
	
	protected virtual void InitMount()
	{
	
		if (renderer != null) {
			renderer.enabled = true;
		}
			
		// Detached so the cloud stays where it was dropped and does not follow its parent.
		goTransform.parent = null;
	}
	
	protected override void OnMoving (float deltaTime)
	{
		lifeTime -= deltaTime;
		if (lifeTime < 0) {
			GoDown();
		}
	}
	
	protected override void CheckCollision ()
	{
		List<Target> targets = InitTargets();
		
		// The dead check stops damage during the one-second delay before removal.
		if (targets.Count > 0 && !dead) {
		
			foreach(Target target in targets) {
				
				Vector3 aimPos = target.transform.position;
				// Targets farther than bubbleRadius from the cloud are skipped before CheckHit.
				if (!Utils.IsDistanceLow(aimPos, transform.position, bubbleRadius))
					continue;
				
				Vector3 point = target.position;
				
				HitState hs = target.CheckHit(transform.position, bubbleRadius);
				if (hs.got) {
					Implement(target, hs, point);
				}
			}
		}
	}
	
	protected virtual List<Target> InitTargets()
	{
		List<Target> targetList = new List<Target>();
		
		foreach (Target target in World.GetTargets()) {
			// Excludes the island target, the hero and anything with a HumanControl component.
			if (target != null && 
				 target != Island.current.islandTarget && 
				 target.type != NewShip.ShipType.HERO &&
				 target.GetComponent<HumanControl>() == null) {
				targetList.Add(target);
			}
		}
		
		return targetList;
	}
	
	protected override void Implement (Target target, HitState hitState, Vector3 point)
	{
		// Damage is scaled by frame time, so it acts as damage per second while the target stays
		// inside. For example, 20 damage over a 0.05 second frame deals 1.
		target.Strike(hitList.GetByMaterialType(hitState.material).damage * Time.deltaTime);
		if(target.type != NewShip.ShipType.HERO)
		{
			NewShip killedShip = target.gameObject.GetComponent<NewShip>();
			if (killedShip != null && killedShip.GetHealth().isDead && WeaponTypeID == Mount.TypeOffWeapon.SPECIALCANNON) 
			{
				Achievements.AddKillSpecialCannon();
			}
		}
	}
	
	protected virtual void GoDown()
	{
		if (dieEffect != null) {
			
			Utils.NewInstantiate(dieEffect, dieEffectLow, position, Quaternion.identity);
		}
		
		SoundManager.PlayOnce(dieSound);
		
		Destroy();
	}
	
	protected virtual void Destroy()
	{
		dead = true;
		
		if (renderer != null) {
			renderer.enabled = false;
		}
		
		GameObject.Destroy(gameObject, 1);
	}
}
