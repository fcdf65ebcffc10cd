/*
 * Drives one sea monster's life by reacting to events from its health, target, arsenal, move and
 * physics components; Start subscribes to them and Destroy removes the subscriptions. Surfacing
 * tags the map blocks under it and arms the arsenal. Diving reopens those blocks, disarms it and
 * may leave a bonus. Hits are batched and applied to health at most once per second. A health
 * change that ends in death hides the view and tears the object down through the pool after a
 * delay.
 */
using UnityEngine;
using System;

public class Kraken : AObject
{
    public enum KrakenTypes
    {
        Default,
        Blue,
        Green,
        Pink, 
        Purple, 
        Papa
    }

    /// <summary>
    /// Caps the bonuses one instance leaves across all its dives; OnDownBegin compares
    /// bonusesDropped against it.
    /// </summary>
    private const int maxDropBonus = 4;

    /// <summary>
    /// While true, OnHit and OnHealthChanged return at once, so the monster takes no damage and no
    /// HUD update while submerged.
    /// </summary>
    private bool bIsDown;  //under the water

    public Kraken.KrakenTypes KrakenType;

    //objects
    private Block[] HitBlocks;
    private int bonusesDropped;  //for this kraken



    public KrakenArsenal arsenal;
    public KrakenDifficulty difficulty;
    public Goods goods;
    public Health health;
    public MaterialType.Type materialType;
    public KrakenMove move;
    public Action<Kraken> onDestroyed;
    public KrakenPhysics physics;
    public KrakenScores scores;
    public KrakenTarget target;
    public KrakenView view;

    //sound
    public SoundManager.Clip hitSound;

    //prefabs
    public GameObject hitParticle;
    public GameObject hitParticleLow;
    public GameObject damageTextLabel;

    private float damageShowTimer = 0;
    private float damageShowTimeMax = 1.0f;
    private float accumulatedDamage = 0;

    public bool IsDown                                  //indestructible state
    {
        get { return bIsDown; }
        set { bIsDown = value; }
    }

    public bool bIsMiniKraken = true;

    public Kraken()
    {
    }

    /// <summary>
    /// Shared by all instances: Awake adds one and each death in OnHealthChanged subtracts one; at
    /// zero or below the shared HUD kraken health bar is hidden.
    /// </summary>
    private static int NrKrakens=0;
    

    void Awake()
    {
        NrKrakens++;
    }

    // Use this for initialization
    void Start()
    {

        RegisterEvents();
    }

    // Update is called once per frame
    void Update()
    {
        // Advancing every frame lets OnHit measure real elapsed time since damage was last
        // applied, even between hits.
        this.damageShowTimer += Time.deltaTime;
     }

    /// <summary>
    /// Teardown order: reopen tagged blocks, disarm, run rewards and the callback, drop event
    /// subscriptions, then call ObjectPoolManager.DestroyPooled with a 2-second delay.
    /// </summary>
    public void Destroy()
    {
        this.RemoveCollision();

        this.arsenal.ready = false;

        this.OnDestroyed();

        this.UnRegisterEvents();

        ObjectPoolManager.DestroyPooled(this.gameObject, 2.0f);
    }

    /// <summary>
    /// Gold is added on every teardown, dead or not, but scores only when health reports dead;
    /// onDestroyed runs last and receives this instance.
    /// </summary>
    protected virtual void OnDestroyed()
    {
        this.addKrakenPlayerGoldBonus();

        if (this.scores != null && this.health.isDead)
            this.scores.SetScores();

        if (this.onDestroyed != null)
            this.onDestroyed(this);
    }

    /// <summary>
    /// Blue and Green add 1 gold and Papa adds 5; Default, Pink and Purple match no case and add
    /// nothing.
    /// </summary>
    void addKrakenPlayerGoldBonus() {
        switch (this.KrakenType)
        {
            case Kraken.KrakenTypes.Blue   :
            case Kraken.KrakenTypes.Green  :
                Profile.PlayerGoldAmount += 1;
                break;
            case Kraken.KrakenTypes.Papa  :
                Profile.PlayerGoldAmount += 5;
                break;
        }
    }

