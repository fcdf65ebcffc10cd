/*
 * Runs the radial special weapon selector. The touch pads feed TouchBegan, TouchMoved and
 * TouchEnded: a short touch is a tap on a button of the shown bank, and a longer drag starts a
 * rotation. Update spins the radial graphic, the pads and the current bank's layer at 500 degrees
 * per second, switches to the next bank partway through and stops when the angle comes back to
 * zero. ShowWeaponBank keeps only the bank at m_currentBankIndex visible. Nothing in Update runs
 * until the hero ship's arsenal can be read.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpecialWeaponArea : MonoBehaviour
{
	public  UILayer				m_radialGraphic;
	public  GameObject 			m_touchPadsParent; 
	public  UITouchPad[]			m_touchPads;
	public  SpecialWeaponBank[] 	m_weaponBanks;
	public	GameObject[] 			m_weaponLogos;
	
	private Vector2 				m_dragDirection = Vector2.zero;
	private int						m_currentBankIndex = 0;
	private Vector2 				m_touchStart = Vector2.zero;
	private bool 					m_rotationInProgress = false;
	private bool 					m_hasSwitched = false;
	private float 					m_rotationDirection = 0f;
	private	float 					m_currentAngle = 0f;
	/// <summary>
	/// Drag distance, in the points the touch pads report, that separates a tap from a rotation
	/// swipe.
	/// </summary>
	private float					m_rotationThreshold = 0.12f;
	
	//Left handed support
	public static float leftHandedOffset = -80f;

	//Player's Weapons
	private List<Weapon> m_playerWeapons;
	
	// Use this for initialization
	void Start () 
	{
		if (Scenario.current.heroShip != null && Scenario.current.heroShip.arsenal != null)
		{
			m_playerWeapons = Scenario.current.heroShip.arsenal.weapons;
		}
		ShowWeapons();
		RegisterEvents();
	}
	
	void Update () 
	{
		if (m_playerWeapons == null)
		{
			if (Scenario.current.heroShip != null && Scenario.current.heroShip.arsenal != null)
			{
				m_playerWeapons = Scenario.current.heroShip.arsenal.weapons;
			}
			else
			{
				return;
			}
		}
		
		if (m_rotationInProgress)
		{
			// With direction +1, the angle climbs past 135 in about 0.27 s, then jumps to about
			// -136 as the bank changes. It climbs again until it turns positive, where it is reset
			// to 0, which is about 270 degrees in roughly 0.54 s.
			if (m_hasSwitched && Mathf.Sign(m_currentAngle) == m_rotationDirection)
			{
				m_rotationInProgress = false;
				m_currentAngle = 0f;
			} 
			else 
			{
				m_currentAngle += Time.deltaTime * m_rotationDirection * 500f;
				if (m_hasSwitched == false && Mathf.Abs(m_currentAngle) > 135f)
				{
					m_currentAngle = -m_currentAngle;
					m_currentBankIndex+= (int)m_rotationDirection;
					// Wraps the index in both directions: with 3 banks, index 2 plus 1 becomes 0
					// and index 0 minus 1 becomes 2.
					if (m_currentBankIndex < 0)
						m_currentBankIndex += m_weaponBanks.Length;
					else if (m_currentBankIndex >= m_weaponBanks.Length)
						m_currentBankIndex -= m_weaponBanks.Length;
					ShowWeaponBank(m_currentBankIndex);
					m_hasSwitched = true;
				}
			}
			UpdateRotation();
		}
	}
	
	public void RegisterEvents()
	{
		foreach (UITouchPad touch in m_touchPads)
		{
			if (touch != null)
			{
				touch.onTouchBegan 	+= TouchBegan;
				touch.onTouchMoved 	+= TouchMoved;
				touch.onTouchEnded 	+= TouchEnded;
			}
		}
	}
	
	public void UnregisterEvents()
	{
		foreach (UITouchPad touch in m_touchPads)
		{
			if (touch != null)
			{
				touch.onTouchBegan 	-= TouchBegan;
				touch.onTouchMoved 	-= TouchMoved;
				touch.onTouchEnded 	-= TouchEnded;
			}
		}
	}
	
	public void ShowWeapons()
	{
		UpdateRotation();
		ShowWeaponBank(m_currentBankIndex);
	}
	
	/// <summary>
	/// Adds leftHandedOffset unless Options.lefthanded is set. Only the current bank's layer is
	/// rotated, so hidden banks keep whatever rotation they last had.
	/// </summary>
	void UpdateRotation()
	{
		if(Options.lefthanded)
		{
			m_radialGraphic.transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle);
			this.m_touchPadsParent.transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle);
			m_weaponBanks[m_currentBankIndex].m_uiLayer.transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle);
		}
		else
		{
			m_radialGraphic.transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle + leftHandedOffset);
			this.m_touchPadsParent.transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle + leftHandedOffset);
			m_weaponBanks[m_currentBankIndex].m_uiLayer.transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle + leftHandedOffset);

		}
	}

	/// <summary>
	/// Marks every button in every bank as enabled and unlocked; it does not refresh their
	/// visibility.
	/// </summary>
	public void MakeAllShootingButtons()
	{
		foreach (SpecialWeaponBank bank in m_weaponBanks)
		{
			foreach (SpecialWeaponButton button in bank.m_weaponButtons)
			{
				if (button != null)
				{
					button.SetEnabled(true);
				}
			}
		}
	}
	
	void ShowWeaponBank(int index)
	{
		for (int i = 0; i < m_weaponBanks.Length; ++i)
		{
			if (i == index)
			{
				m_weaponBanks[i].SetActive(true);
			}
			else
			{
				m_weaponBanks[i].SetActive(false);
			}
		}

	}
	
	public void TouchBegan(UITouchPad obj, Vector2 point)
	{		
		m_touchStart = point;
		m_dragDirection = Vector2.zero;
	}
	
	public void TouchMoved(UITouchPad obj, Vector2 point)
	{		
		m_dragDirection = point - m_touchStart;
		
		if (m_rotationInProgress == false && m_dragDirection.sqrMagnitude > (m_rotationThreshold * m_rotationThreshold)) 
		{
			m_rotationInProgress = true;
			m_hasSwitched = false;
			// A drag up and to the right (positive x + y) rotates with direction -1, and any other
			// drag rotates with +1.
			if (Vector2.Dot(Vector2.one, m_dragDirection) > 0)
				m_rotationDirection = -1f;
			else
				m_rotationDirection = 1f;
			AudioSource audio = SoundManager.PlayOnce(SoundManager.Clip.WeaponSelect);
			if (audio != null)
			{
				audio.loop = false;
			}
		}
	}
	
	public void TouchEnded(UITouchPad obj, Vector2 point)
	{
		// A touch counts as a tap only when no rotation is running and the finger moved less than
		// the threshold. The pad-local point is turned into a world point for the bank's hit test.
		if (m_rotationInProgress == false && m_dragDirection.sqrMagnitude < (m_rotationThreshold * m_rotationThreshold))
		{
			Vector3 worldPoint = obj.transform.TransformPoint(new Vector3(point.x, point.y, 0f));
			SpecialWeaponButton btn = m_weaponBanks[m_currentBankIndex].GetButtonHit(worldPoint);
			if (btn != null)
			{
				btn.OnButtonClicked(obj);
			}
		}
	}
	
	/// <summary>
	/// Starts a rotation the same way as a swipe, but always in direction +1; it does nothing while
	/// a rotation is already running.
	/// </summary>
	public void RotateWeapons()
	{
		if (! m_rotationInProgress)
		{
			m_rotationInProgress = true;
			m_hasSwitched	= false;
			m_rotationDirection = 1f;
			AudioSource audio = SoundManager.PlayOnce(SoundManager.Clip.WeaponSelect);
			if (audio != null)
			{
				audio.loop = false;
			}
		}
	}
	
	/// <summary>
	/// btnNumber indexes the shown bank's button array, so it must be within its length; the click
	/// is passed with no element.
	/// </summary>
	public void PushSpecialWeaponButton(int btnNumber)
	{
		SpecialWeaponBank bank = m_weaponBanks[m_currentBankIndex];
		SpecialWeaponButton button = bank.m_weaponButtons[btnNumber];
		if (button != null) 
			button.OnButtonClicked(null);	
	}
}
