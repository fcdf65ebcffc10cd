/*
 * Base weapon with a cooldown timer, an ammo count and a mount prefab that it spawns when fired.
 * Fire checks readiness and ammo, restarts the timer, instantiates the mount under the weapon's
 * parent, initialises each Mount in it and uses one ammo. Update counts the timer down and reports
 * progress through onCharge, while ammo changes raise onStatusChange. Unlock and purchase queries
 * forward to a Mount component on the prefab and report true when there is none.
 */
using UnityEngine;

public class Weapon : AObject
{
    public float cooldown = 0f;
    /// <summary>
    /// An ammo value of -1 means unlimited: isLoaded accepts it, and AddAmmo and SubAmmo leave it
    /// unchanged.
    /// </summary>
    public int ammo = -1;
    public GameObject mount;
    public bool isMount = true;
    public int maxAmmo = 3;
    public SoundManager.Clip shootSound;
    public GameObject shootParticle;
    public GameObject shootParticleLow;
    public bool powerChange = false;
    
    /// <summary>
    /// Seconds left until the next shot; zero or less means ready.
    /// </summary>
    private float timer = 0f;

    public event System.Action<float> onCharge;
    public event System.Action<Weapon> onStatusChange;

    #region queries

    public float reloading
    {
        get
        {
            if (timer < 0)
                timer = 0;

            // The inverse of progress. With cooldown 2 and 0.5 seconds left, reloading is 0.75 and
            // progress is 0.25; a negative timer is clamped to 0 first.
            return 1f - (timer / cooldown);
        }
    }

    public float progress
    {
          get
          {
              return timer / cooldown;
          }
    }

    public bool isReady
    {
        get
        {
            return !(timer > 0f);
        }
    }

    // return false if there is no ammo for this weapon
    public bool isLoaded
    {
        get
        {
            return ammo > 0 || ammo == -1;
        }
    }

    // Unlock weapon
    public bool bUnlocked
    {
        get
        {
            Mount mount_ = mount.GetComponent<Mount>();
            if (mount_ != null)
        	{   

        		return mount_.bUnlocked;
        	}
            return true;
        }
            set
        {
            Mount mount_ = mount.GetComponent<Mount>();
            if (mount_ != null)
            {
                mount_.bUnlocked = (value);
            }
        }
    }

    // Unlock player state
    public bool isUnlocked
    {
        get
        {
            Mount mount_ = mount.GetComponent<Mount>();
            if (mount_ != null)
        	{   
        		return mount_.isUnlocked();
        	}
            return true;
        }
    }
    public bool isLevelUnlocked
    {
        get
        {
            Mount mount_ = mount.GetComponent<Mount>();
            if (mount_ != null)
        	{   
        		return mount_.isLevelUnlocked();
        	}
            return true;
        }
    }
    
    //Bought state

    public bool isBought
    {
        get
        {
            Mount mount_ = mount.GetComponent<Mount>();
            if (mount_ != null)
        	{   

        		return mount_.isBought();
        	}
            return true;
        }
    }

    public void UnlockWeapon()
    {
        Mount mount_ = mount.GetComponent<Mount>();
        if (mount_ != null)
	    {   

	        mount_.UnlockWeapon();
    	}
    }

    public void LockWeapon()
    {
        Mount mount_ = mount.GetComponent<Mount>();
        if (mount_ != null)
        {

            mount_.bUnlocked = (false);
        }
    }
        

    #endregion

    #region events
    private void Start()
    {
        OnStatusChange();
    }

    private void Update()
    {
        if (!isReady)
        {
            // The timer can end slightly negative on the last frame, which isReady treats as
            // ready.
            timer -= Time.deltaTime;
            OnCharge();
        }
    }

    public void AddAmmo()
    {
        AddAmmo(maxAmmo);
    }

    public void AddAmmo(int count)
    {
        if (ammo != -1)
        {
            ammo += count;
            OnStatusChange();
        }
    }
    public void SubAmmo()
    {
        if (ammo > 0)
        {
            ammo--;
            OnStatusChange();
        }
    }

    public void SetAmmo(int amount)
    {
        int oldAmmo = ammo;
        ammo = amount;
        // Listeners are notified only when the value actually changes.
        if (oldAmmo != ammo)
        {
            OnStatusChange();
        }
    }

    public void Mount(bool mount, bool recharge)
    {
        // Ammo is refilled by maxAmmo only on the first mount that requests a recharge, and
        // isMount is never reset to false here.
        if (!isMount && mount && recharge)
        {
            AddAmmo();
        }
        isMount = isMount || mount;
        OnStatusChange();
    }

    public virtual bool Fire(float charge)
    {
        if (isReady && isLoaded)
        {
            // The cooldown restarts before the mount check, so it also restarts when there is no
            // mount prefab and false is returned.
            timer = cooldown;
            if (mount != null)
            {
                GameObject go = (GameObject) GameObject.Instantiate(mount, position, rotation);

                Mount[] mounts = go.GetComponentsInChildren<Mount>();
                foreach (Mount current in mounts)
                {

                    // Each spawned Mount receives the weapon's parent object, and the spawned
                    // object is reparented there, so the weapon must have a parent transform.
                    current.InitParent(goTransform.parent.gameObject);

                    // A partial charge is passed on only when powerChange is set; a full charge of
                    // 1 skips the call.
                    if (charge != 1f && powerChange)
                    {

                        current.Charge(charge);
                    }
                }

                go.transform.parent = goTransform.parent;

                SubAmmo();


                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    protected void OnStatusChange()
    {
        if (onStatusChange != null)
        {
            onStatusChange(this);
        }
    }

    protected void OnCharge()
    {
        if (onCharge != null)
        {
            onCharge(progress);
        }
    }

    #endregion


    public void ShootEffects()
    {
        SoundManager.PlayOnce(shootSound);

        // The particle spawns only when a high-detail prefab is set; Utils.NewInstantiate then
        // chooses between it and the low one.
        if(shootParticle != null)
            Utils.NewInstantiate(this.shootParticle, this.shootParticleLow, this.position, Quaternion.identity);
    }
}
