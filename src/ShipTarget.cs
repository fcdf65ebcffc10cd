/*
 * Hit tests for a ship. Point tests move the point to the ship's height and compare distance
 * against a radius, 25 by default. Ray tests use the renderer bounds cached in Awake, failing
 * without one.
 */
using UnityEngine;

public class ShipTarget : Target
{
	public Renderer shipRenderer;

    void Awake()
    {


        shipRenderer = entity.renderer;

    }

    protected override bool TargetCollider(Vector3 point, float radius)
    {
        return Contains(point, radius);
    }
    
    public bool Contains(Vector3 point)
    {
        point.y = transform.position.y;
        return Utils.IsDistanceLow(point, transform.position, 25);
    }
    
    public bool Contains(Vector3 point, float distance)
    {
        point.y = transform.position.y;
        return Utils.IsDistanceLow(point, transform.position, distance);
    }
    
    public bool Contains(Ray ray)
    {
        if (shipRenderer != null)
        {
            return shipRenderer.bounds.IntersectRay(ray);
        }
        return false;
    }

}
