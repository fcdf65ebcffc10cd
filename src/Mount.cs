/*
 * Base for projectiles and dropped weapons. Awake hides the renderer and picks a random start
 * delay between zero and startTime. Update counts that delay down and calls Init once, on the
 * frame it goes below zero; after that it calls OnMoving and then CheckCollision every frame until
 * dead is set. Subclasses fill in these hooks and the unlock methods, which here report every
 * weapon as available.
 */
using UnityEngine;

public class Mount : AObject
{
    public enum TypeOffWeapon
    {
        NORMAL,
        SPECIALCANNON,
        SPECIALWEAPON,
    }

    public SoundManager.Clip dieSound = SoundManager.Clip.CannonToWater;
    public float speed = 7.0f;
    public float startTime = 0.4f;

    protected TypeOffWeapon WeaponTypeID = TypeOffWeapon.NORMAL;

    public SoundManager.Clip shotSound = SoundManager.Clip.CannonEnemyShot;

    protected int checkCollisionDelay = 5;
    protected float checkDistance = 10.0f;

    public GameObject dieEffect;
    public GameObject dieEffectLow;
    protected bool dead = false;

    public GameObject explosionEffect;
    public GameObject explosionEffectLow;
    public SoundManager.Clip explosionSound;

    public HitList hitList;

    protected Target parentTarget;

    public GameObject spawnEffect;
    public GameObject spawnEffectLow;
    private int tick;

    public virtual bool bUnlocked
    {
        get
        {
            return true;
        }
        set
        {
            // Assigning to value changes nothing, so bUnlocked stays true in the base class.
            value = true;
        }
    }

    public virtual bool isUnlocked()
    {
        return true;
    }

    public virtual bool isLevelUnlocked()
    {
        return true;
    }

    public virtual bool isBought()
    {
        return true;
    }

    public virtual void UnlockWeapon()
    {
    }

    public virtual void LockWeapon()
    {
    }

    private void Awake()
    {
        if (renderer)
            renderer.enabled = false;

        startTime = Random.Range(0f, startTime);

        InitEffects();
        checkCollisionDelay = InitCheckDelay(Time.deltaTime);
    }

    private void Update()
    {
        if (!dead)
        {
            if (startTime >= 0)
            {
                startTime -= Time.deltaTime;
                if (startTime < 0)
                    Init();
            }
            else
            {
                OnMoving(Time.deltaTime);
                CheckCollision();
            }
        }
    }

    public void InitParent(GameObject go)
    {
        parentTarget = go.GetComponent<Target>();
    }

    protected virtual void Init()
    {
    }

    protected virtual void InitEffects()
    {
    }

    protected virtual void OnMoving(float deltaTime)
    {
    }

    protected virtual void CheckCollision()
    {
    }

    protected virtual void Implement(Target target, HitState hitState, Vector3 point)
    {
    }

    public virtual void Charge(float progress)
    {
        // progress scales speed directly, so a charge of 0.5 halves it.
        speed *= progress;
    }

    protected virtual int InitCheckDelay(float deltaTime)
    {
        int delay = checkCollisionDelay;
        
        // With no frame time or no speed, the current delay (5 by default) is kept and no division
        // takes place.
        if (deltaTime == 0 || speed == 0)
            return delay;
        
        // Frames needed to cover checkDistance: 10 / 7 / 0.02 is about 71.4, which truncates to
        // 71; results below one become 1.
        delay = (int)(checkDistance / speed / Time.deltaTime);
        return (delay > 0) ? delay : 1;
    }
}
