/*
 * Drives a ship toward a rally point each frame using a Stay, Move or Brake state. Move stores the
 * point and switches state. Update then calls Staying, PlayerMoving or Moving, which ease speed
 * and turn rate within the config intervals, turn toward the rally point and add any impulse.
 * These steps raise onMoving, onStaying and onMoveEnded. Freeze and net counters snare the ship to
 * zero speed, while the vortex flag suspends all motion, impulse decay included. ChangeMaxSpeed
 * keeps the max between MinimumMaxSpeed and speedLimit.
 */
using UnityEngine;
using System;

public class ShipMove : AObject
{
    #region Fields and Properties
    [Serializable]
    public class ShipMovingConfig
    {
        public Interval angle;
        public Interval speed;

        public float acceleration = 10.0f;
        public float friction = 0.1f;
        /// <summary>
        /// Caps how far ChangeMaxSpeed can raise the max. Example: a max of 20 gives a speedLimit
        /// of 35.
        /// </summary>
        public float speedLimitRatio = 1.75f; 
    }


    private const float RADIUS = 1f;

    /// <summary>
    /// Set through CanChangeSpeed. While true, ChangeMaxSpeed leaves the max alone and returns
    /// delta as given.
    /// </summary>
    private bool IsSpeedChanged = false;

    public event Action onMoveStarted = null;
    public event Action onMaxSpeedChanged = null;
    public event Action<bool> onFreeze = null;
    public event Action<bool> onInvert = null;
    public event Action<Vector3, Vector3> onMoving = null;
    public event Action<Vector3> onStaying = null;
    public event Action onMoveEnded = null;



    public float MaxSpeed
    {
    	get { return config.speed.max; }
    }
    public float CurrentSpeed
    {
        get { return currentSpeed; }
    }
    public float SpeedFloat
    {
        // Maps speed to a 0–1 range between min and max, with anything above max giving 1.
        // Example: min 5, max 15 and speed 10 give 0.5. A speed of 0 after Stay gives -0.5.
        get { return (currentSpeed > config.speed.max) ? 1f : (currentSpeed - config.speed.min) / (config.speed.max - config.speed.min); }
    }
    public ShipMovingConfig config;

    public Vector3 Impulse
    {
        set { impulse = value; }
    }

    private Vector3 impulse = Vector3.zero;
    /// <summary>
    /// An impulse at or below this magnitude snaps to zero instead of decaying forever.
    /// </summary>
    private float impulseZero = 0.5f;

    private ShipView view;
    private Fighter fighter;
    private float currentAngle;

    private float currentSpeed;
    private float currentStopSmooth;

    /// <summary>
    /// Counts overlapping freezes; together with net, any positive count snares the ship in Update.
    /// </summary>
    private int freeze;
    private bool b_isSnared = false;
    private ShipMoveState moveState;

    private int net;

    private RallyPoint rallyPoint;

    private int rotationDir;

    private float speedLimit;

    private float MinimumMaxSpeed;

    public bool IsPlayerControlled;


    public bool IsInVortex
    {
    	get{ return m_bVacuumEffect;}
    }

    private bool m_bVacuumEffect = false;
    #endregion




    #region MonoBehaviour
    void Awake()
    {
        moveState = new ShipMoveState(ShipMoveState.Type.Stay);
        
        rallyPoint = RallyPoint.Create(goTransform, RADIUS);
        // Reads config, so the serialized config must already be filled in when Awake runs.
        currentSpeed = config.speed.min;
        speedLimit = config.speed.max * config.speedLimitRatio;

        if (gameObject.GetComponent<Ship>() != null)
        {
            // Frees the rally point when a Ship component on the same object reports its
            // destruction.
            gameObject.GetComponent<Ship>().onDestroyed += (Ship s) => Destroy();
        }


        // Example: a max of 20 gives a floor of 10, or 20 when a Ship component is present.
        MinimumMaxSpeed = config.speed.max / 2;

        if (GetComponent<Ship>() != null)
        {
            MinimumMaxSpeed = config.speed.max;
        }
    }
    
    /// <summary>
    /// Recomputes the limits from the current max and sets the floor to that max, so later negative
    /// changes cannot drop below it.
    /// </summary>
    public void CalculateConfig()
    {
    	speedLimit = config.speed.max * config.speedLimitRatio;
    	MinimumMaxSpeed = config.speed.max;
    }

    void Start()
    {
        view = GetComponent<ShipView>();
        fighter = GetComponent<Fighter>();
    }

