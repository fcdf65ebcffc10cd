using UnityEngine;

/// <summary>
/// Base of the timed status effects put on a ship at run time: AddFeature starts the effect,
/// SetLifeTime (re)starts its timer, and RemoveFeature ends it and removes the component.
/// </summary>
public class ShipFeature : MonoBehaviour
{
	public float lifeTime = 10f;

	protected ShipMove move
	{
		get { return GetComponent<ShipMove>(); }
	}

	protected ShipView view
	{
		get { return GetComponent<ShipView>(); }
	}

	public void SetLifeTime(float time)
	{
		lifeTime = time;
	}

	public virtual void AddFeature()
	{
	}

	public virtual void RemoveFeature()
	{
		Destroy(this);
	}

	protected virtual void Update()
	{
		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0f)
		{
			RemoveFeature();
		}
	}
}
