using UnityEngine;

/// <summary>
/// Holds barrel and rope transforms; Update does nothing.
/// </summary>
public class HarpoonView : MonoBehaviour
{
	public GameObject barrel;
	private Transform barrelTransform;

	public GameObject rope;
	private Transform ropeTransform;
	
	private float timer;
	
	public float flyingTime = 1f;

	// Use this for initialization
	void Start ()
	{
		if (barrel != null) {
			barrelTransform = barrel.transform;
		}
		
		if (rope != null) {
			ropeTransform = rope.transform;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
