using UnityEngine;

/// <summary>
/// Loads the hero's cannons with the element ball of the weapon that added it, and shows the
/// matching cannon button, until its lifetime ends. A newer one replaces it.
/// </summary>
public class BallTypeFeature : ShipFeature
{
	private static readonly HUDCannon.CANNONTYPE[] ICONS = { HUDCannon.CANNONTYPE.NORMAL,
		HUDCannon.CANNONTYPE.STEEL, HUDCannon.CANNONTYPE.ICE, HUDCannon.CANNONTYPE.FIRE };

	public CannonWeapon.BallType.Type ballType;

	void Awake()
	{
		foreach (BallTypeFeature feature in GetComponents<BallTypeFeature>())
		{
			if (feature != this)
			{
				Destroy(feature);
			}
		}
	}

	void Start()
	{
		SetBallType(ballType);
	}

	public override void RemoveFeature()
	{
		SetBallType(CannonWeapon.BallType.Type.Regular);
		base.RemoveFeature();
	}

	void SetBallType(CannonWeapon.BallType.Type type)
	{
		foreach (Weapon weapon in GetComponent<Ship>().arsenal.weapons)
		{
			CannonWeapon cannon = weapon as CannonWeapon;
			if (cannon != null)
			{
				cannon.SetBallType(type);
			}
		}
		HUDController.current.ChangeCannonIcon(ICONS[(int)type]);
	}
}
