/*
 * Ties a ship's sibling components together and reacts to their events. Awake looks up the view,
 * movement, health, scores, goods and target components. Start makes the ship hittable and
 * visible, subscribes to movement, health and hit events, and shows the trail after a delay. Each
 * move or stay step re-marks the map blocks the ship occupies. Hits lower health and show a damage
 * label at a limited rate. Death plays the crash effect and calls Destroy, which hides the view,
 * unsubscribes, hands the object to the pool and then clears features, drops goods and pays the
 * player gold.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Scores))]
[RequireComponent(typeof(ShipView))] 
[RequireComponent(typeof(ShipMove))] 
[RequireComponent(typeof(Health))]
[RequireComponent(typeof(ShipGoods))]
[RequireComponent(typeof(ShipTarget))]
public class NewShip : AObject
{
	/// <summary>
	/// Only PIRATE gets its own gold payout in givePlayerGoldBonus; every other value falls to the
	/// default case.
	/// </summary>
	public enum ShipType
	{
		PIRATE,
		PIRATEDEF,
		PIRATEFAST,
		THIEF,
		COMBO,
		BIGBOSS,
		DIVER,
		ICEBREAKER,
		DRAGON,
		KRAKENPINK,
		KRAKENPURPLE,
		KRAKENBLUE,
		KRAKENGREEN,
		KRAKENPAPA,
		HERO,
		KAMIKAZE,
		FLOATING_TURRET,
		SERPENTINE,
		BLACK, NONE, POSEIDON,
	}
	
	
    public ShipGoods Goods
    {
        get { return goods; }
    }

    public Health Health
    {
        get { return health; }
    }

    public ShipMove Move
    {
        get { return move; }
    }

    public Scores Scores
    {
        get { return scores; }
    }

    public MaterialType.Type materialType;




    public Action<NewShip> onDestroyed = null;
    /// <summary>
    /// Invoked from OnDestroyed with this ship as the argument; RegisterEvents adds MoveToZero to
    /// it and UnRegisterEvents removes it.
    /// </summary>
    public Action<NewShip> onDest = null;



    private ShipGoods goods;
    private Health health;
    private ShipMove move;
    private Scores scores;
    private ShipTarget shipTarget;

    private ShipView view;

    /// <summary>
    /// The block under the ship, the block one BLOCK_SIZE ahead and the block one behind.
    /// UpdateShipBlocks releases these before it claims the new ones.
    /// </summary>
    private Block[] shipBlocks = new Block[3];

    public SoundManager.Clip hitSound;

    public GameObject hitParticle;
	public GameObject hitParticleLow;

    public GameObject damageTextLabel;

    /// <summary>
    /// Kept in step with shipTarget.isHumanControlled by the IsHumanControlled setter.
    /// </summary>
    private bool bIsHumanControlled = false;

    /// <summary>
    /// Update advances this timer, and OnHit shows a label only once it reaches damageShowTimeMax,
    /// so labels appear at most about once a second.
    /// </summary>
    private float damageShowTimer = 0f;
    private float damageShowTimeMax = 1f;

    /// <summary>
    /// Sums every hit since the last label. Example: a 0.3 hit at 0.2 s adds up without a label,
    /// then a 0.4 hit at 1.1 s makes 0.7, which is raised to 1 and shown as "-1".
    /// </summary>
    private float accumulatedDamage = 0f;

    public bool bIsBigBossPirate = false;
    public ShipType type;

    public bool IsHumanControlled
    {
        get
        {
            return bIsHumanControlled;
        }
        set
        {
            bIsHumanControlled = value;

            // Null when the setter runs before Awake has looked the component up.
            if (shipTarget != null)
            {
                shipTarget.isHumanControlled = value;
            }
        }
    }
    #region Methods

    #region Getters
    public ShipMove GetMove()
    {
        return (move != null) ? move : null;
    }

    public Health GetHealth()
    {
        return (health != null) ? health : null;
    }

    public ShipGoods GetGoods()
    {
        return (goods != null) ? goods : null;
    }
    
    public ShipTarget GetTarget()
    {
        return (shipTarget != null) ? shipTarget : null;
    }
    #endregion

    #region MonoBehaviour
    void Start()
    {
    	// Undoes the CanBeHit = false that OnDestroyed sets.
    	shipTarget.CanBeHit = true;
        show = true;

        // Needs move, health and shipTarget, which Awake assigns; Unity runs Awake before Start.
        RegisterEvents();

        if (view)
        {
            view.Restart();
        }

        if (move)
        {
            move.Restart();
        }
        if (view.shipEntity != null)
        {
        view.shipEntity.gameObject.active = true;
        }
        if (view.gameObject != null)
        {
        view.gameObject.active = true;
        }
        // Invoke finds the method by its string name, so renaming ActivateTrail stops the trail
        // from showing without any compile error.
        Invoke("ActivateTrail", 1.5f);
    }

    void ActivateTrail()
    {
        if (view != null)
        {
            view.ShowTrail();
        }
    }

    void Awake()
    {


        // The RequireComponent attributes make Unity add these components, so these lookups expect
        // to find them.
        view = GetComponent(typeof(ShipView)) as ShipView;
        move = GetComponent(typeof(ShipMove)) as ShipMove;
        health = GetComponent(typeof(Health)) as Health;
        shipTarget = GetComponent(typeof(ShipTarget)) as ShipTarget;
        scores = GetComponent(typeof(Scores)) as Scores;
        goods = GetComponent(typeof(ShipGoods)) as ShipGoods;
        
        // VacuumFeature is optional; when present it is reset and switched off.
        VacuumFeature vFeature = gameObject.GetComponent<VacuumFeature>();
        if (vFeature != null)
        {
        	vFeature.Reset();
        	vFeature.enabled = false;
        }
    }

    #endregion

    /// <summary>
    /// Order matters here: it hides the visuals, unsubscribes every handler, schedules the pooled
    /// removal 1.5 s later, and only then runs the cleanup in OnDestroyed.
    /// </summary>
    public void Destroy()
    {
        if (view.shipEntity != null)
        {
        view.shipEntity.gameObject.active = false;
        }
        if (view.gameObject != null)
        {
        view.gameObject.active = false;
        }

        UnRegisterEvents();
        ObjectPoolManager.DestroyPooled(gameObject, 1.5f);

        OnDestroyed();
    }
    #endregion

    /// <summary>
    /// Advances the throttle timer that OnHit reads.
    /// </summary>
    public void Update()
    {
        damageShowTimer += Time.deltaTime;
    }
    #region Events
    //-------------------------------------- Events Methods --------------------------------------//
    protected virtual void OnDestroyed()
    {

        shipTarget.CanBeHit = false;
        show = false;

        if (view != null)
        {
            view.SetVisible(false);
            view.enabled = false;
        }

        ShipNavigator navigator = GetComponent(typeof(ShipNavigator)) as ShipNavigator;
        if (navigator != null)
        {
            navigator.Reset();
        }

        // Scores are awarded only when health reports death, so a Destroy called on a living ship
        // gives no score.
        if (scores != null && health.isDead)
        {
            scores.SetScores();
        }

        if (goods != null)
        {
        	// The bonus is skipped only for a GoldStealer that has no Fighter; gold is left
        	// whenever goods exist.
        	if (GetComponent<GoldStealer>() == null || (GetComponent<GoldStealer>() != null && GetComponent<Fighter>() != null) )
        	{
            	goods.LeaveBonus();
			}
            goods.LeaveGold();
        }

		GoldStealer stealer = this.GetComponent<GoldStealer>();
		// Reopens the gold port that the stealer was heading for.
		if ( stealer != null && stealer.TargetGoldenPort != null )
		{
            stealer.TargetGoldenPort.OpenGoldPort();
		}

        if (GetComponent<ShipLight>() != null)
        {
            GetComponent<ShipLight>().HideLight();
        }

        if (onDest != null)
        {
            onDest(this);
        }

        HumanControl hControl = GetComponent<HumanControl>();
        if (hControl != null)
        {
            hControl.Reset();
            bIsHumanControlled = false;
            // This call takes an argument, so it resolves to Unity's Object.Destroy and removes
            // the HumanControl component, not the ship.
            Destroy(hControl);
        }

       FreezeFeature feature = GetComponent<FreezeFeature>();
        if (feature != null)
        {
            feature.RemoveFeature();
        }

        NetFeature netFeature = GetComponent<NetFeature>();
        if (netFeature != null)
        {
            netFeature.RemoveFeature();
        }



        FireDamageFeature fireFeature = GetComponent<FireDamageFeature>();
        if (fireFeature != null)
        {
            fireFeature.RemoveFeature();
        }

        HarpunFeature hFeature = GetComponent<HarpunFeature>();
        if (hFeature != null)
        {
            hFeature.HideBarrel();
            hFeature.RemoveFeature();
        }

        // Paid on every destruction, whether or not the ship died.
        givePlayerGoldBonus();
    }
    
    
    private void givePlayerGoldBonus()
    {
    		// Random.Range with int arguments excludes its upper bound, so PIRATE adds 2 to 6 gold
    		// and every other type adds 1 to 3.
    		switch(this.type)
        	{
	            case ShipType.PIRATE:
	                Profile.PlayerGoldAmount += UnityEngine.Random.Range(2, 7);
	                break;
	
	            default:					
	                Profile.PlayerGoldAmount += UnityEngine.Random.Range(1, 4);
	                break;
            }
    }
    
    

    /// <summary>
    /// Handles ShipMove.onMoving. It tags every block next to the ship as reserved, then re-claims
    /// the three ship blocks and passes the turn delta to the view.
    /// </summary>
    protected void OnMoving(Vector3 deltaPos, Vector3 deltaRot)
    {// main moving of the ship

        Block[] shipBlocks = Map.current.AllAdjacentBlocks(gameObject.transform.position);

        if (shipBlocks != null)
        {
            foreach (Block block in shipBlocks)
            {
                if (block != null)
                {
                    block.TagForReserved();
                }
            }
        }

        UpdateShipBlocks();
        view.deltaAngle = deltaRot; // set the ship angle turn
    }
    

    protected void OnMoveEnded()
    {
        view.deltaAngle = Vector3.zero;
    }

    protected void OnFreeze(bool arg)
    {
        view.ShowFreeze(arg);
    }

    /// <summary>
    /// Blocks are still refreshed while staying, because an impulse can move a ship that is not
    /// steering.
    /// </summary>
    protected void OnStaying(Vector3 deltaPos)
    {
        view.deltaAngle = Vector3.zero;
        UpdateShipBlocks();
    }

    /// <summary>
    /// Pushes the other ship along this ship's forward. Example: a target speed of 10 and force 0.5
    /// give an impulse of forward × 5.
    /// </summary>
    protected void OnCollide(NewShip target, float force)
    {
        ShipMove targetMove = target.GetComponent(typeof(ShipMove)) as ShipMove;
        targetMove.Impulse = forward * targetMove.CurrentSpeed * force;
    }
    
    /// <summary>
    /// Replaces any current impulse, with a magnitude equal to force.
    /// </summary>
    public void OnObstacle(Vector3 dir, float force)
    {
        move.Impulse = force * dir.normalized;
    }
    
    protected void OnHit(float damage)
    {
        {
            health.Damage(damage);
            
         if (hitParticle != null)
         Utils.NewInstantiate(hitParticle,hitParticleLow, position, Quaternion.identity);
            accumulatedDamage += damage;
            if (damageShowTimer >= damageShowTimeMax)
            {
                if (damageTextLabel != null)
                {
                    // The label spawns 10 units above the ship, with a random horizontal offset of
                    // up to 5 on each axis.
                    Vector3 pos = base.transform.position + new Vector3(UnityEngine.Random.Range(-5f, 5f), 10f, UnityEngine.Random.Range(-5f, 5f));
                    GameObject go = (GameObject) Instantiate(damageTextLabel, pos, Quaternion.identity);
                    BonusDescr bd = go.GetComponent<BonusDescr>();

                    if (bd != null)
                    {
                        // Fractional totals are shown as at least 1, so a label never reads "-0".
                        if (accumulatedDamage < 1f)
                        {
                            accumulatedDamage = 1f;
                        }
                        bd.Init("-" + (int) accumulatedDamage);
                    }
                }
                view.ShowDamage(health.healthState);

                SoundManager.PlayOnce(hitSound);
                damageShowTimer = 0f;
                accumulatedDamage = 0f;
            }
        }
    }

    /// <summary>
    /// Handles Health.onChanged. When the ship is dead it plays the crash effect, hides the trail
    /// and runs the full Destroy path; otherwise it only updates the damage visuals.
    /// </summary>
    protected void OnHealthChanged(float healthState, float delta)
    {
        if (health.isDead)
        {
            if (view != null)
            {
                view.ShowCrash(position);
                view.HideTrail();
            }
            Destroy();
        }
        else
        {
            view.ShowDamage(healthState);
        }
    }
    #endregion

    /// <summary>
    /// Releases the previous three blocks first, then closes the current ones for this ship's
    /// target. When the ship has not moved, the same blocks are released and closed again, so they
    /// stay claimed.
    /// </summary>
    private void UpdateShipBlocks()
    {
        Vector3 shipPosition = gameObject.transform.position;

        foreach (Block block in shipBlocks)
        {
            if (block != null)
            {
                block.TagForNonClosed();
            }
        }


        shipBlocks[0] = Map.current.GetBlock(shipPosition);
        shipBlocks[1] = Map.current.GetBlock(shipPosition + forward * Map.BLOCK_SIZE);
        shipBlocks[2] = Map.current.GetBlock(shipPosition + forward * -Map.BLOCK_SIZE);

        foreach (Block block in shipBlocks)
        {
            if (block != null)
            {
                block.TagForClosed(shipTarget);
            }
        }
    }

    /// <summary>
    /// Resets the ship it is given to the world origin with no rotation, but hides the trail of
    /// this ship's own view.
    /// </summary>
    private void MoveToZero(NewShip ship)
    {

        if (view != null)
        {
            view.HideTrail();
        }
        ship.gameObject.transform.position = Vector3.zero;
        ship.gameObject.transform.rotation = Quaternion.identity;
    }

    private void RegisterEvents()
    {// getting the move and calling its onStaying, OnMoving, onMoveEnded, and onFreeze
        //health change, or ship critical

        move.onStaying += OnStaying;
        move.onMoving += OnMoving;
        move.onMoveEnded += OnMoveEnded;
        move.onFreeze += OnFreeze;
        health.onChanged += OnHealthChanged;
        shipTarget.onHit += OnHit;
        // MoveToZero runs whenever onDest fires while this subscription is active.
        onDest += MoveToZero;
    }

    private void UnRegisterEvents()
    {// same but reverse the commands
        move.onStaying -= OnStaying;
        move.onMoving -= OnMoving;
        move.onMoveEnded -= OnMoveEnded;
        move.onFreeze -= OnFreeze;
        health.onChanged -= OnHealthChanged;
        shipTarget.onHit -= OnHit;
        onDest -= MoveToZero;
    }
}
