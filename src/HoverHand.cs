/*
 * Bobs handTexture up and down between its start position and a point distance units above,
 * reversing whenever the interpolation passes 0 or 1.
 */
using UnityEngine;

public class HoverHand : MonoBehaviour 
{
	public GameObject handTexture;
	private float interpolation = 0;
	public float distance = 10;
	
	Vector3 startPos = Vector3.zero;
	Vector3 endPos = Vector3.zero;
	
	float moveSpeed = 1;
	
	void Start()
	{
		startPos = handTexture.transform.position;
		
		endPos = startPos;
		endPos.y = endPos.y + distance;

	}
	
	void Update () 
	{
		
		
		interpolation += moveSpeed * Time.deltaTime;
		if (interpolation >= 1.0f)
		{
			moveSpeed *= -1;
			// Resetting just inside the range keeps the next frame from reversing again.
			interpolation = 0.99f;
		}
		else if (interpolation <= 0.0f)
		{
			moveSpeed *= -1;
			interpolation = 0.01f;
		}

		handTexture.transform.position = Vector3.Lerp(startPos, endPos, interpolation);
	}
	
	public void End()
	{
		gameObject.active = false;
		handTexture.active = false;
		
		handTexture.renderer.enabled = false;
	}
}
