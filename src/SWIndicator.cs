/*
 * Shows a weapon's ammo count and raises onClicked with itself when its button is pressed.
 */
using UnityEngine;


public class SWIndicator : AObject
{
	public UIButtonWelvitor button;
	public event System.Action<SWIndicator> onClicked;
	public UIView disabledView;
	public UIView toBuyView;

	private UITextView textView;


	
	private void Awake()
	{
		textView = gameObject.GetComponentInChildren<UITextView>();
		button.onClicked += OnClicked;
	}
	
	public void StatusUpdate(int ammo, bool mount)
	{

		if(textView != null)
		{
			textView.text = ammo.ToString();
		}
		
		Active(ammo > 0, mount);

	}
	
	/// <summary>
	/// The indicator is visible only when the weapon has ammo and is mounted; disabledView covers
	/// every other case, and toBuyView marks a weapon that is not mounted.
	/// </summary>
	public void Active(bool flag, bool mount)
	{
		show = flag && mount;
		disabledView.show = !flag || !mount;
		toBuyView.show = !mount;
	}
	
	private void OnClicked(UIElement arg)
	{
		if(onClicked != null)
			onClicked(this);    
	}
}
