/*
 * Releases its spawners one at a time. Start disables all of them, and Update enables the next one
 * only when no spawned ship is alive and no spawn is pending. Once every spawner has been used,
 * the component disables itself.
 */
using UnityEngine;

public class NewWave : MonoBehaviour
{
    public NewSpawner[] spawners;
    
    private int counter;
    private int spawnerIndex;

    private bool bFirstSpawn;

    private void Start()
    {
        foreach (var spawner in spawners)
        {
            spawner.enabled = false;
        }
    }
    
    private void Update ()
    {
        if(spawnerIndex >= spawners.Length)
        {
            enabled = false;
            return;
        }

        if(counter < 1 && !bFirstSpawn)
        {
            NewSpawner spawner = spawners[spawnerIndex++];
            spawner.onSpawn += OnSpawned;
            spawner.enabled = true;
            
            bFirstSpawn = true;
        }
    }
    
    private void OnSpawned(GameObject go)
    {
        // Spawned objects need a NewShip component, since its onDest is subscribed right away.
        NewShip ship = go.GetComponent(typeof(NewShip)) as NewShip;

        counter++;
        
        ship.onDest += OnDestroyed;
        bFirstSpawn = false;
    }
    
    private void OnDestroyed(NewShip ship)
    {
        counter--;
    }
}
