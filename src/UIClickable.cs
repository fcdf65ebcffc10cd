/*
 * Contract exposing click, press and release events plus a disabled flag.
 */
using System;

public interface UIClickable {
	event Action<UIElement> onClicked;
	event Action<UIElement> onPressed;
	event Action<UIElement> onReleased;
	bool disabled{get;set;}
}
