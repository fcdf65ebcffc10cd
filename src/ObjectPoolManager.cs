using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps one ObjectPool per prefab, so spawned objects are recycled instead of destroyed.
/// </summary>
public static class ObjectPoolManager
{
	private static Dictionary<GameObject, ObjectPool> pools = new Dictionary<GameObject, ObjectPool>();
	private static Dictionary<GameObject, ObjectPool> instances = new Dictionary<GameObject, ObjectPool>();

	public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		ObjectPool pool;
		// The pools belong to the scene, so after a scene switch a new one is made.
		if(!pools.TryGetValue(prefab, out pool) || pool == null)
		{
			pool = new GameObject(prefab.name + " Pool").AddComponent<ObjectPool>();
			pool.Prefab = prefab;
			pools[prefab] = pool;
		}
		GameObject instance = pool.Instantiate(position, rotation);
		instances[instance] = pool;
		return instance;
	}

	/// <summary>
	/// Gives a pooled object back to its pool after delay seconds; any other object is destroyed.
	/// </summary>
	public static void DestroyPooled(GameObject go, float delay)
	{
		ObjectPool pool;
		if(instances.TryGetValue(go, out pool) && pool != null)
		{
			pool.StartCoroutine(RecycleLater(pool, go, delay));
		}
		else
		{
			Debug.LogWarning(go.name + " is not pooled, so it is destroyed");
			Object.Destroy(go, delay);
		}
	}

	private static IEnumerator RecycleLater(ObjectPool pool, GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		pool.Recycle(go);
	}
}
