/*
 * Flies a bird in repeated climb-and-glide cycles. Update refreshes the zone center, then
 * FlyingControl either climbs toward a random high target or descends back to altitude.min.
 * Climbing moves forward with a fixed up impulse. Descending moves with a down impulse, turns the
 * object and banks the model, all shaped by a sine of descent progress. When the bird strays
 * beyond flyingZone.radius, a horizontal pull toward the zone center is added in the phases that
 * allow it; the center comes from GetZoneCenter, which subclasses can override.
 */
using UnityEngine;

public class Bird : AObject
{
	public Altitude   altitude;
	public Angle      angle;
	public Speed      speed;
	public Zone       flyingZone;
	public Transform  model;

	[System.Serializable]
	public class Altitude
    {
		public float min = 60f;
		public float max = 50f;
	}

	[System.Serializable]
	public class Angle
    {
		public float swinging = 45f;
		public float turn = 1f;
	}

	[System.Serializable]
	public class Speed
    {
		public float forward = 5f;
		public float up = 1f;
		public float down = 2f;
		public float boost = 5f;
	}

	[System.Serializable]
	public class Zone
    {
		public Transform center;
		public float radius = 50f;
		public float lifeTime = -1;
		public float magnify = 1f;
		public bool upMagnify = true;
		public bool downMagnify = true;
	}

	private Vector3 magnify
	{
		get
		{
		    // Squared distances are compared, so no square root is needed; a bird 60 units out
		    // with radius 50 gives 3600 > 2500 and a pull of length magnify.
		    if ((position - zoneCenterPos).sqrMagnitude > flyingZone.radius*flyingZone.radius)
		    {
		        var magnify = (zoneCenterPos - position).normalized * flyingZone.magnify;
				magnify.y = 0;
				return magnify;
		    }

		    return Vector3.zero;
		}
	}

	private void Start()
	{
		upImpulse = Vector3.up*speed.up;
		downImpulse = Vector3.down*speed.down;
		position = new Vector3(position.x, altitude.min, position.z);
		target = altitude.min;
		zoneCenterTime = flyingZone.lifeTime;
	}

	private float deltaTime;
	private float distance;
	private Vector3 downImpulse;
	private float lastTime;
	private float target;
	private int turnSide = 1;
	private Vector3 upImpulse;
	private Vector3 zoneCenterPos = Vector3.zero;
	private float zoneCenterTime;

	private void Update()
	{
		deltaTime = Time.deltaTime;

		// With lifeTime -1 the timer stays at the -1 set in Start, so a new center is fetched only
		// when the current one is null.
		if (flyingZone.lifeTime != -1)
		{
			zoneCenterTime += deltaTime;
		}
		if (zoneCenterTime > flyingZone.lifeTime || flyingZone.center == null)
		{
			zoneCenterTime = 0;
			flyingZone.center = GetZoneCenter();
		}
		// With no center, the last known position is kept.
		zoneCenterPos = flyingZone.center != null ? flyingZone.center.position : zoneCenterPos;

		FlyingControl();
	}

	protected void FlyingControl()
	{
		if (position.y > target)
		{
			if (target != altitude.min)
			{
				distance = position.y - altitude.min;
				target = altitude.min;
			}
			FlyingDown();
		}
		else
		{
			if (target == altitude.min)
			{
				target = Random.Range(0.5f*(altitude.max - altitude.min) + altitude.min, altitude.max);
				// Integer Random.Range(-1, 1) yields -1 or 0, and Mathf.Sign(0) is 1, so turnSide
				// is -1 or 1.
				turnSide = (int)Mathf.Sign(Random.Range(-1, 1));
			}
			FlyingUp();
		}
	}

	protected virtual Transform GetZoneCenter()
	{
		return null;
	}

	private void FlyingUp()
	{
		model.animation.wrapMode = WrapMode.Loop;
		model.animation.Play();
		position +=
			((forward*speed.forward) + upImpulse + (flyingZone.upMagnify ? magnify : Vector3.zero))*deltaTime;
	}

	private void FlyingDown()
	{
		model.animation.wrapMode = WrapMode.Once;
		// distance is the height above altitude.min when descent began, so the ratio falls from 1
		// to 0 and the sine peaks halfway down; 0.5 gives sin(π/2) = 1, making boost and bank
		// strongest mid-descent.
		var progress = Floating((position.y - altitude.min)/distance);
		goTransform.RotateAroundLocal(Vector3.up, turnSide*angle.turn*deltaTime);
		position +=
			((forward*(speed.forward + speed.boost*progress)) + downImpulse +
			 (flyingZone.downMagnify ? magnify : Vector3.zero))*deltaTime;
		model.localRotation = Quaternion.AngleAxis(-angle.swinging*turnSide*progress, Vector3.forward);
	}

	private float Floating(float progress)
	{
		if (progress < 0) progress = 0;
		return Mathf.Sin(Mathf.PI*progress);
	}
}
