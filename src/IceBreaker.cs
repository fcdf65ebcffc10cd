/*
 * Drives a ship that chases and rams a target, by default the hero ship. On each frame it either
 * asks the navigator to sail to the target or, while sailing, steers straight at a smoothed follow
 * point and hands back to the navigator when the straight line crosses unwalkable blocks. Up to
 * sixteen ice breakers share a static slot table, and each slot gives a different offset around
 * the target so the ships spread out. SetHumanControlled aims the ram at the nearest other ship
 * for humanControlLifetime seconds, after which NoMoreHuman points it back at the hero.
 */
using UnityEngine;

/**
 * This class is responsible for ramming hero's ship
 * and deal damage to it.
 *
 **/
public class IceBreaker : MonoBehaviour
{
	private ShipNavigator navigator;
	private ShipMove move;
	private ShipArsenal arsenal;
	private ShipTarget selfTarget;
	private ShipLight shipLight;
	private NewShip newShip;
	
	public MeshRenderer shipRenderer;
	
	/// <summary>
	/// Current ram target; under human control it holds the nearest non-hero ship chosen by
	/// ChangeTarget.
	/// </summary>
	private Target heroTarget;
	
	public float humanControlLifetime = 30; //how much time ship will be human controlled.
	
	private bool bIsHumanControlled;
	private float humanControlTime;

	public float HeadDamage = 200;
	public float timeoutAfterDamage = 2;

	public GameObject crashEffect;
	public GameObject plowHitEffect;
	public SoundManager.Clip hitSound = SoundManager.Clip.HitShip;

	/// <summary>
	/// Set by a successful ram and cleared by ResetCanHit after timeoutAfterDamage seconds. While
	/// it is set, the ship neither sails toward nor damages the target again.
	/// </summary>
	private bool bHitPlayer;

	private Vector3 hitMovement = Vector3.zero;
	
	public bool HumanControl
	{
		get 
		{
			return bIsHumanControlled;
		}
		set 
		{
			bIsHumanControlled = value; 
		}
	}
	
	private Block oldTargetBlock;
	private bool bUsingNavigation;
	/// <summary>
	/// Smoothed aim point that trails the target plus its offset, moving at most 3 units per frame.
	/// </summary>
	private Vector3 vTargetPosition;
	private Vector3 vFollowingOffset;


	/// <summary>
	/// Shared by all instances and kept across scenes, so each slot must be freed by ReleaseTarget.
	/// </summary>
	private static bool[] bOccupiedTargetSlot = new bool[16];
	private int iSelectedTargetSlot = -1;
	private void Start ()
	{
		if (Scenario.current.heroShip != null)
		{
			heroTarget = Scenario.current.heroShip.target;
		}
		
		navigator = GetComponent<ShipNavigator>();
		move = GetComponent<ShipMove>();
		arsenal = GetComponent<ShipArsenal>();
		selfTarget = GetComponent<ShipTarget>();
		shipLight = this.GetComponent<ShipLight>();
		newShip = GetComponent<NewShip>();

		// Takes the lowest free slot: starting at -1, the loop steps forward until it reaches an
		// unoccupied index.
		do
		{
			iSelectedTargetSlot++;
		}while(bOccupiedTargetSlot[iSelectedTargetSlot]);
		bOccupiedTargetSlot[iSelectedTargetSlot] = true;
		// The slot angle is slot*1.2566 radians, which gives a unit offset; slot 1 gives about
		// (0.31, 0, 0.95). Five slots step once around the circle, so slot 5 points almost the
		// same way as slot 0.
		vFollowingOffset = new Vector3(Mathf.Cos(iSelectedTargetSlot * 1.2566f), 0, Mathf.Sin(iSelectedTargetSlot * 1.2566f));
		// Frees the slot when the ship is destroyed through NewShip.
		newShip.onDest += ReleaseTarget;
	}
	
	/// <summary>
	/// Make the Ship human controlled currently.
	/// </summary>
	public void SetHumanControlled()
	{
		this.bIsHumanControlled = true;
		ChangeTarget();
		newShip.IsHumanControlled = true;
	}
	
	void Update ()
	{
		if (heroTarget != null)
		{
			if (bIsHumanControlled)
			{
				// Under control, a target that is the hero, dead or the island is swapped out. If
				// ChangeTarget finds nothing, heroTarget becomes null and the next frame restores
				// the hero.
				if (heroTarget.type == NewShip.ShipType.HERO 
				    || heroTarget.isDead || heroTarget == Island.current.islandTarget)
				{
					ChangeTarget();
				}
			}
			
			if (!navigator.IsSailing)
			{
				if (bHitPlayer == false && heroTarget != null)
				{
					navigator.SailTo (heroTarget.transform.position);									
				}						
			}
			else
			{
				Quaternion backupRotation = transform.rotation;
				bool clear = true;
				
				if (heroTarget != null)
				{
					// The offset grows with squared distance and is capped at 60. At distance 50,
					// 2500/100 gives 25; from about 77.5 units on it is 60, so the slots draw
					// closer together as the ship closes in.
					float scale = Mathf.Min (60, (heroTarget.transform.position - transform.position).sqrMagnitude / 100);
					Vector3 followingOffset = vFollowingOffset * scale;
					if ((heroTarget.transform.position + followingOffset - vTargetPosition).sqrMagnitude > 9)
					{
						vTargetPosition += (heroTarget.transform.position + followingOffset - vTargetPosition).normalized * 3;
					} else {
						vTargetPosition = heroTarget.transform.position + followingOffset;
					}
					
					if (move.isSnared == false)
					{
						transform.LookAt (vTargetPosition);
					}
					
					// Samples one point per block along the facing direction up to the aim point;
					// any unwalkable block marks the straight path as blocked.
					int loop = (int)(Vector3.Distance(transform.position, vTargetPosition) / Map.BLOCK_SIZE);
					for (int i = 0; i < loop; ++i)
					{
						Vector3 position = transform.position + transform.forward * (Map.BLOCK_SIZE * i);
						Block block = Map.current.GetBlock(position);
						
						if (block != null && !block.IsWalkable)
						{
							clear = false;
						}
						
						if (!clear)
						{
							break;
						}
					}
				}
							
				if (!clear)
				{
					// When blocked, the navigator is reset once per new target block unless
					// navigation mode is already active, and the LookAt turn is undone.
					Block targetBlock = Map.current.GetBlock(vTargetPosition);
					if (targetBlock != null && targetBlock != oldTargetBlock && !bUsingNavigation)
					{
						navigator.Reset();
						oldTargetBlock = targetBlock;
						bUsingNavigation = true;
					}
					transform.rotation = backupRotation;
				}				
				else
				{
					bUsingNavigation = false;
					if (bHitPlayer == false && heroTarget != null)
					{
						CheckHeadDamage();
					}
				}
			}
		} else if (Scenario.current.heroShip != null)
		{
			heroTarget = Scenario.current.heroShip.target;
		}
		
		if (this.bIsHumanControlled)
		{
			humanControlTime += Time.deltaTime;
			if (humanControlTime >= humanControlLifetime)
			{
				NoMoreHuman ();
			}
		}
	}
	
