/*
 * Drives the player's ship from keyboard, gamepad axes and the HUD wheel and cannon. Awake resets
 * the boost slider and subscribes to HUD, game and hero-spawn events; RegisterShipEvents then
 * binds the spawned ship, adds a ShipNavigator and points the camera at it. Each Update reads
 * sprint into boost and max speed, steers and moves the ship using map-block probes, eases any
 * pending turn, pins y to 0, brakes near the navigator target, and handles fire buttons. Wheel
 * drags and MoveTo share distance, maxDistance and acceleration, which InitSpeed derives from the
 * ship config.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using System;

public class Player : AObject
{
    public GameObject guideTexture;
    public Ship ship;
    public PlayerCamera playerCamera;
    public float normalMaxSpeed;

    HUDController hud;

    /// <summary>
    /// previousInput gets this value at the end of each Update.
    /// </summary>
    public Vector2 MovementInput { set { input = value; } }

    void Awake()
    {
        BoostSlider.Instance.SliderValue = 1f;

        hud = HUDController.current;
        RegisterEvents();

        // This replaces any inspector value of fTapDelay with 1.5.
        fTapDelay = 1.5f;

        movePoint = Vector3.zero;
        input = Vector2.zero;
        previousInput = Vector2.zero;
    }

    void Start()
    {
        ship.view.ForceSetTrail(true);
        // Start reads the ship's MaxSpeed into normalMaxSpeed and then disables speed changes on
        // ship.move.
        normalMaxSpeed = ship.move.MaxSpeed;

        ship.move.CanChangeSpeed(false);
    }

    float distance;
    float maxDistance;
    float acceleration;
    bool invertRotation;
    bool bNeedsTurning;

    float currentAngle;
    float fStartSailingDelay = 0.4f;
    public float fTapDelay = 1.5f;


    float boostRegenerationRate = 0.15f;
    float boostConsumptionRate = 0.15f;

    #region Sail and Shoot variables
    static int Nr = 0;
    Vector3 LastPosition;
    Quaternion destinationRotation = Quaternion.identity;

    bool bNormalCannonTapped = false;

    bool bNormalShot = false;
    bool bIsNavigating;

    bool bPressingArrows = false;
    bool bStartPressingArrows = false;

    float fStartSailingTimer;
    float fTapTimer;

    Vector3 movePoint;
    Vector3 guideTexturePosition = new Vector3(0, 0, 0f);
    Vector3 navigationPoint;
    ShipNavigator navigator;
    int dir;

    int controlFinger = -1;
    int shootFinger = -1;
    #endregion

    void Update()
    {
        if (null == ship) return;

        //input			
		ReadInput ();

        NewKeyboardMovement();
        	
        // The Lerp factor is currentAngle, which grows by deltaTime from 0. The turn stops once it
        // reaches 0.8, for example after about 48 frames at 60 fps. Because each step lerps from
        // the current rotation, the ship gets close to destinationRotation by then.
        if(bNeedsTurning && null != ship)
        {
            ship.transform.rotation = Quaternion.Lerp(ship.transform.rotation, destinationRotation, currentAngle);

            currentAngle += Time.deltaTime;

            if(currentAngle >= 0.8f) bNeedsTurning = false;
        } 
        
        if (null!=ship) {
            // Keeps the ship on the y = 0 water plane whatever the movement code did to it.
            ship.transform.position = new Vector3(ship.transform.position.x, 0, ship.transform.position.z);
        }
        
        if(null != navigator)
        {
            // The ship brakes and navigation ends only when the navigator is idle, no touches are
            // down, the ship is neither staying nor braking, and its target is within 40 units.
            if(!navigator.IsSailing && TouchManager.current.Count == 0
               && ship.move.GetMoveState() != null && ship.move.GetMoveState().current != ShipMoveState.Type.Stay && ship.move.GetMoveState().current != ShipMoveState.Type.Brake
               && navigator.CurrentTarget != null && Utils.IsDistanceLow(ship.transform.position, navigator.CurrentTarget.transform.position, 40))
            {
                ship.move.Brake();
                bIsNavigating = false;
            }
        }
        KeyboardInput();
        previousInput = input;
    }

    Vector2 input;
    Vector2 previousInput;
    #region New Player's Control

    float currentSpeed;    

    float maxSpeed = 3;
    float friction = 0.5f;

    void ReadInput(){

		if (Input.GetButton ("Sprint")) {
			// Holding Sprint drains the slider by 0.15 per second, so a full slider of 1 lasts
			// about 6.7 s.
			BoostSlider.Instance.SliderValue -= boostConsumptionRate * Time.deltaTime;
            
            
			if(BoostSlider.Instance.SliderValue > 0)
			{
				// The argument is half of MaxSpeed, for example 4 for a max of 8; whatever
				// ChangeMaxSpeed returns is then passed to it a second time.
				float moveMaxSpeed = ship.move.ChangeMaxSpeed( ship.move.MaxSpeed * 1.5f - ship.move.MaxSpeed);
				ship.move.ChangeMaxSpeed(moveMaxSpeed);

			}else
            {
				// With the slider spent, or Sprint released, the argument is minus half of
				// MaxSpeed.
				ship.move.ChangeMaxSpeed( ship.move.MaxSpeed * 0.5f - ship.move.MaxSpeed);
			}
		} else {
			BoostSlider.Instance.SliderValue += boostRegenerationRate * Time.deltaTime;
            
			ship.move.ChangeMaxSpeed( ship.move.MaxSpeed * 0.5f - ship.move.MaxSpeed);
			
		}
	}

    void NewKeyboardMovement()
    {
        
        // This local shadows the input field. The field gets y clamped to 0..1, but the local
        // keeps negative y, so backward input can brake below.
        Vector2 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        MovementInput = new Vector2(input.x, Mathf.Clamp(input.y, 0, 1));
        
        // Check blocks 
        // 1. front block
        Vector3 forwardHitPoint = ship.position + ship.forward * 20 * Mathf.Clamp(currentSpeed/maxSpeed, 0.5f, 1);
        Debug.DrawLine(ship.position, forwardHitPoint, Color.white);
        Block frontBlock = Map.current.GetBlock(forwardHitPoint);

        // 2. right block
        forwardHitPoint = ship.position + ship.transform.TransformDirection(new Vector3(12.5f, 0, 20).normalized) * 20f * Mathf.Clamp(currentSpeed/maxSpeed, 0.5f, 1);
        Debug.DrawLine(ship.position, forwardHitPoint, Color.white);
        Block rightBlock = Map.current.GetBlock(forwardHitPoint);

        // 3. left block
        forwardHitPoint = ship.position + ship.transform.TransformDirection(new Vector3(-12.5f, 0, 20).normalized) * 20f * Mathf.Clamp(currentSpeed/maxSpeed, 0.5f, 1);
        Debug.DrawLine(ship.position, forwardHitPoint, Color.white);
        Block leftBlock = Map.current.GetBlock(forwardHitPoint);

        maxSpeed = ship.move.MaxSpeed;
        
        // 4.PhysicsMoving        
        if (frontBlock != null && frontBlock.IsWalkable)
        {
            if (input.y > 0.1f)
            {
                if (currentSpeed < maxSpeed)
                    currentSpeed += ship.move.config.acceleration * Time.deltaTime * 60;
                else
                    currentSpeed = maxSpeed;
            }
            else if (currentSpeed > 0)
            {
                if (input.y <= -0.1f)
                {                    
                    currentSpeed -= friction * 4 * 60 * Time.deltaTime;
                }
                else
                    currentSpeed -= friction * 60 * Time.deltaTime;
            }
            else
            {
                currentSpeed = 0;
            }
        }
        else if (frontBlock != null && !frontBlock.IsWalkable)
        {           
            // With the bow blocked, the ship turns right at up to 75°/s, scaled by the speed
            // ratio, if the right probe is open. Only if the right is closed does it try the left;
            // with both closed it sheds 300 units/s down to 0.
            if ((rightBlock != null && rightBlock.IsWalkable) && null != ship)
            {
                    ship.transform.Rotate(0, 1 * Time.deltaTime * 75 * (currentSpeed / maxSpeed), 0);
            }
            else if ((leftBlock != null && leftBlock.IsWalkable) && null != ship)
            {
                    ship.transform.Rotate(0, -1 * Time.deltaTime * 75 * (currentSpeed / maxSpeed), 0);
            }
            else
            {
                currentSpeed -= friction * 10 * 60 * Time.deltaTime;
                if (currentSpeed < 0)
                {
                    currentSpeed = 0;
                }
            }
        }
        else
        {
            // A null front block, off the map, gets the same hard slowdown.
            currentSpeed -= friction * 10 * 60 * Time.deltaTime;
            if (currentSpeed < 0)
            {
                currentSpeed = 0;
            }
        }

        Vector3 newDirection = ship.gameObject.transform.forward * Mathf.Clamp(input.y, 0, 1) + ship.gameObject.transform.right * input.x;
        Vector3 newPosForMove = ship.position + newDirection.normalized * currentSpeed;
        float fRotationSpeed = 100;
        // Horizontal input turns the ship at up to 100°/s.
        Vector3 addNewRotation = new Vector3(0, fRotationSpeed * Time.deltaTime * input.x, 0);
        ship.transform.Rotate(addNewRotation);
        // currentSpeed is in units per second along the ship's forward, so the position advances
        // by speed × deltaTime.
        Vector3 vNewVelocity = ship.transform.forward * currentSpeed * Time.deltaTime;
        ship.transform.position += vNewVelocity;

		LastPosition = ship.position;
    }
    #endregion

    void KeyboardInput()
    {
		if(null != ship)
		{

			if(Input.GetButtonDown("ChangeArsenal"))
			{
				// The UI controller is looked up by tag on each press.
				GameObject.FindGameObjectWithTag("InGameUIController").GetComponent<InGameUIController>().RotateWeapons();
			}

			if(Input.GetButtonDown("FireCannons") && !Game.pause)
			{
				ship.arsenal.Fire(1);
				ship.arsenal.Fire (0);
			}
			
			// Buttons Fire1 to Fire4 go to the UI as special-weapon slots 1 to 4.
			for(int i = 1; i <=4; i++)
			{
				if(Input.GetButtonDown(string.Format("Fire{0}",i)))
				{
					GameObject.FindGameObjectWithTag("InGameUIController").GetComponent<InGameUIController>().SpecialWeaponButtonPressed(i);
				}
			}

			PlayerShipArsenal arsenal = (PlayerShipArsenal) ship.arsenal;
			// Ammo is saved on every frame in which the ship exists.
			arsenal.SaveAmmos ();
		}
    }

    public void LoadAmmo()
   {
        if (null != ship)
        {
            PlayerShipArsenal arsenal = (PlayerShipArsenal)ship.arsenal;
            if (null != arsenal)
            {
                arsenal.LoadAmmos();
            }
        }
    }

    void NavigateTo()
    {
        // The existing-target check only runs when fTapTimer is within fTapDelay; setting it to
        // 999 on touch start makes this fail.
        if (fTapTimer <= fTapDelay)
        {
            // A point at zero on every axis, as the reset below leaves it, counts as no target.
            if (null != navigator &&
                (movePoint.x != 0 || movePoint.y != 0 || movePoint.z != 0))
            {
                navigator.Reset();

                navigator.SailTo(movePoint);

                bIsNavigating = true;

                dir = 0;
            }
        }
        // The timer and movePoint are cleared whether or not navigation started.
        fTapTimer = 0;

        movePoint.x = 0;
        movePoint.y = 0;
        movePoint.z = 0;
    }

    void InitSpeed()
    {
        // For example, a max speed of 10 and an acceleration of 2 give maxDistance 10 and a ramp
        // of 5 per second for distance.
        maxDistance = ship.move.config.speed.max * ship.move.config.acceleration / 2;
        acceleration = ship.move.config.speed.max / ship.move.config.acceleration;
    }

    void InvertControl(bool flag)
    {
        invertRotation = flag;
    }

    void ReleaseControls()
    {
        // Shows the wheel again, and stops the ship unless the navigator is mid-voyage. It then
        // clears the finger ids and dir.
        if (HUDController.current != null && HUDController.current.wheel != null)
        {
            HUDController.current.wheel.MakeVisible();
        }

        if (null != ship)
        {
            ShipMove m = ship.gameObject.GetComponent<ShipMove>();
            if (null != m)
            {
                if (navigator == null || !navigator.IsSailing)
                {
                    ship.move.ImmediateStop();
                    LastPosition = ship.position;
                }
            }
        }
        controlFinger = -1;
        shootFinger = -1;

        dir = 0;
    }


    protected void BeginMove()
    {
        // Seeds distance from the rally point so MoveTo's ramp continues from there.
        distance = ship.move.GetRallyPoint().distance;
    }

    /// <summary>
    /// Returns true when it issued a move or queued a turn. It returns false when the target block
    /// is null, the ship is null, the point equals the ship position, or any of the three probe
    /// blocks is null.
    /// </summary>
    protected bool MoveTo(Vector3 newPoint)
    {
        if (distance < maxDistance)
        {
            distance += acceleration * Time.deltaTime;
        }

        Block block = Map.current.GetBlock(newPoint);
        // A target in a closed block held by anything but a ship is pulled back to a free point
        // between ship and target, and distance shrinks to match.
        if (block != null && block.close && block.target != null && block.target.material != MaterialType.Type.Ship)
        {
            newPoint = Map.current.GetFreePointByBetweenPoints(ship.position, newPoint);
            distance = Vector3.Distance(newPoint, ship.position);
        }

        if (block != null && null != ship && newPoint != ship.position)
        {
            Block blockOfShipPos = Map.current.GetBlock(ship.position);

            Block blockAhead = Map.current.GetBlock(ship.position + ship.forward * 20f);
            Block blockFarAhead = Map.current.GetBlock(ship.position + ship.forward * 20f * 2);
            float fIndicator = 0;

            if (blockAhead != null && blockOfShipPos != null && blockFarAhead != null)
            {
                // The fast path needs the ship's own block and the blocks 20 and 40 units ahead to
                // all be walkable.
                if ((blockAhead.IsWalkable && blockFarAhead.IsWalkable) && blockOfShipPos.IsWalkable)
                {
                    newPoint.y = 0;

                    //Get the normals to know what side the destination is towards
                    Vector3 toMovePoint = movePoint - ship.transform.position ;
                    // The side test uses the movePoint field, not newPoint. The result is the
                    // distance to movePoint times the sine of its angle off the bow; positive
                    // means starboard, since forward × right equals up. For example, a point 100
                    // units away at 30° gives 50.
                    Vector3 vectorToNewPosition = Vector3.Cross(this.ship.forward, toMovePoint);
                    fIndicator = Vector3.Dot(vectorToNewPosition, ship.transform.up);


                    if (!Utils.IsCloseTo(fIndicator, 0, 10))
                    {
                        dir = (int)Mathf.Sign(fIndicator);
                    }
                    else
                    {
                        dir = 0;
                    }
                    float dis = Mathf.Abs(Vector3.Distance(movePoint, ship.transform.position));

                    if (dir != 0)
                    {
                        if (dir == 1)
                        {
                            // The turn rate in degrees per second equals the distance to
                            // movePoint, so far targets swing the bow faster.
                            ship.transform.Rotate(0, dis * Time.deltaTime, 0);
                        }
                        else
                        {
                            ship.transform.Rotate(0, -dis * Time.deltaTime, 0);
                        }
                    }
                    ship.move.Move(newPoint, dir);
                    LastPosition = ship.position;
                    return true;
                }
                else
                {
                    bool bBrake = false;

                    Vector3 usedForward = Vector3.zero;
                    Quaternion thinkOfDest = ship.transform.rotation;

                    // This is the ship's own Transform, not a copy, so LookAt really turns the
                    // ship. The original rotation saved in thinkOfDest is restored afterwards, and
                    // Update eases toward destinationRotation through bNeedsTurning.
                    Transform thinkOfDestTr = ship.transform;

                    thinkOfDestTr.LookAt(movePoint);

                    Block blockTowardDest = Map.current.GetBlock(ship.position + (thinkOfDestTr.forward * 20));

                    if (blockTowardDest != null && !blockTowardDest.IsWalkable)
                    {
                        // If the way toward the destination is blocked too, the ship aims 180°
                        // away and the move below is skipped.
                        thinkOfDestTr.LookAt(ship.position - (thinkOfDestTr.forward * 20));
                        
                        bBrake = true;
                    }

                    destinationRotation = thinkOfDestTr.rotation;
                    usedForward = thinkOfDestTr.forward;

                    ship.transform.rotation = thinkOfDest;
                    bNeedsTurning = true;
                    currentAngle = 0;
                    float dis = Mathf.Abs(Vector3.Distance(movePoint, ship.transform.position));

                    if (dir != 0)
                    {
                        if (dir == 1)
                        {
                            ship.transform.Rotate(0, dis * Time.deltaTime, 0);
                        }
                        else
                        {
                            ship.transform.Rotate(0, -dis * Time.deltaTime, 0);
                        }
                    }
                    // The move target lies 20 units along the computed heading, taken before the
                    // rotation was restored.
                    Vector3 newMovePoint = ship.transform.position + usedForward*20f;

                    Debug.DrawLine(ship.transform.position, newMovePoint, Color.red);
                    
                    if(!bBrake)
                        ship.move.Move(newMovePoint, dir);
                    return true;
                }
            }
        }
        return false;
    }

    void RegisterEvents()
    {
        Scenario.current.onHeroSpawned += RegisterShipEvents;

        // Touch start restarts the reach from the rally point and halts any voyage. Setting
        // fTapTimer to 999 makes the tap check in NavigateTo fail.
        hud.wheel.onTouchBegan += () =>
        {
            if (null != ship)
            {
                distance = ship.move.GetRallyPoint().distance;
                navigator.Reset();
                ship.move.ImmediateStop();
                fTapTimer = 999;
            }
        };

        // This lambda's dir parameter shadows the field. The drag vector, flipped while control is
        // inverted, sets a heading on the xz plane. The target lies distance units away and grows
        // toward maxDistance while the drag lasts. Unlike MoveTo, a target block must also be
        // walkable.
        hud.wheel.onTouchMoved += (vector, dir) =>
        {
            bNormalShot = false;
            if (null != ship)
            {
                if (distance < maxDistance)
                {
                    distance += acceleration * Time.deltaTime;
                }

                vector = invertRotation ? -vector : vector;
                Vector3 newPoint = ship.position + new Vector3(vector.x, 0, vector.y).normalized * distance;

                Block block = Map.current.GetBlock(newPoint);

                if (block != null && block.close && block.target != null && block.target.material != MaterialType.Type.Ship)
                {
                    newPoint = Map.current.GetFreePointByBetweenPoints(ship.position, newPoint);
                    distance = Vector3.Distance(newPoint, ship.position);
                }
                if (block != null && newPoint != ship.position && block.IsWalkable)
                {
                    ship.move.Move(newPoint, dir);
                    LastPosition = ship.position;
                }
            }
        };

        // Both branches stop the ship; a voyage in progress is also reset.
        hud.wheel.onTouchEnded += () =>
        {
            if (null != ship && null != ship.move)
            {
                if (navigator != null && navigator.IsSailing)
                {
                    navigator.Reset();
                    ship.move.ImmediateStop();
                }
                else
                {
                    ship.move.ImmediateStop();
                }
            }
        };

        hud.cannon.onCannonShot += () =>
        {
            if (null != ship)
            {
                // The HUD cannon fires slot 0 before slot 1, the reverse of the keyboard order.
                ship.arsenal.Fire(0);
                ship.arsenal.Fire(1);
            }
        };


        Game.onArsenalUpdated += () =>
        {
            if (null != ship)
            {
                PlayerShipArsenal arsenal = (PlayerShipArsenal)ship.arsenal;
                arsenal.Mount(true);
            }
        };
    }


    void RegisterShipEvents(Ship heroShip)
    {
        ship = heroShip;

        // A navigator is added only when none exists yet, so it is created for the first hero
        // ship.
        if (navigator == null)
        {
            ship.gameObject.AddComponent(typeof(ShipNavigator));
            navigator = ship.GetComponent(typeof(ShipNavigator)) as ShipNavigator;
        }

		// InitSpeed needs ship to be assigned first, and it reruns whenever the ship's max speed
		// changes.
		InitSpeed ();

		playerCamera.InitTarget (ship);

		InvertControl (false);

        // UnregisterShipEvents removes these same handlers when the ship is destroyed.
        ship.onDestroyed += UnregisterShipEvents;
        ship.move.onMaxSpeedChanged += InitSpeed;
        ship.move.onInvert += InvertControl;

        ship.health.onChanged += hud.playerHealth.OnHealthChanged;
    }

    void UnregisterShipEvents(Ship heroShip)
    {
        // Removes exactly the handlers RegisterShipEvents added, so a destroyed ship no longer
        // drives speed, inversion or the health bar.
        heroShip.onDestroyed -= UnregisterShipEvents;
        heroShip.move.onMaxSpeedChanged -= InitSpeed;
        heroShip.move.onInvert -= InvertControl;

        heroShip.health.onChanged -= hud.playerHealth.OnHealthChanged;
    }

    void DetectKeys()
    {
        if (ship != null)
        {
            // GetKey fires every held frame for Z or Space and for Q, W, E, R, A, S and D, while
            // F, V and B use GetKeyDown and fire once per press. Under
            // AppInfo.ICHEATMYHOTKEYWEAPONS, each fired slot's ammo is reset to 3 on
            // Scenario.current.heroShip.
            if (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.Space))
            {
                ship.arsenal.Fire(1);
				ship.arsenal.Fire(0);
            }

            if (Input.GetKey(KeyCode.Q))
            {
                ship.arsenal.Fire(3);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[3].ammo = 3;
                }
            }

            if (Input.GetKey(KeyCode.W))
            {
                ship.arsenal.Fire(9);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[9].ammo = 3;
                }
            }

            if (Input.GetKey(KeyCode.E))
            {
                ship.arsenal.Fire(2);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[2].ammo = 3;
                }
            }

            if (Input.GetKey(KeyCode.R))
            {
                ship.arsenal.Fire(4);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[4].ammo = 3;
                }
            }

            if (Input.GetKey(KeyCode.A))
            {
                ship.arsenal.Fire(6);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[6].ammo = 3;
                }
            }

            if (Input.GetKey(KeyCode.S))
            {
                ship.arsenal.Fire(5);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[5].ammo = 3;
                }
            }

            if (Input.GetKey(KeyCode.D))
            {
                ship.arsenal.Fire(8);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[8].ammo = 3;
                }
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                ship.arsenal.Fire(7);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[7].ammo = 3;
                }
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                ship.arsenal.Fire(10);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[10].ammo = 3;
                }
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                ship.arsenal.Fire(11);
                if (AppInfo.ICHEATMYHOTKEYWEAPONS)
                {
                    Scenario.current.heroShip.arsenal.weapons[11].ammo = 3;
                }
            }
        }
    }
}
