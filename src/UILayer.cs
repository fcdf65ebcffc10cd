using UnityEngine;

/// <summary>
/// Group of elements that slides between offsets from its home position (where it sat when it woke)
/// over the given number of seconds, on unscaled time so it also moves while the game is paused.
/// </summary>
public class UILayer : UIElement {
	
	private Vector3 home;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float startTime;
	private float duration;
	private bool moving = false;
	
	public override void Init() {
		base.Init();
		home = localPosition;
	}
	
	public void Move(Vector2 from, Vector2 to, float time) {
		localPosition = home + (Vector3)from;
		MoveTo(to, time);
	}
	
	public void MoveTo(Vector2 to, float time) {
		startPosition = localPosition;
		endPosition = home + (Vector3)to;
		startTime = Time.realtimeSinceStartup;
		duration = time;
		moving = true;
	}
	
	void Update() {
		if(moving) {
			float t = duration > 0f ? (Time.realtimeSinceStartup - startTime)/duration : 1f;
			localPosition = Vector3.Lerp(startPosition, endPosition, t);
			if(t >= 1f) moving = false;
		}
	}
}
