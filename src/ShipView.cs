/*
 * Shows a ship's visual state: damage and gold effect objects, crash effect and sound, trail,
 * freeze plane, a bobbing motion of shipEntity, a yaw tilt of shipMesh while steering, and the
 * ship's HUD marker. Each frame it reports the marker position to the HUD. Unless update is false,
 * it then bobs the model and counts down invincibility. Invincibility blinks bHoverVisible through
 * a repeating invoke, and ShipLight reads that flag to show or hide the player's planes. Awake,
 * Start and Restart all reset the effects to the undamaged state.
 */
using System;
using UnityEngine;

public class ShipView : MonoBehaviour
{
    [Serializable]
    public class ShipEffects
    {
        public GameObject crash;
        public GameObject hitLow;
        public GameObject crashLow;
        public GameObject[] damages;
        public GameObject gold;
        public GameObject hit;

        public void Damage(float arg)
        {
            // An argument of 1 shows no damage. With 3 damage objects: 0.6 gives (int)(0.4 * 4) =
            // 1, so damages[0] is shown. 0.2 gives 3, so damages[2] is shown. 0 gives 4, which
            // matches no index, so nothing is shown.
            int current = (int)((1.0f - arg) * (damages.Length+1));
            for (int i = 0; i < damages.Length; i++)
            {
                damages[i].SetActiveRecursively(i==current-1);
                if (damages[i].particleEmitter != null)
                {
                    // Hidden damage objects have their particles cleared so that old smoke does
                    // not linger.
                    if (i != current - 1)
                    {
                        damages[i].particleEmitter.ClearParticles();
                    }
                }              
            }
        }

        public void Hit( Vector3 point )
        {
            if( hit != null )
            {
                Utils.NewInstantiate( hit, hitLow, point, Quaternion.identity );
            }
        }

        public void Crash(Vector3 point)
        {
            if(crash != null)
            {
                Utils.NewInstantiate( crash, crashLow, point, Quaternion.identity );
            }
        }

        public void Gold(bool arg)
        {
            if(gold != null)
            {
                gold.SetActiveRecursively(arg);
            }
        }
    }

    [Serializable]
    public class SwingingConfig
    {
        public Vector3 vector = Vector3.forward;
        public float angle = 30.0f;
        public float speed = 0.3f;
    }

    [Serializable]
    public class WaveringConfig
    {
        public float ratio = 0.1f;
        public float speed = 2;
    }

    readonly AudioSource damageSrc;

    public GameObject barrelAnchor;
    public ShipEffects effects;
    public FadeScale freezePlane;
    HUDController hud;
    public Transform shipEntity;
    public SwingingConfig swinging;
    float swingingAngle = 0;
    public GameObject trail;
    public WaveringConfig wavering;

    public SoundManager.Clip crashSound = SoundManager.Clip.CrashShip;

    /// <summary>
    /// Toggled by ShowInvincible and read by ShipLight to hide the player's planes.
    /// </summary>
    public bool bHoverVisible = true;
    public float invincibleMaxTime = 5.5f;
    public float showInvincibleSwitchTime = 0.5f;
    bool bIsInvincible = false;
    float invincibleTimer = 0.0f;

    public GameObject shipMesh;


    public float maxRotation = 5.0f;
    public float rotateSpeed = 0.5f;
    public bool update = true;

    public UILayer shipPoint;
    public UILayer goldShipPoint;
    public UILayer bossShipPoint;
    bool bShowGoldIcon = false;

    public UILayer ShipPoint
    {
        get
        {
            return shipPoint;
        }
        set
        {
            shipPoint = value;
            // The setter also reparents the marker under the UI camera. Ship.OnDestroyed hands
            // this marker to the HUD when the ship goes away.
            shipPoint.transform.parent = UIManager.current.camera.transform;
        }
    }

    void Awake()
    {
        effects.Damage( 1.0f );
        effects.Gold( false );
        ShowBarrelAnchor( false );
        hud = HUDController.current;
    }

