/*
 * Collects child particle emitters on Awake, stops their emission after showTime seconds through
 * Invoke, and destroys the object after destroyTime seconds; both timers start in Start.
 */
using UnityEngine;

public class SparkBalls : MonoBehaviour
{
	private ParticleEmitter[] elements;
	public float destroyTime = 5f;
	public float showTime = 2f;

	private bool show
	{
		set
		{
			foreach (ParticleEmitter element in elements)
			{
				if (element != null)
					element.emit = value;
			}
		}
	}
	
	void Awake()
	{
	 	elements = gameObject.GetComponentsInChildren<ParticleEmitter>();
	}
	
	void Start()
	{
	    Invoke("Hide", showTime);
		Destroy(gameObject, destroyTime);
	}
	
	void Hide()
	{
	    show = false;
	}
}
