/*
 * Runs a sea serpent as a per-frame state machine keyed by currentState. In IDLE it faces the
 * hero, picks timed attacks and decides when to dive. DIVE sinks it and starts the dive attack.
 * SURFACE moves it to a random block near the hero. DYING and DIE play the death and pay out gold.
 * Apart from the death check, leaving DIVE, ATTACK_01 or ATTACK_02 happens in this class only
 * through SetState or EnableIdle, and SURFACE is entered only through SetState. Hits arrive
 * through the Target onHit event, which applies damage, spawns effects and throttles damage
 * labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Target))]
public class SerpentBot : MonoBehaviour
{
    private const  float    MAX_DIVE_TIMER      =  8.0f;
    private const  float    MAX_SURFACE_TIMER   =  3.0f;

    private const  float    MAX_ATTACK_TIMER    =  3.0f;
    private const  float    MIN_ATTACK_TIMER    =  1.0f;

    private const  float    MAX_LABEL_TIMER     =  0.5f;

    private const  int      minBlockShooting    =  5;
    
	public   GameObject      hitParticle;
	public   GameObject      hitParticleLow;
	public   ParticleEmitter flamethrower;
	public   GameObject      hitWaterSplash;
	public   GameObject      surfacedEffect;
	/// <summary>
	/// Invoked with this bot from DieState, before the object is deactivated.
	/// </summary>
	public   System.Action<SerpentBot> onDestroyed;
	
	public   float           fireDamage;
	public   float           headDamage;

	/// <summary>
	/// Lookup table from state to clip; ChangeAnimation uses the first entry whose state matches.
	/// </summary>
	public   AnimStates[] states;
	public   Transform   headTransform;
	public   GameObject  serpentEntity;

	public   GameObject  damageLabel;
	
	private  SerpentStates currentState;

	private  float       fSurfaceTimer;

    /// <summary>
    /// Seconds spent pinned at y = -20 before the dive attack animation starts; DiveState resets it
    /// to 2.
    /// </summary>
    private  float       m_fWaitDiveAttack = 2.0f;

	/// <summary>
	/// Seconds left before another damage label may appear; counted down in Update.
	/// </summary>
	private  float       fDamageShowedLastTime;

	private  Health      health;

    /// <summary>
    /// Hit amounts that arrived while a label was still showing, oldest first.
    /// </summary>
    private  List<float> m_fDamageBuffer = new List<float>();

	/// <summary>
	/// Health snapshot taken at each dive. It starts at 0 and health.current is above 0 whenever
	/// IdleState runs, so before the first dive neither health-based dive test can pass.
	/// </summary>
	private  float       currentHealth;

	/// <summary>
	/// Counts down in IdleState; reaching zero lets an undamaged serpent dive.
	/// </summary>
	private  float       fDiveTimer = MAX_DIVE_TIMER;

	private  Vector3     vNextPosition;
	
	private  bool        bTakenNewPosition;
	
	private  bool        bCanChangeAnimation = true;

	private  bool        bEnableStateChange = true;

	private  SerpentStates currentAnimation;

	private  ParticleEmitter ringEmitter;
	
	private  bool        isBreathing = false;
	
	/// <summary>
	/// Seconds until the next automatic attack choice; reset to 1–3 s after each choice.
	/// </summary>
	private  float       fAttackTimer = MAX_ATTACK_TIMER;

	/// <summary>
	/// Set by either attack state and cleared on diving; it enables the close-range dive test.
	/// </summary>
	private  bool        bHasAttackedOnce;
	
    void Start () 
	{
		ChangeAnimation(SerpentStates.IDLE);

		health = GetComponent<Health>();
        ringEmitter = surfacedEffect.particleEmitter;
        surfacedEffect.particleEmitter.emit = true;

        // Hit event registration
        RegisterEvents();

		StopBreathing();
		ShipView view = GetComponent<ShipView>();
		view.SetVisible(true);
	}

	/// <summary>
	/// Each call adds one more OnHit subscription; Start already calls it once.
	/// </summary>
	public void RegisterEvents() 
	{
		Target target = GetComponent<Target>();
		if( target != null)
        {
			target.onHit += OnHit;
		}
	}

	public void OnHit(float fDamage) 
	{
		if( health.isDead == true )
		{
			//
			// Bot has been destroyed.
			return;
		}

		// A label appears only once the previous one is MAX_LABEL_TIMER (0.5 s) old. Hits in
		// between are queued in m_fDamageBuffer, and each later label removes the oldest queued
		// amount.
		if( damageLabel != null && fDamageShowedLastTime <= 0 )
        {
			GameObject label = (GameObject)GameObject.Instantiate(damageLabel, transform.position, Quaternion.identity);
			BonusDescr descriptor = label.GetComponent<BonusDescr>();
			float fDmgShow = fDamage;
            // 
            // Stack the damage
            if ( m_fDamageBuffer.Count > 0 )
            {
                fDmgShow = m_fDamageBuffer[0];
                m_fDamageBuffer.RemoveAt(0);
            }
			descriptor.Init(" - " + fDamage);
			fDamageShowedLastTime = MAX_LABEL_TIMER;
		}
		else { m_fDamageBuffer.Add(fDamage); }

		// Effect, damage and sound apply on every hit, whether or not a label was shown.
		Utils.NewInstantiate(hitParticle, hitParticleLow, transform.position, Quaternion.identity);
        health.Damage(fDamage);
		SoundManager.PlayOnce(SoundManager.Clip.SerpentTakeHit);
	}

	void ChangeAnimation(SerpentStates wantedState)
	{
		// Update calls this every tick, so skipping an unchanged state stops CrossFade from
		// restarting each frame.
		if( currentAnimation == wantedState )
			return;

		AnimStates currentAnim = GetAnimationState(wantedState);
	
		// If no entry matches, nothing plays and currentAnimation keeps its old value, so the next
		// call tries again.
		if( currentAnim != null )
		{
			serpentEntity.animation.CrossFade(currentAnim.animation.name);
			currentAnimation = wantedState;
		}
	}
	
	AnimStates GetAnimationState(SerpentStates wantedState)
	{
		foreach(AnimStates animState in states)
		{
			if(animState.state == wantedState)
				return animState;
		}
		
		//
		// Could not find the state
		return null;
	}
	
	void Update () 
	{
		// Tick the differents timers
		if( fDamageShowedLastTime > 0 )
			fDamageShowedLastTime -= Time.deltaTime;

		// The surfaced ring emits only while idle; IdleState turns it back on at the serpent's
		// position.
		if( ringEmitter != null && currentState != SerpentStates.IDLE )
			ringEmitter.emit = false;
		
		// The flame is shut off on every frame outside ATTACK_02, so the emission ShootTarget
		// starts lasts only while that state holds.
		if( currentState != SerpentStates.ATTACK_02 )
			StopBreathing();

		// With state changes disabled, the timers and shutdowns above still run but no state logic
		// does.
		if( !bEnableStateChange )
			return;
		
		// Zero health forces DYING from any state but DIE, so within this class DIE is reached
		// only through SetState.
		if( health.current <= 0 && currentState != SerpentStates.DIE )
			currentState = SerpentStates.DYING;
		
		if( currentState == SerpentStates.IDLE )
		{
			IdleState();
		}
		else if( currentState == SerpentStates.DIVE )
		{
			DiveState();
		}
		else if( currentState == SerpentStates.ATTACK_01 )
		{
			AttackState_1();
		}
		else if( currentState == SerpentStates.ATTACK_02 )
		{
			AttackState_2();
		}
		else if( currentState == SerpentStates.SURFACE )
		{
			Surface();
		}
		else if( currentState == SerpentStates.DYING )
		{
			ChangeAnimation(SerpentStates.DIE);
		}
		else if( currentState == SerpentStates.DIE )
		{
			DieState();
		}
	}

	Vector3 FindRandomBlock()
	{
		int iMargin = 6; // blocks
		///
		/// find a random block near the hero to emerge.
		Block b = Map.current.GetBlock(Random.Range(iMargin, Map.current.rows-iMargin), Random.Range(iMargin, Map.current.cols-iMargin));
		// With a hero present this loops until a walkable zero-cost block within 100 units turns
		// up. A hero by the map's edge is measured from the nearest point inside the margin.
		if( Scenario.current.heroShip != null )
		{
			bool bFoundCorrect = false;
			Vector3 vHero = Scenario.current.heroShip.transform.position;
			// Clamping keeps the comparison point inside the searched area; for example, with rows
			// 40 and BLOCK_SIZE 10, x is held in [60, 330].
			vHero.x = Mathf.Clamp(vHero.x, iMargin * Map.BLOCK_SIZE, (Map.current.rows - iMargin - 1) * Map.BLOCK_SIZE);
			vHero.z = Mathf.Clamp(vHero.z, iMargin * Map.BLOCK_SIZE, (Map.current.cols - iMargin - 1) * Map.BLOCK_SIZE);
			// Integer Random.Range excludes its upper bound, so rows are drawn from [6, rows-6)
			// and columns from [6, cols-6).
			while( bFoundCorrect == false )
			{
				/// Check algorithm for block correctness.
				b = Map.current.GetBlock(Random.Range(iMargin, Map.current.rows-iMargin), Random.Range(iMargin, Map.current.cols-iMargin));
				if( b != null && b.IsWalkable && b.Cost <= 0 &&
                    Vector3.Distance(b.position, vHero) <= 100 )
					bFoundCorrect = true;
			}
		}
		// Without a hero, the first random block is returned unchecked.
		return b.transform.position;
	}

	void IdleState()
	{
		//
		// the surfaced effect
		if( ringEmitter != null && ringEmitter.emit == false )
		{
			ringEmitter.emit = true;
			surfacedEffect.transform.position = transform.position;
		}
		
		ChangeAnimation(SerpentStates.IDLE);
		// Without a hero, both points stay at the serpent's own position, so distHeroPos below is
		// 0.
		Vector3 hero = gameObject.transform.position;
		Vector3 serpentPos = gameObject.transform.position;

		if( Scenario.current != null && Scenario.current.heroShip != null )
		{
			hero = Scenario.current.heroShip.transform.position;
			serpentPos.y = hero.y;
			Vector3 dir = hero - serpentPos;
			Quaternion toRotation = Quaternion.LookRotation(dir);
			// serpentPos is levelled to the hero's height, so the turn stays horizontal; each
			// frame closes deltaTime*5 of the remaining angle, about 8% at 60 fps.
			gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, toRotation, Time.deltaTime * 5.0f);
		}
		
		if( fAttackTimer > 0 )
		{
			fAttackTimer -= Time.deltaTime;
		}
		else if( fAttackTimer <= 0 && Scenario.current != null && Scenario.current.heroShip != null)
		{
			//
			// serpent automatic attack
			float rand   = Random.Range(0, 100);
			Vector3 pos  = transform.position;
			Vector3 hpos = Scenario.current.heroShip.transform.position;
			pos.y = hpos.y;
			
			// pos sits at the hero's height, so this is a horizontal distance.
			float distance = Vector3.Distance(pos, hero);
			
			// rand is an integer from 0 to 99, so a hero over 100 away gets ATTACK_01 about half
			// the time; every other case takes ATTACK_02.
			if( rand < 50 && distance > 100 )
			{
				///
				/// Serpent sitting
				currentState = SerpentStates.ATTACK_01;
			}
			else if( distance < 60 )
			{
				currentState = SerpentStates.ATTACK_02;
			}
			else
			{
				currentState = SerpentStates.ATTACK_02;
			}
			
			fAttackTimer = Random.Range(MIN_ATTACK_TIMER, MAX_ATTACK_TIMER);
		}
		
		// 
		// Serpent diving
		float distHeroPos = Vector3.Distance(serpentPos, hero);
		// Dive when any of these holds: health fell below 75% of the last snapshot while still
		// above 100; no damage since the snapshot and the dive timer has run out; the hero is over
		// 300 away; or the serpent has attacked and the hero is within 40.
		if( ( health.current < (currentHealth*0.75f) && health.current > 100 )  || 
			( currentHealth == health.current && fDiveTimer <= 0 ) 				||
			( distHeroPos > 300 )												||
			( bHasAttackedOnce == true && distHeroPos < 40 ) )
		{
			
			currentState = SerpentStates.DIVE;

			BlockUpdater bu = gameObject.GetComponent<BlockUpdater>();

			// Pause(true) is called here, and Surface calls Pause(false) when the serpent emerges.
			if( bu != null ){
				bu.ReleaseBlocks();
				bu.Pause(true);
			}
			
			fDiveTimer = MAX_DIVE_TIMER;
			currentHealth = health.current;
			bHasAttackedOnce = false;
		}
		
		// The timer is tested above before this step, so once it reaches zero the undamaged-dive
		// test sees it for a single frame before it is reset to 8 s.
		if( fDiveTimer > 0 )
			fDiveTimer -= Time.deltaTime;
		else
			fDiveTimer = MAX_DIVE_TIMER;
	}

	void MoveState()
	{
	}

	void AttackState_1()
	{
		ChangeAnimation(SerpentStates.ATTACK_01);
		SoundManager.PlayOnce(SoundManager.Clip.SerpentAttack01);
		bHasAttackedOnce = true;
	}
	
	void AttackState_2()
	{
		ChangeAnimation(SerpentStates.ATTACK_02);
		ShootTarget();
		bHasAttackedOnce = true;
	}
	
	
	void DiveState()
	{
		// The first frame in DIVE with no surface delay pending arms the dive: a 1–3 s delay that
		// Surface later counts down, the dive animation and sound, and the 2 s submerged wait.
		if( fSurfaceTimer <= 0 )
		{
			fSurfaceTimer = Random.Range(1.0f, 3.0f);

			ChangeAnimation(SerpentStates.DIVE);

            SoundManager.PlayOnce(SoundManager.Clip.SerpentDive);


            m_fWaitDiveAttack = 2.0f;
		}
		else if ( m_fWaitDiveAttack > 0 ) 
		{
			Vector3 currPos = transform.position;
			currPos.y = -20.0f;
			transform.position = currPos;
			m_fWaitDiveAttack -= Time.deltaTime;
			// 
			// Exit submerge and begins diving attack
			if ( m_fWaitDiveAttack <= 0 )
            {
				ChangeAnimation( SerpentStates.DIVE_ATTACK );
			}
		}
	}

	void Surface()
	{
		// fSurfaceTimer holds the delay chosen in DiveState. Once it is spent, the serpent is
		// moved to a block from FindRandomBlock, its block updater is resumed and a splash is
		// spawned.
		if( fSurfaceTimer > 0 )
		{
			fSurfaceTimer -= Time.deltaTime;
		}
		else
		{
			ChangeAnimation(SerpentStates.SURFACE);
			transform.position = FindRandomBlock();
			bTakenNewPosition  = false;
			SoundManager.PlayOnce(SoundManager.Clip.SerpentSurface);
			/// Renable block updater
			BlockUpdater bu = gameObject.GetComponent<BlockUpdater>();
			
			if( bu != null ){
				bu.Pause(false);
			}
			
			//
			// Surfacing splash
			Utils.NewInstantiate(hitWaterSplash, hitWaterSplash, transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Deactivating the object stops further Update calls, so the reward and callback happen once
	/// per activation.
	/// </summary>
	void DieState()
	{
		//
		// Reward in gold
		Profile.PlayerGoldAmount += 10;
		//
		// Final Animation
		ChangeAnimation(SerpentStates.DIE_IDLE);
        if (onDestroyed != null)
        {
            onDestroyed(this);
        }

		gameObject.active = false;
	}

	public void EnableIdle()
	{
		currentState = SerpentStates.IDLE;
		ChangeAnimation(currentState);
	}

	public void EnableAnimationChange(bool enable)
	{
		bCanChangeAnimation = enable;
	}

	/// <summary>
	/// While false, Update skips all state logic.
	/// </summary>
	public void EnableStateChange(bool bEnable)
	{
		bEnableStateChange = bEnable;
	}

	public void SetState(SerpentStates state)
	{
		currentState       = state;
	}

    /*
     * Plays flame entity
     */
	void ShootTarget()
	{
		//
		// Handling death
		if( Scenario.current == null || Scenario.current.heroShip == null )
			return;
		
		ShipTarget targetLockScript = Scenario.current.heroShip.GetComponent<ShipTarget>();

		Debug.DrawLine(transform.position, transform.position+(transform.forward*100));
		// The flame's reach is modelled as the single point 100 units ahead of the serpent.
		Vector3 flamethrowerLastPoint = transform.position+(transform.forward*100);
		// Emission, renderer and looped sound start only on the first frame; StopBreathing undoes
		// them when the state leaves ATTACK_02.
		if( flamethrower.emit == false )
		{
			flamethrower.emit = true;
			flamethrower.renderer.enabled = true;
			isBreathing = true;
			SoundManager.PlayLoop(SoundManager.Clip.SerpentAttack02);
		}

		// Strike is called with the full fireDamage on each frame that
		// targetLockScript.Contains(point, 40) holds.
		if( targetLockScript.Contains(flamethrowerLastPoint, 40.0f) )
		{
			HitState state = new HitState();
			state.got = true;
			state.material = MaterialType.Type.Ship;

			targetLockScript.Strike(fireDamage);
		}
	}

    /**
     * Stops flame Entity
     */
	public void StopBreathing()
	{
		flamethrower.emit = false;
		flamethrower.renderer.enabled = false;
		SoundManager.StopSound(SoundManager.Clip.SerpentAttack02);
		isBreathing = false;
	}

	/// <summary>
	/// Strikes the hero with headDamage when Utils.IsDistanceLow holds for head and hero at 80. The
	/// splash then appears at the hero; otherwise it appears at the head's x and z with y set to 1.
	/// </summary>
	public void CheckHeadHit()
	{
		Ship hero = Scenario.current.heroShip;

		if( !hero || !headTransform )
		{
			return;
		}

		Vector3 hitEffPoint = headTransform.position;
		hitEffPoint.y = 1;
		ShipTarget targetLockScript = hero.GetComponent<ShipTarget>();
		
		bool isHit =  Utils.IsDistanceLow(headTransform.position, Scenario.current.heroShip.position, 80.0f);
		
		if(isHit == true ) 
		{
			hitEffPoint = targetLockScript.gameObject.transform.position;
			targetLockScript.Strike(headDamage);
		}
		
		Utils.NewInstantiate(hitWaterSplash, hitWaterSplash, hitEffPoint, Quaternion.identity);
	}
}
