using System;
using UnityEngine;

/// <summary>
/// Touch area of the given size, centred on its pivot. Reports the touch that began on it with the
/// point in the pad's local coordinates.
/// </summary>
public class UITouchPad : UIElement {
	
	public event Action<UITouchPad, Vector2> onTouchBegan;
	public event Action<UITouchPad, Vector2> onTouchMoved;
	public event Action<UITouchPad, Vector2> onTouchEnded;
	
	public Vector2 size = Vector2.one;
	
	public override bool Contains(Ray ray) {
		Vector3 point;
		return RayToLocal(ray, out point) && Mathf.Abs(point.x) <= size.x/2f && Mathf.Abs(point.y) <= size.y/2f;
	}
	
	public override bool SetEvent(TouchPhase touchPhase, Ray ray) {
		Vector3 local;
		RayToLocal(ray, out local);
		Vector2 point = new Vector2(local.x, local.y);
		switch(touchPhase) {
		case TouchPhase.Began:
			if(onTouchBegan != null) onTouchBegan(this, point);
			break;
		case TouchPhase.Moved:
			if(onTouchMoved != null) onTouchMoved(this, point);
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if(onTouchEnded != null) onTouchEnded(this, point);
			break;
		}
		return true;
	}
}