    /// <summary>
    /// Recreates the rally point if Destroy released it, and clears the freeze and net counts; the
    /// vortex flag is left as it is.
    /// </summary>
    public void Restart()
    {
        if (rallyPoint == null)
        {
            rallyPoint = RallyPoint.Create(goTransform, RADIUS);
        }

        freeze = 0;
        net = 0;
    }
    public bool isSnared
    {
    	get{ return b_isSnared;}
    }
    void Update()
    {
        // The ship is snared while in a vortex or while any freeze or net is active.
        if (IsInVortex)
        {
            b_isSnared = true;
        }
        else
            if (freeze > 0 || net > 0)
        {
            b_isSnared = true;
        }
        else
        {
            b_isSnared = false;
        }

        if (!m_bVacuumEffect)
        {
        	float deltaTime = Time.deltaTime;

	        if (moveState != null)
	        {
	            switch (moveState.current)
	            {
	            case ShipMoveState.Type.Move:
	                
	                // The rally point reporting itself near ends the move: listeners get
	                // onMoveEnded, then the ship drops to Stay.
	                if (rallyPoint.isNear)
	                {
	                    OnMoveEnded();
	                    Stay();
	                }
	                else
	                {
	                    if (IsPlayerControlled)
	                    {
	                        PlayerMoving(deltaTime);
	                    }
	                    else
	                    {
	                        Moving(deltaTime);
	                    }
	                }
	                break;
	            case ShipMoveState.Type.Stay:
	                
	                Staying(deltaTime);
	                break;
	            case ShipMoveState.Type.Brake:

	                // Brake also ends within 10 units of the rally point, not only when the rally
	                // point reports near.
	                if (rallyPoint.isNear || Utils.IsDistanceLow(transform.position, rallyPoint.position, 10))
	                {
	                    OnMoveEnded();
	                    Stay();
	                }
	                else
	                {
	                    Moving(deltaTime);
	                }
	                break;
	            }
	        }

	        // Runs only outside a vortex, so a vortexed ship keeps its impulse unchanged.
	        ImpulseDecrease(deltaTime);
        }

        
        
    }
    #endregion



    #region Private
    public RallyPoint GetRallyPoint()
    {
        return rallyPoint;
    }

    /// <summary>
    /// Ignored while MayMove is false. With dir 0 the ship turns toward the point freely. With 1 or
    /// -1 it spins that way until the point lies on that side, then turns toward it.
    /// </summary>
    public void Move(Vector3 point, int dir)
    {
        if (MayMove)
        {
            rotationDir = dir;
            rallyPoint.position = point;
            SetMoveState(ShipMoveState.Type.Move);

            OnMoveStarted();

            if (view != null)
            {
                view.RotateOnMove(dir);
            }

        }

    }
    /// <summary>
    /// rotationDir is cleared even when MayMove blocks the move.
    /// </summary>
    public void Move(Vector3 point)
    {
        rotationDir = 0;
        Move(point, rotationDir);

    }
    public void RotateOnly(int dir)
    {
        view.RotateOnMove(dir);
    }

    /// <summary>
    /// Zeroing speed and angle here means the next move starts from a standstill.
    /// </summary>
    public void Stay()
    {
        currentSpeed = 0f;
        currentAngle = 0f;

        SetMoveState(ShipMoveState.Type.Stay);

        if (view != null)
        {
            view.RotateOnMove(0);
        }
    }

    /// <summary>
    /// Looks 2.5 blocks ahead and sets a new move there only if that block is walkable; otherwise
    /// nothing changes.
    /// </summary>
    public void Stop()
    {
        Block block = Map.current.GetBlock(gameObject.transform.position + forward * Map.BLOCK_SIZE * 2.5f);

        if (block != null && block.IsWalkable)
        {
            Move(gameObject.transform.position + forward * Map.BLOCK_SIZE * 2.5f);
        }

    }

    /// <summary>
    /// A walkable block ahead becomes a move target, and ships with a Ship component switch to
    /// Brake. No block ahead gives Stay. A non-walkable block leaves the state unchanged.
    /// </summary>
    public void Brake()
    {
        Block block = Map.current.GetBlock(gameObject.transform.position + forward * Map.BLOCK_SIZE * 2.5f);
        if (block != null)
       	{
	        if (block.IsWalkable)
	        {
	            Move(gameObject.transform.position + forward * Map.BLOCK_SIZE * 2.5f);
	            if (MayMove && GetComponent<Ship>() != null)
	            {
	                SetMoveState(ShipMoveState.Type.Brake);
	            }
	        }
        }
        else
        {
        	Stay();
        }
    }


