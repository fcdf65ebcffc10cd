using UnityEngine;

/// <summary>
/// Steering target of a ship or rocket. Not a child of its owner, so it stays where it was put and
/// must be destroyed on its own.
/// </summary>
public class RallyPoint : AObject {
	private Transform owner;
	private float radius;
	
	public bool isNear {
		get { return Utils.IsDistanceLow(owner.position, position, radius); }
	}
	
	public float distance {
		get { return Vector3.Distance(owner.position, position); }
	}
	
	public static RallyPoint Create (Transform owner, float radius)
	{
		RallyPoint r = new GameObject("RallyPoint")
		{
			transform = { position = owner.position }
		}.AddComponent<RallyPoint>();
		r.owner = owner;
		r.radius = radius;
		return r;
	}
	
	public void LookAt (Vector3 point)
	{
		goTransform.LookAt(point);
	}
	
	/// <summary>
	/// Turns it half round, so after LookAt(owner) its rotation heads from the owner to the point.
	/// </summary>
	public void Inverse ()
	{
		goTransform.Rotate(0f, 180f, 0f);
	}
	
	public void Destroy () {
		Destroy(gameObject);
	}
}
