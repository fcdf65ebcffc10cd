/*
 * Holds a stop flag, a push force and an obstacle event for a block updater; CheckCollide does
 * nothing and Collide returns a new empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollisionChecker : BlockUpdater
{
    public bool mandatoryStop;
	public float force = 0.5f;

    public event Action<Vector3, float> onObstacle;

    public void CheckCollide(Vector3 deltaPos, Vector3 deltaAngle)
    {
    }

	public List<Target> Collide(Vector3 arg)
    {
        return new List<Target>();
    }
}