    /// <summary>
    /// Aims the rally point 10 units ahead, or behind when either block is not walkable. The ship
    /// then ends in Stay, so Update will not steer it there; only the impulse moves it.
    /// </summary>
    public void ImmediateStop()
    {
        Block backBlock = Map.current.GetBlock(gameObject.transform.position);
        Block block = Map.current.GetBlock(gameObject.transform.position + forward * Map.BLOCK_SIZE * 2.5f);

        if (block != null && backBlock != null)
        {
            if (block.IsWalkable && backBlock.IsWalkable)
            {
                Move(gameObject.transform.position + forward * 10);
            }
            else
            {
                Move(gameObject.transform.position + (-forward) * 10);
            }
        }

        SetMoveState(ShipMoveState.Type.Stay);    }
    #endregion

    public void CanChangeSpeed(bool MayChange)
    {
        IsSpeedChanged = MayChange;
    }

    /// <summary>
    /// Example with max 20 and limit 35: a delta of 20 is cut to 15, giving 35. With a floor of 10,
    /// a delta of -15 gives 5, which is raised to 10, yet -15 is returned and the event still
    /// fires.
    /// </summary>
    public float ChangeMaxSpeed(float delta)
    {
        if (!IsSpeedChanged)
        {
            delta = ((config.speed.max + delta) > speedLimit) ? speedLimit - config.speed.max : delta;

            config.speed.max += delta;


            if (config.speed.max <= MinimumMaxSpeed)
            {
                config.speed.max = MinimumMaxSpeed;
            }

            if (onMaxSpeedChanged != null && delta != 0)
            {
                onMaxSpeedChanged();
            }
        }
        return delta;
    }

    /// <summary>
    /// Skips the limit, the floor and onMaxSpeedChanged.
    /// </summary>
    public void overrideMaxSpeed(float newSpeed)
    {
        config.speed.max = newSpeed;
    }
    /// <summary>
    /// Passes the current max as the delta, so with a ratio of 1.75 the result is capped at 1.75
    /// times the base max.
    /// </summary>
    public void DoubleSpeed()
    {
        ChangeMaxSpeed(config.speed.max);
    }

    public void AddFreeze()
    {
        freeze++;
        // Fires true on every add, but RemoveFreeze fires false only when the count returns to
        // zero.
        if (onFreeze != null)
        {
            onFreeze(true);
        }
    }

    public void RemoveFreeze()
    {
        freeze--;
        if (onFreeze != null && freeze == 0)
        {
            onFreeze(false);
        }
    }

    public void AddNet()
    {
        net++;
    }

    public void AddVacuumEffect()
    {
    	// While set, Update skips every state step and the impulse decay.
    	m_bVacuumEffect = true;
    }

    public void RemoveVacuumEffect()
    {
    	m_bVacuumEffect = false;
    }

    public void RemoveNet()
    {
        net--;
    }

    public void InvertRotation(bool arg)
    {
        if (onInvert != null)
        {
            onInvert(arg);
        }
    }

    private void SetMoveState(ShipMoveState.Type arg)
    {
        if (moveState != null)
        {
            moveState.Set(arg);
        }
    }

    public ShipMoveState GetMoveState()
    {
        return moveState;
    }

    private void Staying(float deltaTime)
    {
        // While staying, only the impulse moves the ship.
        Vector3 deltaPos = impulse * deltaTime;

        position += deltaPos;

        OnStaying(deltaPos);

        if (view != null)
        {
            view.RotateOnMove(0);
        }
    }

