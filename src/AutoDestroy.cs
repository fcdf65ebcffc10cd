/*
 * Destroys its own GameObject destroyTime seconds after the component starts.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	public float destroyTime = 5;
	
	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
