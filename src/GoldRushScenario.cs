/*
 * A scenario subclass holding wave, gift spawner and chest references; its Start and Update bodies
 * are empty.
 */
using UnityEngine;

public class GoldRushScenario : NewScenario
{
    public NewWave enemyWave;
    public GiftSpawner[] giftSpawners;
    public GoldChest goldChest;

    void Start ()
    {
    
    }
    
    void Update ()
    {
    
    }
}
