/*
 * Moves the object along dir at speed units per second and raises onGround on every frame in which
 * its y position is at or below 0.
 */
using System;
using UnityEngine;

public class GiftBonus : AObject {

	public GameObject	gift;
	public Vector3		dir = new Vector3(0, -1, 0);
	public float		speed = 1;

	/// <summary>
	/// end of fly
	/// </summary>
	public event Action<GiftBonus> onGround;

	void Update() {
		goTransform.Translate(dir*speed*Time.deltaTime);

		if (transform.position.y <= 0f ) {
			OnGround();
		}
	}

	void OnGround() {
		if (onGround!=null)
			onGround(this);
	}
}
