/*
 * Spawns the player's ship once, spawnDelay seconds after Start. An optional spawn effect is
 * created first, then the player prefab is instantiated at this object's position, tagged with
 * PLAYER and given a Player component.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    public const string PLAYER = "Player";

    public GameObject player;
    public GameObject spawnEffect;
    public GameObject spawnEffectLow;
    public float spawnDelay = 3.0f;

	void Start ()
	{
        // Invoke finds SpawnShip by its name string, so renaming that method silently stops the
        // spawn without a compile error.
        Invoke("SpawnShip", spawnDelay);
	}

    void SpawnShip()
    {
        if (spawnEffect != null) Utils.NewInstantiate(spawnEffect, spawnEffectLow, gameObject.transform.position, Quaternion.identity);

        Vector3 position = gameObject.transform.position;
        Quaternion rotation = Quaternion.Euler(Vector3.down * Vector3.Angle(Vector3.forward, position));
        GameObject go = (GameObject)Instantiate(player, position, rotation);
        go.tag = PLAYER;
        go.AddComponent(typeof(Player));
    }
}
