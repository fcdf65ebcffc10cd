/*
 * Turns a dragged joystick knob into movement input. The knob is clamped to a circle around its
 * starting local position, and its offset divided by that radius is sent each frame to the Player
 * object's MovementInput. Releasing the knob snaps it back to the center.
 */
using UnityEngine;

public class VirtualJoystick : MonoBehaviour {

	private Vector3 originalPos;
	private float maxDist;
	
	// Use this for initialization
	void Start () {
		originalPos = transform.localPosition;
		// The radius is half the Background's width minus half the knob's, so the knob stays
		// inside; for example, 100 and 40 give 30.
		maxDist = transform.parent.FindChild("Background").localScale.x/2f-transform.localScale.x/2f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos = transform.localPosition-originalPos;
		if(Vector3.Distance(originalPos, transform.localPosition)>maxDist)
		{
			transform.localPosition = originalPos + pos.normalized*maxDist;
		}
		
		pos = transform.localPosition-originalPos;
		// Each axis runs from -1 to 1; an offset of (15, 0) with radius 30 gives (0.5, 0).
		float x = pos.x/maxDist;
		float y = pos.y/maxDist;
		Vector2 xy = new Vector2(x, y);
		GameObject playerObj = GameObject.Find("Player");
		Player player = playerObj != null ? playerObj.GetComponent<Player>() : null;
		if(player != null) player.MovementInput = xy;
	}
	
	public void OnPress(bool down)
	{
		Debug.Log("Hei me raahataan!");
		if(!down)
		{
			// Back at the center, the next Update sends (0, 0).
			transform.localPosition = originalPos;	
		}
	}
	
}