    protected void OnHit(float damage)
    {
        if (this.bIsDown) return;

        if (this.hitParticle != null)
        {
            Utils.NewInstantiate(hitParticle, hitParticleLow, position, Quaternion.identity);
        }
        // Damage is batched. After damage is applied at t=0, hits of 3 at t=0.3 and 4 at t=0.6
        // only accumulate 7, each still spawning a particle. A hit of 2 at t=1.1 finds the timer
        // at or above 1.0, so 9 is applied at once and the window restarts. Pending damage waits
        // until a later hit arrives.
        accumulatedDamage += damage;

        if (damageShowTimer < damageShowTimeMax) return;


        if (this.damageTextLabel != null){
            Vector3 damagePos = this.transform.position + new Vector3(UnityEngine.Random.Range(-5f, 5f), 10, UnityEngine.Random.Range(-5f, 5f));
            GameObject DamageTextGO = (GameObject)GameObject.Instantiate(this.damageTextLabel, damagePos, Quaternion.identity);
            BonusDescr BonusDescrScript=DamageTextGO.GetComponent<BonusDescr>();
            if(BonusDescrScript!=null){
                // The clamp runs only when a label carrying BonusDescr is created. Pending 0.4 is
                // then shown as -1 and applied as 1; without such a label, 0.4 is applied.
                if(accumulatedDamage<1)
                    accumulatedDamage=1f;
                BonusDescrScript.Init("-"+((int)accumulatedDamage));
            }
        }
        this.health.Damage(accumulatedDamage);
        this.view.ShowDamage(this.health.healthState);
        SoundManager.PlayOnce(this.hitSound);

        damageShowTimer = 0;
        accumulatedDamage = 0;
    }

    protected void OnShot(Weapon weapon)
    {
        this.view.ShowShot();
    }

    protected void OnKick(Weapon weapon)
    {
        this.view.ShowKick();
    }


    protected void OnHealthChanged(float healthState, float delta)
    {

        if (this.bIsDown) return;

        HUDController.current.krakenHealth.OnHealthChanged(healthState, delta);
        this.scores.SetDamageScores(delta);
        
        // Death path: the live counter drops and the move state is forced Down before Destroy
        // unsubscribes and tears down.
        if (!health.isDead) return;

		NrKrakens--;
		if(NrKrakens<=0)
			HUDController.current.krakenHealth.Show(false);

		this.move.KrakenState = KrakenMove.State.Down;

        this.view.SetVisible(false);
        this.view.ShowDie();

        this.RemoveCollision();
        this.Destroy();

    }

    protected void OnUpBegin()
    {
        this.view.ShowUp();
    }

    /// <summary>
    /// Reopens the blocks from the previous surfacing before tagging new ones, so HitBlocks always
    /// names exactly what RemoveCollision must release.
    /// </summary>
    protected void OnUpWater()
    {
        this.bIsDown = false;

        if (this.view != null)
            this.view.IsDown = false;

        this.RemoveCollision();

        Block blockToDestroy = Map.current.GetBlock(this.gameObject.transform.position);
        if (blockToDestroy != null)
        {
            // Full-size monsters tag every block Map reports as adjacent; mini ones tag only the
            // block under them.
            if (!this.bIsMiniKraken)
            {
                this.HitBlocks = Map.current.AllAdjacentBlocks(blockToDestroy);

                //TAG ME
                if (HitBlocks != null)
                    foreach (Block block in this.HitBlocks)
                        block.TagForKraken();
            }
            else
            {
                this.HitBlocks = new Block[] { blockToDestroy };
                blockToDestroy.TagForKraken();
            }
        }

        this.arsenal.ready = true;
    }

    protected void OnDownBegin()
    {
        this.bIsDown = true;

        if (this.view != null)
            this.view.IsDown = true;

        this.RemoveCollision();

        this.view.ShowDown();

        this.arsenal.ready = false;

        this.move.RemoveNet();

        // With the cap at 4, dives one to four each leave a bonus and every later dive leaves
        // none.
        if (this.bonusesDropped < Kraken.maxDropBonus)
        {
            this.goods.LeaveBonus();
            this.bonusesDropped++;
        }
    }

    /// <summary>
    /// HitBlocks is kept after this call, so repeated calls (Destroy and the death path both call
    /// it) reopen the same blocks again.
    /// </summary>
    private void RemoveCollision()
    {
        if (this.HitBlocks != null)
            foreach (Block block in this.HitBlocks)
                block.OpenForKraken();
    }

    protected void OnCollide(Ship target, float force)
    {
    }

    /// <summary>
    /// Each subscription needs a matching removal in UnRegisterEvents, or the components keep
    /// calling this instance after Destroy.
    /// </summary>
    private void RegisterEvents()
    {
        this.health.onChanged += this.OnHealthChanged;
        this.target.onHit += this.OnHit;

        this.arsenal.onFire += this.OnShot;
        this.arsenal.onKick += this.OnKick;

        this.move.onUpBegin += this.OnUpBegin;
        this.move.onDownBegin += this.OnDownBegin;
        this.move.onUpWater += this.OnUpWater;

        this.physics.onCollide += this.OnCollide;
    }

    private void UnRegisterEvents()
    {
        this.health.onChanged -= this.OnHealthChanged;
        this.target.onHit -= this.OnHit;

        this.arsenal.onFire -= this.OnShot;
        this.arsenal.onKick -= this.OnKick;

        this.move.onUpBegin -= this.OnUpBegin;
        this.move.onDownBegin -= this.OnDownBegin;
        this.move.onUpWater -= this.OnUpWater;

        this.physics.onCollide -= this.OnCollide;
    }


}
