/*
 * Holds a stock of gold that is taken away piece by piece and later counted into the score. Start
 * fills it to capacity and records that total as sceneGold. PickUp removes gold, and GoldOut
 * lowers sceneGold and fires onEmpty once it reaches zero. After CountGold, Update moves one unit
 * every countDelay frames into the score until the chest is empty, and OnUpdated then fires
 * onCounted. Every change reports progress through onUpdated.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class GoldChest : AObject
{
    public const string TAG = "GoldChest";
    private const int VALUE = 1;
    
    /// <summary>
    /// This is static, so the sound rate limit is shared by all chests; StealGoldSoundInterval
    /// works out to 7.5 seconds.
    /// </summary>
    private static float LastSoundTime;
    private float StealGoldSoundInterval = 7500f / 1000.0f;

    private bool countGold;
    
    public float progress
    {
        // Float division, so 50 of 100 gives 0.5.
        get { return (float)gold / (float)capacity; }
    }
    
    [HideInInspector] public int gold;

    public int count
    {
        get { return gold; }
    }
    public int portion
    {
        // One unit while gold is at least 1, otherwise the remaining value itself, which is 0 when
        // the chest is empty.
        get { return gold > 1 ? 1 : gold; }
    }
    
    public ParticleEmitter goldRays;
    
    [HideInInspector] public int sceneGold;
    [HideInInspector] public int countOnEnd;
    
    public int capacity = 100;
    public int countDelay = 5;
    public Action onCounted;
    public Action onEmpty;
    public Action<float> onUpdated;
    public Scores scores;

    int tick;
    
    private void Start()
    {
        Put(capacity);
        sceneGold = gold;
        if(scores != null) scores.AddToMaxScore(capacity);
        gameObject.tag = TAG;
    }

    private void Update()
    {
        if(countGold && gold > 0)
        {
            tick++;
            // countDelay must be nonzero. With 5, a chest of 100 gold takes 500 frames to count.
            if(tick % countDelay == 0)
            {
                scores.AddScoreNoMultiplier();
                PickUp();
            }
        }
        else if(countGold && gold <= 0)
        {
            SoundManager.StopAllSounds();
        }
    }

    public bool IsCounting() { return countGold;}
    

    public void Put(int arg)
    {
        // Clamps to capacity, so gold of 95 plus 10 becomes 100.
        if((gold += arg) > capacity)
        {
            gold = capacity;
        }
        
        OnUpdated();
    }
    
    public int PickUp()
    {
        int taken = portion;
        gold -= taken;

        PlayGoldSound();

        OnUpdated();
        return taken;
    }

    /// <summary>
    /// Steal gold
    /// </summary>
    public int PickUp(int arg)
    {
        // Takes at most what is left: with gold 10, a request of 3 leaves 7, and a request of 12
        // takes 10 and leaves 0.
        arg = (gold - arg) > 0 ? arg : gold;

        gold -= arg;

        SoundManager.PlayOnce(SoundManager.Clip.StealGold);
        PlayGoldSound();

        OnUpdated();

        return arg;
    }

    public void PlayGoldSound()
    {
        if (!countGold)
        {
            // No steal sound plays during counting or after the hero dies, and at most one plays
            // per interval; Next(2) picks either clip with equal chance.
            if (!Scenario.current.heroShip.health.isDead && Time.realtimeSinceStartup >
                LastSoundTime + StealGoldSoundInterval)
            {
                Random random = new Random();
                int soundNum = random.Next(2);

                if (soundNum == 0)
                {
                    SoundManager.PlayOnce(SoundManager.Clip.StealingGold1);
                }
                else
                {
                    SoundManager.PlayOnce(SoundManager.Clip.StealingGold2);
                }

                LastSoundTime = Time.realtimeSinceStartup;
            }
        }
    }
    
    public void GoldOut(int count)
    {
        sceneGold -= count;
        SoundManager.PlayOnce(SoundManager.Clip.GoldOut);
        OnGoldOut();

        Achievements.bIsHitThisLevel = true;
    }

    public Vector3 GetNearPort(Vector3 point)
    {
        var block = Map.current.GetNearPort(point);
        return new Vector3(block.position.x, 0, block.position.z);
    }
    
    public void CountGold()
    {
        countOnEnd = count;
        countGold = true;
        SoundManager.PlayLoop(SoundManager.Clip.GoldBonusSound);
        // An empty chest has nothing to count, so the end of counting is signalled at once.
        OnUpdated();
    }
    
    private void OnGoldOut()
    {
        if(sceneGold <= 0)
        {
            OnEmpty();
        }
    }
    
    private void OnUpdated()
    {
        if(countGold && gold <= 0)
        {
            if(onCounted != null) onCounted();
        }
        if(onUpdated != null) onUpdated(progress);
    }
    
    private void OnEmpty()
    {
        if(onEmpty != null) onEmpty();
    }


    private void GoldReset()
    {
        // Puts back what sceneGold says is outside the chest: capacity 100, sceneGold 80 and gold
        // 60 mean 20 are out, so gold becomes 80.
        gold = capacity - (sceneGold - gold);
        gold = gold > capacity ? capacity : gold;

        sceneGold = capacity;

        OnUpdated();
    }
}
