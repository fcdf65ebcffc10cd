using UnityEngine;

/// <summary>
/// Fingers on the screen: Count is the number of touches down, or 1 while the left mouse button is
/// held when there are no touches.
/// </summary>
public class TouchManager : MonoBehaviour {
	
	public static TouchManager current;
	
	public int Count {
		get {
			if(Input.touchCount == 0) return Input.GetMouseButton(0) ? 1 : 0;
			int count = 0;
			foreach(Touch touch in Input.touches) {
				if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) count++;
			}
			return count;
		}
	}
	
	void Awake() {
		current = this;
	}
}
