/*
 * Gathers child particle emitters on Awake; setting show records the flag and turns every
 * emitter's emission on or off together.
 */
using UnityEngine;

public class Trail : MonoBehaviour
{
	private ParticleEmitter[] elements;
	private bool isShown = false;
	public bool show
	{
		get
		{
			return isShown;
		}
		set
		{
			isShown = value;
			foreach (ParticleEmitter element in elements)
			{
				element.emit = value;
			}
		}
	}
	
	void Awake()
	{
	 	elements = gameObject.GetComponentsInChildren<ParticleEmitter>();
	}
}