    void Start()
    {
        // Start repeats the Awake reset and also re-enables the component.
        enabled = true;
        effects.Damage( 1.0f );
        effects.Gold( false );
        ShowBarrelAnchor( false );
        hud = HUDController.current;
    }

    public void Restart()
    {
        enabled = true;
        effects.Damage( 1.0f );
        effects.Gold( false );
        ShowBarrelAnchor( false );
        // Unlike Start, Restart also requests a fresh HUD marker and hides the freeze plane.
        SetVisible( true );
        ShowFreeze( false );
        hud = HUDController.current;
    }

    void UpdateShipPoints()
    {
        // An assigned boss marker takes precedence. Otherwise the gold marker is used while the
        // ship carries gold, and the normal marker the rest of the time.
        if (bossShipPoint == null)
        {
            if (bShowGoldIcon == true)
            {
                hud.shipPoints.OnShipPointUpdated( goldShipPoint, shipEntity.position );
            }
            else
            {
                hud.shipPoints.OnShipPointUpdated( shipPoint, shipEntity.position );
            }
        }
        else
        {
            hud.shipPoints.OnShipPointUpdated( bossShipPoint, shipEntity.position );
        }
    }
    
    void Update()
    {
        UpdateShipPoints();
        // The marker is updated before this check, so it still tracks the ship when update is
        // false.
        if (!update)
            return;

        Wavering();
        Swinging(Time.deltaTime);

        if ( bIsInvincible == true )
        {
            // The timer advances only on frames where update is true. By default invincibility
            // ends after 5.5 such seconds.
            invincibleTimer += Time.deltaTime;

            if ( invincibleTimer >= invincibleMaxTime )
            {
                StopInvincibility();
            }
        }
    }

    bool isTrailForceSet = false;
    public void ForceSetTrail( bool newState )
    {
        // While the flag is set, HideTrail leaves the trail on. ShowTrail works either way.
        isTrailForceSet = newState;
        trail.renderer.enabled = newState;
    }

    public void ShowTrail()
    {
        if( trail != null && !trail.renderer.enabled )
        {
            trail.renderer.enabled = true;
        }
    }

    public void HideTrail()
    {
        if(trail != null)
        {
            if( trail.renderer.enabled && !isTrailForceSet )
            {
                trail.renderer.enabled = false;
            }
        }
    }

    public void ShowFreeze(bool arg)
    {
        if (freezePlane != null)
        {
            freezePlane.Fade(arg);
        }
    }

    public void ShowBarrelAnchor(bool arg)
    {
        if (barrelAnchor != null)
        {
            barrelAnchor.active = arg;
        }
    }

    public Vector3 deltaAngle
    {
        set
        {
            // Only the y component is kept, and x and z are dropped.
            swingingAngle = value.y;
        }
    }

    public void SetVisible(bool visibility)
    {
        if(visibility == true && hud != null && hud.shipPoints != null)
        {
            // Shows a fresh copy of the marker and keeps the copy returned by the HUD, replacing
            // the reference held before. An earlier copy (it has a parent; the prefab has none)
            // is destroyed.
            UILayer previous = shipPoint;
            shipPoint = (UILayer) Instantiate( shipPoint );
            shipPoint.transform.parent = UIManager.current.camera.transform;
            shipPoint = hud.shipPoints.OnShipSpawn( shipPoint );
            if (previous.transform.parent != null)
            {
                Destroy(previous.gameObject);
            }
        }
        else  // hide
        {
            // Also reached when visibility is true but the HUD or its shipPoints is missing. The
            // gold and boss markers are optional here, but shipPoint must be set.
            shipPoint.show = false;

            if(goldShipPoint != null)
            {
                goldShipPoint.show = false;
            }

            if (bossShipPoint != null)
            {
                bossShipPoint.show = false;
            }
        }
    }

