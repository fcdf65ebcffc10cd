using System;

/// <summary>
/// A button of a menu and the menu it opens.
/// </summary>
[Serializable]
public class MenuButtonLink {
	public UIElement button;
	public UIMenu menu;
}
