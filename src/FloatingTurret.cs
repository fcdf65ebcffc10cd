/*
 * Deployable turret that becomes a player-side target. For activateTime seconds it spins and fires
 * its arsenal at nearby enemies, then it sinks and removes itself. Start registers the Target with
 * the world as human-controlled and hittable. OnMoving runs the active phase while the timer is
 * positive and the sinking phase afterwards. Its own CheckCollision, Implement and Charge do
 * nothing.
 */
using UnityEngine;

public class FloatingTurret : Mount
{

    public float activateTime = 15f;
	public float rotationFactor = 2.5f;
	public float rotationDegrees = 10f;
	
	private ShipArsenal cannonArsenal;
	private GameObject sinkEffect;
	
	bool playedSinkSound;
	/// <summary>
	/// Sinking speed in units per second.
	/// </summary>
	private float m_fSinkingSpeed = 5f;

	void Start()
	{
		cannonArsenal = GetComponent<ShipArsenal>();
		Target target = GetComponent<Target>();
		// Checks that filter on isHumanControlled treat the turret as player-side.
		target.isHumanControlled = true;
        target.CanBeHit = true;
		transform.parent = null;
		// Registered so that World.GetTargets includes it.
		World.current.targets.Add(target);
		SoundManager.PlayOnce(SoundManager.Clip.TurretActivate, 1f);
		playedSinkSound = false;
	}

	void OnDump (Weapon weapon)
	{
	}
	
	public override void Charge(float progress)
	{
	}
	
	protected override void CheckCollision()
	{
	}
	
	protected override void Implement(Target target, HitState hitState, Vector3 point)
	{
	}

	protected override void Init()
	{
		base.Init();
		WeaponTypeID = Mount.TypeOffWeapon.SPECIALWEAPON;
	}

	protected override int InitCheckDelay(float deltaTime)
	{
		return base.InitCheckDelay(deltaTime);
	}

	protected override void InitEffects()
	{
		base.InitEffects();
	}

	public override bool isBought()
	{
		return WeaponsPurchased.IsRealUnlocked(WeaponType.Type.FloatingTurret);
	}

	public override bool isLevelUnlocked()
	{
		return base.isLevelUnlocked();
	}

	public override bool isUnlocked()
	{
		return base.isUnlocked();
	}

	public override void LockWeapon()
	{
		base.LockWeapon();
	}

	protected override void OnMoving(float deltaTime)
	{
		if(activateTime > 0)
		{
			// The countdown, spin and sinking use Time.deltaTime, not the deltaTime argument.
			activateTime -= Time.deltaTime;
			
			Vector3 euler = transform.rotation.eulerAngles;
			
			// Slerping toward the current yaw plus rotationDegrees each frame keeps the turret
			// turning steadily about the vertical axis.
			Quaternion desiredRotation = Quaternion.Euler(0.0f, euler.y + rotationDegrees, 0.0f);
			Quaternion cQuaternion = transform.rotation;
			transform.rotation = Quaternion.Slerp(cQuaternion, desiredRotation, Time.deltaTime * rotationFactor);
			
			if(cannonArsenal != null && World.current.targets != null)
			{
				foreach(Target target in World.GetTargets())
				{
					// Any living, non-player, non-hero target within 100 units triggers every
					// ready weapon, so the arsenal must hold at least four weapons.
					if(target != null && 
						!target.isDead && 
						!target.isHumanControlled &&
						target.type != NewShip.ShipType.HERO &&
						Utils.IsDistanceLow(target.gameObject.transform.position, this.gameObject.transform.position, 100.0f))
						{
							if(cannonArsenal.weapons[0].isReady) 
							{
								cannonArsenal.Fire(0);
								SoundManager.PlayOnce(SoundManager.Clip.TurretShoot);
							}
							if(cannonArsenal.weapons[1].isReady)
							{
								cannonArsenal.Fire(1);
								SoundManager.PlayOnce(SoundManager.Clip.TurretShoot);
							}
							if(cannonArsenal.weapons[2].isReady)
							{
								cannonArsenal.Fire(2);
								SoundManager.PlayOnce(SoundManager.Clip.TurretShoot);
							}
							if(cannonArsenal.weapons[3].isReady)
							{
								cannonArsenal.Fire(3);
								SoundManager.PlayOnce(SoundManager.Clip.TurretShoot);
							}
						}
				}
			}
		}
		else
		{
			// At 5 units per second, sinking from 0 to below -20 takes about 4 seconds.
			transform.Translate(0.0f, -m_fSinkingSpeed * Time.deltaTime, 0.0f);
			
			// The flag makes sure the die effect is spawned only once; the effect is destroyed
			// together with the turret.
			if(!playedSinkSound)
			{
				sinkEffect = Utils.NewInstantiate(dieEffect, dieEffectLow, transform.position, Quaternion.identity);
				playedSinkSound = true;
			}
			
			if(transform.position.y < -20)
			{
				Destroy(sinkEffect);
				Destroy(gameObject);
			} 
		}
	}

	public override void UnlockWeapon()
	{
		base.UnlockWeapon();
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
