using System;
using UnityEngine;

/// <summary>
/// Touch button: onPressed when a touch begins on it, onReleased when that touch ends, and onClicked
/// when it ends on the button. A disabled button raises nothing and lets touches through.
/// </summary>
public class UIButtonWelvitor : UIView, UIClickable {
	
	public event Action<UIElement> onClicked;
	public event Action<UIElement> onPressed;
	public event Action<UIElement> onReleased;
	
	private bool isDisabled = false;
	private bool pressed = false;
	
	public bool disabled {
		get { return isDisabled; }
		set { isDisabled = value; }
	}
	
	public override bool SetEvent(TouchPhase touchPhase, Ray ray) {
		if(disabled) {
			pressed = false;
			return false;
		}
		switch(touchPhase) {
		case TouchPhase.Began:
			pressed = true;
			if(onPressed != null) onPressed(this);
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if(pressed) {
				pressed = false;
				if(onReleased != null) onReleased(this);
				if(touchPhase == TouchPhase.Ended && Contains(ray) && onClicked != null) onClicked(this);
			}
			break;
		}
		return true;
	}
}
