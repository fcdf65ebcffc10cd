/*
 * Spawns a prefab from objects at a random point on the rim of this Area's circle, taking it from
 * the object pool. It calls ChangeMusic(1) when the object is a big-boss pirate NewShip or a
 * Kraken whose view has bIsPapa set. SpawnShip returns the first of Ship, NewShip, Kraken or
 * SerpentBot found on the spawned object.
 */
using UnityEngine;

public class Spawner : Area
{
    public GameObject[] objects;
    
    int randomIndex
    {
        // Random.Range with ints excludes the upper bound, so this yields 0 to Length-1.
        get { return Random.Range(0, objects.Length); }
    }

    public Component SpawnRandomShip()
    {
        return SpawnShip(randomIndex);
    }

    public GameObject SpawnObject(int index)
    {
        if (index < objects.Length)
        {
            // The normalized direction puts the point exactly on the rim: with radius 10 and
            // direction (0.6, 0.8), the offset is (6, 0, 8).
            Vector2 norm = UnityEngine.Random.insideUnitCircle.normalized;
            Vector3 position = this.position + new Vector3(norm.x, 0, norm.y) * radius;
           
            Quaternion rotation = Quaternion.Euler(Vector3.down * Vector3.Angle(Vector3.forward, position));

            GameObject go = ObjectPoolManager.CreatePooled(objects[index], position, rotation);
            NewShip ship = go.GetComponent<NewShip>();
            if (ship != null && ship.bIsBigBossPirate)
            {
                SoundManager.current.ambientSoundController.ChangeMusic(1);
            }
            else
            {
                Kraken kraken = go.GetComponent<Kraken>();
                if (kraken != null)
                {
                    if (kraken.view.bIsPapa)
                    {
                       SoundManager.current.ambientSoundController.ChangeMusic(1);
                    }
                }
            }
            return go;
        }
        return null;
    }

    public Component SpawnShip(int index)
    {
        GameObject go = SpawnObject(index);
        Component c = go.GetComponent(typeof(Ship));
        if (c == null)
            c = go.GetComponent(typeof(NewShip));
        if (c == null)
            c = go.GetComponent(typeof(Kraken));
        if (c == null)
            c = go.GetComponent(typeof(SerpentBot));
        return c;
    }
}
