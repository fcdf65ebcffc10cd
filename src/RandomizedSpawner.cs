/*
 * Before each spawn, moves this spawner to a random point between the map's min and max block
 * points at height 0. It rerolls x or z while they fall inside bands taken from the main camera's
 * PlayerCamera, then lets the base NewSpawner spawn the object.
 */
using UnityEngine;
using System;

public class RandomizedSpawner : NewSpawner
{
    protected override GameObject Spawn(GameObject go)
    {
        PlayerCamera cam = Camera.main.GetComponent(typeof(PlayerCamera)) as PlayerCamera;
        float maxHeight = cam.maxHeight;
        float minHeight = cam.minHeight;
        Vector3 pointOne = Map.current.maxBlock.point;
        Vector3 pointTwo = Map.current.minBlock.point;
        float posX = UnityEngine.Random.Range(pointTwo.x, pointOne.x);
        float posZ = UnityEngine.Random.Range(pointTwo.z, pointOne.z);
        float finalX = posX;
        float finalZ = posZ;
        // Each axis is rerolled on its own, and finalX and finalZ always hold the last roll, which
        // is the one that left the band.
        while (posX > minHeight && posX < cam.area.area.x)
        {
            posX = UnityEngine.Random.Range(pointTwo.x, pointOne.x);
            finalX = posX;
        }
        while (posZ < cam.area.area.y && posZ > maxHeight)
        {
            posZ = UnityEngine.Random.Range(pointTwo.z, pointOne.z);
            finalZ = posZ;
        }
        gameObject.transform.position = new Vector3(finalX, 0, finalZ);
        return base.Spawn(go);
    }
}
