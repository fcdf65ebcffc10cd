/*
 * Drives the HUD cannon buttons. A press on the normal button or on the fire, ice or steel button
 * raises onCannonShot once, and then press handlers are removed from all four until one of them is
 * released. The Show methods hide and disable the three special buttons first, then turn on the
 * one requested.
 */
using UnityEngine;
using UILib;

public class HUDCannon : MonoBehaviour
{
	public UIButtonWelvitor button;
	public UIButtonWelvitor fireButton;
	public UIButtonWelvitor iceButton;
	public UIButtonWelvitor steelButton;

	/// <summary>
	/// Raised once for each accepted press; it is checked for null before raising because it may
	/// have no subscribers.
	/// </summary>
	public event System.Action onCannonShot;


	public enum CANNONTYPE 
	{
		NORMAL = 0,
		FIRE = 1,
		ICE = 2,
		STEEL = 3
	}

	/// <summary>
	/// Handlers are attached before the special buttons are hidden and disabled, so those buttons
	/// start off screen; the normal button keeps whatever state it already has.
	/// </summary>
	void Start()
	{
		RegisterEvents();

		if(fireButton != null)
		{
			fireButton.show = false;
		}
		if(iceButton != null)
		{
			iceButton.show = false;
		}
		if(steelButton != null)
		{
			steelButton.show = false;
		}
		
		if(fireButton != null)
		{
			fireButton.disabled = true;
		}
		if(iceButton != null)
		{
			iceButton.disabled = true;
		}
		if(steelButton != null)
		{
			steelButton.disabled = true;
		}
	}

	/// <summary>
	/// Removing every press handler right after firing turns a held press into a single shot;
	/// button is used without a null check, so it must be assigned.
	/// </summary>
	void OnButtonPressed(UIElement arg) 
	{		
		if(onCannonShot != null) {
			onCannonShot();
		}
		
		button.onPressed -= OnButtonPressed;

		if(fireButton != null)
		{
			fireButton.onPressed -= OnButtonPressed;
		}
		if(iceButton != null)
		{
			iceButton.onPressed -= OnButtonPressed;
		}
		if(steelButton != null)
		{
			steelButton.onPressed -= OnButtonPressed;
		}
	}

	/// <summary>
	/// A release on any of the four buttons puts the press handler back on all of them, so the next
	/// press fires again.
	/// </summary>
	void OnButtonReleased(UIElement arg) 
	{
		button.onPressed += OnButtonPressed;

		if(fireButton != null)
		{
			fireButton.onPressed += OnButtonPressed;
		}
		if(iceButton != null)
		{
			iceButton.onPressed += OnButtonPressed;
		}
		if(steelButton != null)
		{
			steelButton.onPressed += OnButtonPressed;
		}
	}

	void RegisterEvents() {
	
		button.onPressed += OnButtonPressed;
		button.onReleased += OnButtonReleased;

		if(fireButton != null)
		{
			fireButton.onPressed += OnButtonPressed;
		}
		if(steelButton != null)
		{
			steelButton.onPressed += OnButtonPressed;
		}
		if(iceButton != null)
		{
			iceButton.onPressed += OnButtonPressed;
		}
		
		if(fireButton != null)
		{
			fireButton.onReleased += OnButtonReleased;
		}
		if(iceButton != null)
		{
			iceButton.onReleased += OnButtonReleased;
		}
		if(steelButton != null)
		{
			steelButton.onReleased += OnButtonReleased;
		}
	}

	/// <summary>
	/// fireButton is used after DisableAll without a null check, so it must be assigned; the ice
	/// and steel methods need their own buttons in the same way.
	/// </summary>
	public void ShowFireButton() 
	{	
		DisableAll();
		fireButton.show = true;
		fireButton.disabled = false;
		HideNormalCannon();
	}

	public void ShowIceButton() 
	{	
		DisableAll();
		iceButton.show = true;
		iceButton.disabled = false;
		HideNormalCannon();
	}

	public void ShowSteelButton() 
	{	
		DisableAll();
		steelButton.show = true;
		steelButton.disabled = false;
		HideNormalCannon();
	}

	/// <summary>
	/// DisableAll has already hidden the special buttons, so only the normal button needs turning
	/// on here.
	/// </summary>
	public void ShowNormalButton() 
	{ 
		DisableAll();
		button.show = true;
		button.disabled = false;
	}

	public void HideNormalCannon() 
	{ 
		button.show = false;
		button.disabled = true;
	}

	/// <summary>
	/// Leaves the normal button as it is; callers hide it separately through HideNormalCannon.
	/// </summary>
	public void DisableAll()
	{
		if(fireButton != null)
		{
			fireButton.show = false;
		}
		if(iceButton != null)
		{
			iceButton.show = false;
		}
		if(steelButton != null)
		{
			steelButton.show = false;
		}
		
		if(fireButton != null)
		{
			fireButton.disabled = true;
		}
		if(iceButton != null)
		{
			iceButton.disabled = true;
		}
		if(steelButton != null)
		{
			steelButton.disabled = true;
		}
	}
}
