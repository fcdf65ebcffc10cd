/*
 * Spawns object 0, returns its Kraken component, and plays the spawn effect at its position,
 * passing both effect prefabs.
 */
using UnityEngine;

public class KrakenSpawner : SpawnerHero
{
	public GameObject spawnEffect, spawnEffectLow;

	public Kraken SpawnKraken()
	{
		var _kraken = SpawnObject(0);
		var kraken = _kraken.GetComponent<Kraken>();

		if (spawnEffect != null)
		{
			Utils.NewInstantiate(spawnEffect, spawnEffectLow, kraken.position, Quaternion.identity);
		}

		return kraken;
	}
}
