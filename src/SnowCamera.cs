/*
 * Each frame, keeps this object at a fixed offset from the main camera.
 */
using UnityEngine;

public class SnowCamera : MonoBehaviour
{
	public Vector3 CameraDistance;

	public void Update()
	{
		transform.position = Camera.main.transform.position + CameraDistance;
	}
}