    public void ShowCrash(Vector3 point)
    {
        effects.Crash(point);
        if (damageSrc != null)
        {
            Destroy(damageSrc.gameObject);
        }
        SoundManager.PlayOnce(crashSound);
    }

    public void HideDamageEffects()
    {
        for (int i = 0; i < effects.damages.Length; i++)
        {
            effects.damages[i].SetActiveRecursively(false);
        }
    }

    public void ShowDamage(float progress)
    {
        effects.Damage(progress);
    }

    public void ShowGold()
    {
        effects.Gold( true );
        // Hides the normal marker. The gold flag then makes UpdateShipPoints report the gold
        // marker.
        shipPoint.show = false;
        bShowGoldIcon = true;
    }

    public void HideGold()
    {
        effects.Gold( false );
        goldShipPoint.show = false;
        bShowGoldIcon = false;
    }

    public void ShowStealGold()
    {
        SoundManager.PlayOnce( SoundManager.Clip.StealGold );
    }

    void Swinging(float deltaTime)
    {
        if (shipMesh != null)
        {
        }
    }

    float angleRotated = 0.0f;

    public void RotateOnMove(int dir)
    {
        if (dir == 1)
        {
            // dir 1 yaws negatively and dir -1 positively. Each stops once maxRotation is passed,
            // though the last step may go past it.
            if (shipMesh != null && angleRotated > -maxRotation)
            {             
                shipMesh.transform.Rotate(0.0f, -rotateSpeed * Time.deltaTime, 0.0f);
                angleRotated -= rotateSpeed * Time.deltaTime;
            }
        }
        else if(dir == -1)
        {
            if (shipMesh != null && angleRotated < maxRotation)
            {
                shipMesh.transform.Rotate(0.0f, rotateSpeed * Time.deltaTime, 0.0f); 
                angleRotated += rotateSpeed * Time.deltaTime;
            }

        }
        else 
        {
            if(shipMesh != null && angleRotated != 0.0f)
            {
                // Any other dir returns the mesh toward zero at twice the steering speed. Once
                // Utils.IsCloseTo with tolerance 0.25 holds, the counter snaps to 0 so the
                // sign-based step cannot overshoot back and forth.
                float step = rotateSpeed*Time.deltaTime * -Mathf.Sign(angleRotated);
                step *= 2.0f;
                shipMesh.transform.Rotate(0.0f, step, 0.0f);
                angleRotated += step;

                if(Utils.IsCloseTo(angleRotated, 0, 0.25f))
                {
                    angleRotated = 0;
                }
            }
        }
    }

    void Wavering()
    {
        // With ratio 0.1 and speed 2, the height swings by ±0.1 and the pitch by ±0.4 degrees (the
        // ratio is doubled twice), with a period of about 3.14 s. The pitch leads the height by a
        // quarter cycle. Both values are overwritten every frame.
        float angle = Mathf.Cos(Time.time * wavering.speed) * wavering.ratio * 2;
        Vector3 pos = shipEntity.localPosition;
        pos.y = Mathf.Sin(Time.time * wavering.speed) * wavering.ratio;
        shipEntity.localPosition = pos;
        shipEntity.localRotation = Quaternion.AngleAxis(angle * 2, Vector3.left);
    }

    void StopInvincibility()
    {
        bIsInvincible = false;
        bHoverVisible = true;

        // Cancelling by name stops every pending ShowInvincible call, and the ship is forced
        // visible again.
        CancelInvoke( "ShowInvincible" );
    }

    public void SetInvincibility()
    {
        bIsInvincible = true;
        invincibleTimer = 0.0f;

        // The first toggle happens at once, so the ship starts hidden. The method is invoked by
        // its name string, so renaming ShowInvincible breaks the blinking.
        InvokeRepeating( "ShowInvincible", 0.0f, showInvincibleSwitchTime );
    }

    public void ShowInvincible()
    {
        bHoverVisible = !bHoverVisible;
    }
}
