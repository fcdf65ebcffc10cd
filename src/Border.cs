/*
 * Pushes a ship back when it strays outside a rectangle centred on this object. BorderCheck runs
 * on each of the ship's move events and calls the ship's OnObstacle with an inward normal and a
 * force scaled by the ship's speed and heading.
 */
using UnityEngine;

public class Border : AObject
{
	public Ship ship;
    public Vector2 size;

    public Color color = Color.blue;
    public float deltaForce = 1.1f;

	// Use this for initialization
    void Awake()
    {
        RegisterEvents();
    }

    /// <summary>
    /// The x half-extent comes from size.x and the z half-extent from size.y. For example, a ship
    /// past the +x edge and heading +x gets normal (-1,0,0) at an angle of 180°, so dot is 1 and
    /// the force is deltaForce times current speed. Heading back inward gives a dot of -1 and no
    /// push.
    /// </summary>
    public void BorderCheck(Vector3 deltaPos, Vector3 deltaAngle)
	{
        Vector3 normal = Vector3.zero;
		
			if (Mathf.Abs(ship.position.x - position.x) > size.x / 2)
			{
				normal.x = -Mathf.Sign(ship.position.x - position.x);
			}	
			if (Mathf.Abs(ship.position.z - position.z) > size.y / 2)
			{
				normal.z = -Mathf.Sign(ship.position.z - position.z);
			}
		
        if (normal != Vector3.zero)
		{
            normal = normal.normalized;
            float dot = -Mathf.Cos(Mathf.Deg2Rad * Vector3.Angle(normal, ship.forward));
            if (dot > 0)
                ship.OnObstacle(normal, deltaForce * ship.move.CurrentSpeed * dot);
        }
    }
    protected virtual void RegisterEvents()
    {
    }

    private void RegisterShipEvent(Ship ship)
    {
        this.ship = ship;
        if (ship != null)
        {
            ship.move.onMoving += BorderCheck;
            ship.onDestroyed += UnregisterShipEvent;
        }
    }
    private void UnregisterShipEvent(Ship ship)
    {
        ship.onDestroyed -= UnregisterShipEvent;
        ship.move.onMoving -= BorderCheck;
    }
}