    /// <summary>
    /// Steering step for player-controlled ships; apart from an early return in a vortex it matches
    /// Moving.
    /// </summary>
    private void PlayerMoving(float deltaTime)
    {
        // These calls set up rallyPoint.rotation and rallyPoint.forward, which the turn code below
        // uses as the target heading.
        rallyPoint.LookAt(position);
        rallyPoint.Inverse();

        // The sign is -1 when the ship is within currentSpeed × acceleration / 2 of the point.
        // Example: speed 8 and acceleration 10 give a 40-unit range.
        int acceleration = (Utils.IsDistanceLow(rallyPoint.position, position, currentSpeed * config.acceleration / 2)) ? -1 : 1;
        
        
        if (m_bVacuumEffect)
        {
        	return;
        }
        
        currentSpeed = b_isSnared ? 0f : config.speed.Lerp(deltaTime, config.acceleration, acceleration);
        currentAngle = b_isSnared ? 0f : config.angle.Lerp(deltaTime, config.acceleration, acceleration) * deltaTime;

        Quaternion oldRotation = rotation;
        Vector3 deltaPos = (forward * (currentSpeed * 1.25f) + impulse) * deltaTime;

        if (rotationDir == 0)
        {
            rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, currentAngle);
        }
        else
        {
            // Rotates the rally point's forward by the ship's signed angle from world forward; the
            // sign of the result's x decides whether the target is already on the rotationDir
            // side.
            Vector3 relativeDir = Quaternion.AngleAxis(Mathf.Sign(forward.x) * Vector3.Angle(forward, Vector3.forward), Vector3.down) * rallyPoint.forward;
            if ((rotationDir == 1) ? relativeDir.x >= 0 : relativeDir.x <= 0)
            {
                rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, currentAngle);
            }
            else
            {
                // Until then the ship spins around world up at the minimum angular rate, in
                // rotationDir.
                currentAngle = config.angle.min * deltaTime;
                goTransform.RotateAround(Vector3.up, rotationDir * currentAngle);
            }
        }

        position += deltaPos;

        Vector3 deltaRot = rotation.eulerAngles - oldRotation.eulerAngles;

        OnMoving(deltaPos, deltaRot);
    }

    /// <summary>
    /// Steering step for AI ships and the Brake state. Forward travel is 1.25 × currentSpeed, and
    /// the impulse is added on top.
    /// </summary>
    private void Moving(float deltaTime)
    {
        rallyPoint.LookAt(position);
        rallyPoint.Inverse();

        int acceleration = (Utils.IsDistanceLow(rallyPoint.position, position, currentSpeed * config.acceleration / 2)) ? -1 : 1;
    	
    	if (!m_bVacuumEffect)
    	{

	        currentSpeed = b_isSnared ? 0f : config.speed.Lerp(deltaTime, config.acceleration, acceleration);
	        currentAngle = b_isSnared ? 0f : config.angle.Lerp(deltaTime, config.acceleration, acceleration) * deltaTime;

	        Quaternion oldRotation = rotation;
	        Vector3 deltaPos = (forward * (currentSpeed * 1.25f) + impulse) * deltaTime;

	        if (rotationDir == 0)
	        {
	            rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, currentAngle);
	        }
	        else
	        {
	        	Vector3 relativeDir = Quaternion.AngleAxis(Mathf.Sign(forward.x) * Vector3.Angle(forward, Vector3.forward), Vector3.down) * rallyPoint.forward;
	        	if ((rotationDir == 1) ? relativeDir.x >= 0 : relativeDir.x <= 0) 
	        	{
		            rotation = Quaternion.Lerp(rotation, rallyPoint.rotation, currentAngle);
	        	}
	        	else
	        	{
		        	currentAngle = config.angle.min * deltaTime;
		        	goTransform.RotateAround(Vector3.up, rotationDir * currentAngle);
	        	}
	        }



	        position += deltaPos;

	        Vector3 deltaRot = rotation.eulerAngles - oldRotation.eulerAngles;

	        OnMoving(deltaPos, deltaRot);
   		}
    }

    private void ImpulseDecrease(float deltaTime)
    {
        if (impulse != Vector3.zero)
        {
            // Each frame the impulse keeps 1 − friction × deltaTime of itself. Example: friction
            // 0.1 and deltaTime 0.02 keep 99.8%.
            impulse = (impulse.sqrMagnitude > impulseZero * impulseZero) ? Vector3.Lerp(impulse, Vector3.zero, config.friction * deltaTime) : Vector3.zero;
        }
    }

    protected virtual void OnMoveStarted()
    {
        if (onMoveStarted != null)
        {
            onMoveStarted();
        }
    }
    protected virtual void OnMoving(Vector3 deltaPos, Vector3 deltaRot)
    {
        if (onMoving != null)
        {
            onMoving(deltaPos, deltaRot);
        }
    }

    /// <summary>
    /// A public way for other code to raise onMoving.
    /// </summary>
    public virtual void OnMovingEX(Vector3 deltaPos, Vector3 deltaRot)
    {
        if (onMoving != null)
        {
            onMoving(deltaPos, deltaRot);
        }
    }

    protected virtual void OnMoveEnded()
    {
        if (onMoveEnded != null)
        {
            onMoveEnded();
        }
    }
    
    protected virtual void OnStaying(Vector3 deltaPos)
    {
        if (onStaying != null)
        {
            onStaying(deltaPos);
        }
    }

    /// <summary>
    /// Reached through the Ship.onDestroyed handler set up in Awake; Restart recreates the rally
    /// point afterwards.
    /// </summary>
    void Destroy()
    {
        rallyPoint.Destroy();
        rallyPoint = null;
    }

    public void DisableMove()
    {
        MayMove = false;
    }

    public void EnableMove()
    {
        MayMove = true;
    }

	/// <summary>
	/// Checked by Move and Brake; DisableMove and EnableMove toggle it.
	/// </summary>
	public bool MayMove = true;
}
