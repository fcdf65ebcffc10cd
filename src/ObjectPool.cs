/*
 * Reuses instances of one prefab. Instantiate hands out a queued object that was recycled earlier,
 * and it only clones the prefab when the queue is empty. Recycle deactivates an object, parks it
 * under the pool's own GameObject and queues it. Awake must run before either call because it
 * creates the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour 
{
	private GameObject prefab;
	private Queue<GameObject> pool;
	
	public GameObject Prefab
	{
		get{return prefab;}
		set{ prefab = value;}
	}
	
	public int Count {get{return pool.Count;}}

	public void Awake()
	{
		pool = new Queue<GameObject>();
	}
	
	public GameObject Instantiate(Vector3 position, Quaternion rotation)
	{
		GameObject newInstance;
		// With an empty queue a new clone is made, so Prefab must be set before the first call.
		if(pool.Count<1)
		{
			newInstance = Instantiate(prefab, position, rotation) as GameObject;	
		}
		else
		{
			newInstance = pool.Dequeue();
			// The object is detached from the pool parent before it is placed, so position and
			// rotation apply in world space.
			newInstance.transform.parent = null;
			newInstance.transform.position = position;
			newInstance.transform.rotation = rotation;
			newInstance.SetActiveRecursively(true);
			// Start is sent again so components redo their setup on reuse, and objects without a
			// Start method are skipped.
			newInstance.SendMessage("Start",SendMessageOptions.DontRequireReceiver);
		}
		
		return newInstance;
	}
	
	public void Recycle(GameObject obj)
	{
		obj.active = false;
		obj.transform.parent = gameObject.transform;
		pool.Enqueue(obj);
	}
}
