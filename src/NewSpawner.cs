/*
 * Instantiates the objects prefabs in array order at this object's position, one each time the
 * timer passes spawnInterval. Each new object has its ShipView made visible if it has one and is
 * passed to onSpawn subscribers. After the last prefab, repeat restarts from the first; otherwise
 * the component disables itself, which stops Update.
 */
using UnityEngine;

public class NewSpawner : MonoBehaviour
{
    public GameObject[] objects;
    public bool repeat = false;
    public float spawnInterval = 2f;

    private int spawnIndex;
    private float spawnTimer;

    public event System.Action<GameObject> onSpawn;

    private void Update()
    {
        spawnTimer += Time.deltaTime;
        if (spawnTimer > spawnInterval)
        {
            if (spawnIndex >= objects.Length)
            {
                if (repeat)
                {
                    spawnIndex = 0;
                }
                else
                {
                    enabled = false;
                    return;
                }
            }

            // Covers an empty array with repeat set: the index resets to 0, nothing spawns and
            // only the timer restarts.
            if (spawnIndex < objects.Length)
            {
                Spawn(objects[spawnIndex++]);
            }
            spawnTimer = 0;
        }
    }

    protected virtual GameObject Spawn(GameObject go)
    {
        var pos = gameObject.transform.position;
        // The yaw is the angle between world forward and the position vector, applied about the
        // down axis; position (10, 0, 0) gives 90°, so Euler(0, -90, 0).
        var rot = Quaternion.Euler(Vector3.down * Vector3.Angle(Vector3.forward, pos));
        var newObj = (GameObject)Instantiate(go, pos, rot);
        var shipView = newObj.GetComponent(typeof(ShipView)) as ShipView;
        if (shipView != null)
        {
            shipView.SetVisible(true);
        }
        OnSpawn(newObj);
        return newObj;
    }

    private void OnSpawn(GameObject go)
    {
        if (onSpawn != null)
        {
            onSpawn(go);
        }
    }
}
