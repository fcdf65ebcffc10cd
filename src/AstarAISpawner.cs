/*
 * On Awake, plays the optional spawn effect at the spawner's position, then spawns ship 0.
 */
using UnityEngine;

public class AstarAISpawner : Spawner
{
	public GameObject spawnEffect;

	private void Awake()
	{
		SpawnAI();
	}

	public Component SpawnAI()
	{
		if (spawnEffect != null)
		{
			Instantiate(spawnEffect, position, Quaternion.identity);
		}
		return SpawnShip(0);
	}
}
