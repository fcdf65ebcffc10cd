/*
 * Spawns tutorial objects from objects at this spawner's position, or first moves the spawner to a
 * random map point with the same camera-band rerolling as RandomizedSpawner. Each spawned object
 * has its ShipView ship point registered with the HUD and its Target added to
 * World.current.targets, and is then announced through onSpawn.
 */
using UnityEngine;
using System;

public class TutorialSpawner : MonoBehaviour
{
    
    public int ObjectsSize;
    public GameObject[] objects;

    /// <summary>
    /// Spawns a new ship from the Spawner::objects
    /// </summary>
    public GameObject Spawn(int ObjectIndex)
    {
        // The bound is ObjectsSize rather than objects.Length, so ObjectsSize must not exceed the
        // array's length.
        if (ObjectIndex < ObjectsSize)
        {
            Vector3 position = this.transform.position;
            // Yaw comes from the spawn point's angle to world forward, measured about the origin:
            // (0, 0, 10) gives 0 degrees, and (10, 0, 0) gives Euler (0, -90, 0).
            Quaternion rotation = Quaternion.Euler(Vector3.down * Vector3.Angle(Vector3.forward, position));
            GameObject go = (GameObject)Instantiate(objects[ObjectIndex], position, rotation);
            if (go != null)
            {
                ShipView view = go.GetComponent<ShipView>();
                if(view != null)
                {
                    view.ShipPoint = HUDController.current.shipPoints.OnShipSpawn((UILayer)Instantiate(view.shipPoint));
                }
            }
            World.current.targets.Add(go.GetComponent<Target>());
            OnSpawn(go);
            return go;
        }
        return null;
    }

    public GameObject RandomSpawn(int ObjectIndex)
    {
        if (ObjectIndex < ObjectsSize)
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
            // The spawner's own transform is moved, so Spawn, which reads that transform, uses the
            // new point.
            gameObject.transform.position = new Vector3(finalX, 0, finalZ);
            return Spawn(ObjectIndex);
        }
        return null;
    }

    public event Action<GameObject> onSpawn;
    void OnSpawn(GameObject go)
    {
        if (onSpawn != null) onSpawn(go);
    }
}
