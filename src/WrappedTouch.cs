/*
 * Value type holding a touch's finger id, phase, position and tap count.
 */
using UnityEngine;

public struct WrappedTouch
{
	public int fingerId;
	public TouchPhase phase;
	public Vector2 position;
	public int tapCount;
}