	/// <summary>
	/// Make IceBreaker Ship not human controlled.
	/// </summary>
	public void NoMoreHuman()
	{
		// Ends control: the timer restarts at zero, Scenario.AddEnemy is called, and the ram
		// target returns to the hero.
		bIsHumanControlled = false;
		if (shipLight != null)
		{
			shipLight.HideLight();
		}
		if (newShip != null)
		{
			newShip.IsHumanControlled = false;
		}
		humanControlTime = 0;
		Scenario.current.AddEnemy();
		if (Scenario.current.heroShip != null)
		{
			heroTarget = Scenario.current.heroShip.target;
		}
	}
	
	/// <summary>
	/// Checks and deal head damage.
	/// </summary>
	private void CheckHeadDamage()
	{
		float headOffset = 0;
		
		if ( this.shipRenderer != null) {
			// The head sits half the renderer's x extent ahead of the centre, and the same value
			// is the hit distance; without a renderer both are zero.
			headOffset = shipRenderer.bounds.extents.x/2;
		}
		Vector3 headPosition = transform.position + transform.forward * headOffset;
		
		if (Utils.IsDistanceLow(headPosition, heroTarget.transform.position, headOffset))
		{
			Health targetHealth = heroTarget.GetComponent<Health>();
			if (targetHealth != null)
			{
				targetHealth.Damage(HeadDamage);
				this.bHitPlayer = true;
				// ResetCanHit is invoked by name, so renaming it would break the cooldown.
				Invoke("ResetCanHit", timeoutAfterDamage);
				navigator.Reset();
				Vector3 movement = transform.position + transform.forward * 30;
				// Knocks the target to a point 30 units ahead of this ship.
				heroTarget.transform.position = movement;


				SoundManager.PlayOncePriority(hitSound);

				if (crashEffect != null) {
					GameObject.Instantiate (crashEffect, heroTarget.transform.position, Quaternion.identity);
				}
			}
		}
	}

	public bool CheckHeadHit(Vector3 cannonBallPoint) {
		float headOffset = 0;
		
		if ( this.shipRenderer != null) {
			headOffset = shipRenderer.bounds.extents.x/2;
		}
		// For cannonball checks the head is placed further forward and the zone is wider. With
		// extents.x 8, headOffset is 4, so the head is 6 units ahead and the radius is 10.
		Vector3 headPosition = transform.position + transform.forward * (headOffset*1.5f);

		if (Utils.IsDistanceLow(headPosition, cannonBallPoint, headOffset * 2.5f))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Resets the can hit.
	/// </summary>
	private void ResetCanHit()
	{
		this.bHitPlayer = false;
	}
	
	/// <summary>
	/// Changes the target of icebreaker.
	/// </summary>
	private void ChangeTarget()
	{
		Target target = null;
		float minDist = 0;
		
		if (World.current.targets != null)
		{
			foreach (Target candidate in World.GetTargets ())
			{
				// Chooses the nearest ship other than itself, the hero, the island and DIVER
				// types; the first valid candidate seeds minDist.
				if (candidate != null && candidate != selfTarget && candidate.type != NewShip.ShipType.HERO 
				    && candidate != Island.current.islandTarget && candidate.type != NewShip.ShipType.DIVER)
				{
					if (target == null && candidate != Island.current.islandTarget) 
					{ 
						target = candidate;
						minDist = (candidate.transform.position - transform.position).sqrMagnitude;
					} else if ((candidate.transform.position - transform.position).sqrMagnitude < minDist)
					{
						target = (ShipTarget)candidate;
						minDist = (candidate.transform.position - transform.position).sqrMagnitude;
					}
				}
			}
			heroTarget = target;
		}
	}

	public void ReleaseTarget(NewShip ship)
	{
		newShip.onDest -= ReleaseTarget;
		// Setting the slot to -1 tells OnDestroy the slot is already free, so it is not released
		// twice.
		bOccupiedTargetSlot[iSelectedTargetSlot] = false;
		iSelectedTargetSlot = -1;
	}

	/// <summary>
	/// A ship still afloat when its scene is left frees its slot too, as the slots outlive the scene.
	/// </summary>
	void OnDestroy()
	{
		if (iSelectedTargetSlot >= 0)
		{
			ReleaseTarget(newShip);
		}
	}
}
