/*
 * Defines a circular zone around its position and yields random points inside it on the horizontal
 * plane.
 */
using UnityEngine;

public class Area : AObject 
{
    public float  radius = 1f;
    public Color  color = Color.yellow;
    public Vector3 point { get { Vector2 pos = Random.insideUnitCircle * radius; return position + new Vector3(pos.x, 0f, pos.y); }}
}
