/*
 * Drives one special-weapon button in the HUD. SetWeapon stores the weapon and its index.
 * ShowButton, HideButton and FadeBuyImage control the button, ammo count and buy image.
 * CheckAvailability marks the weapon available when it is unlocked and not yet bought. The buy
 * button opens the shared purchase screen through HUDController.current.
 */
using System;
using UnityEngine;

public class HUDSWCannon : AObject
{
	public UIButtonWelvitor button;

	public UITextView countText;

	/// <summary>
	/// -1 stands for no tracked finger; getCurrentTouchPos matches touches against this id.
	/// </summary>
	private int touchedFingerId = -1;

	public bool bIsAvailable;

	private Weapon currentSW;

	private int weaponIndex;

	private Vector2 startTouchPos;

	private float touchSafeZone;

	private bool bIsPressed;

	public UIView buyImage;

	public Weapon weapon
	{
		get
		{
			return this.currentSW;
		}
	}

	public int WeaponIndex
	{
		get
		{
			return this.weaponIndex;
		}
		set
		{
			this.weaponIndex = value;
		}
	}

	private void Start()
	{
		if (this.buyImage != null)
		{
			this.buyImage.show = false;
		}
		// Half the button width, computed after the button is sized.
		this.touchSafeZone = this.button.size.x / 2f;
	}

	public void HideButton()
	{
		this.button.show = false;
		this.countText.show = false;
		if (this.buyImage != null)
		{
			this.buyImage.show = false;
		}
	}

	public void FadeBuyImage(float alpha)
	{
		if (this.buyImage != null)
		{
			this.buyImage.renderer.material.color = new Color(1f, 1f, 1f, alpha);
		}
	}

	public void ShowButton()
	{
		// Restores opaque white on the button before showing it. The count text appears only when
		// a weapon is set and has ammo above 0.
		this.button.renderer.material.color = new Color(1f, 1f, 1f, 1f);
		this.button.show = true;
		if (this.currentSW != null)
		{
			if (this.currentSW.ammo > 0)
			{
				this.countText.show = true;
			}
			else
			{
				this.countText.show = false;
			}
		}
		else
		{
			this.countText.show = false;
		}
	}

	public void OnBuyButtonClicked(UIElement arg)
	{
		HUDController.current.ActivateWeaponPurchaseScreen();
	}

	private bool ButtonIsTouched(Vector2 touchPos)
	{
		// Treats the button as a square of half-width on both axes, so the button's height is not
		// used. The touch must be in the same space as localPosition.
		float halfSize = this.button.size.x / 2f;
		Vector3 buttonPos = this.button.localPosition;
		return touchPos.x > buttonPos.x - halfSize && touchPos.x < buttonPos.x + halfSize && touchPos.y > buttonPos.y - halfSize && touchPos.y < buttonPos.y + halfSize;
	}

	private Vector2 getCurrentTouchPos()
	{
		Vector2 touchPos = Vector2.zero;
		// On iPhone, the touch whose finger id matches is converted to viewport space. The editors
		// and the Windows player use the mouse instead. Any other platform, or no matching finger,
		// yields (0, 0).
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touches != null && Input.touches.Length >= 1)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					if (Input.touches[i].fingerId == this.touchedFingerId)
					{
						touchPos = Input.touches[i].position;
						touchPos = UIManager.current.camera.ScreenToViewportPoint(touchPos);
					}
				}
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			touchPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			touchPos = UIManager.current.camera.ScreenToViewportPoint(touchPos);
		}
		return touchPos;
	}

	public void SetWeapon(Weapon weapon, int wpnIndex)
	{
		// Indices 0 and 1 and null weapons are rejected, keeping the previous weapon and index.
		if (wpnIndex != 1 && wpnIndex != 0 && weapon != null)
		{
			this.currentSW = weapon;
			this.weaponIndex = wpnIndex;
		}
	}

	public void ResetWeaponLogos()
	{
	}

	public void Move(Vector3 movement)
	{
		this.button.localPosition += movement;
	}

	public void MoveTo(Vector3 pos)
	{
		this.button.localPosition = pos;
	}

	public void CheckAvailability()
	{
		// Needs SetWeapon to have stored a weapon first, since currentSW is read without a null
		// check.
		this.bIsAvailable = (this.currentSW.bUnlocked && !WeaponsPurchased.IsBought((WeaponType.Type)this.weaponIndex));
	}
}
