/*
 * Drops gift boxes on a timer from 50 units above a walkable block near the hero ship; when a box
 * reports landing, it is replaced by a bonus object and a floating text label. Update advances the
 * timer only while running, and SpawnGift resets it after each successful drop. The length of the
 * objects array and the repeat flag decide whether running stops after a drop. When
 * AppInfo.PCDEBUG is set, the G key drops a gift at once, whatever the timer says.
 */
using UnityEngine;

public class GiftSpawner : Area
{
    public GameObject giftBonus, giftPresent, giftTextLabel;
    public GameObject[] objects;
    public bool repeat = false;
    public float dropSpeed = 5;
    public float spawnInterval = 2;
    public float spawnTime = 5;

    private int spawnIndex;
    private float spawnTimer;
    private bool running;

    private void Awake()
    {
        running = true;
    }

    private void Update()
    {
        if (running)
        {
            spawnTimer += Time.deltaTime;
            // Fires on the first frame the timer exceeds spawnInterval; with 2 s at 60 fps that is
            // about frame 121.
            if (spawnTimer > spawnInterval)
            {
                SpawnGift();
            }
        }

        if (AppInfo.PCDEBUG && Input.GetKeyDown(KeyCode.G))
        {
            SpawnGift();
        }
    }

    private void SpawnGift()
    {
        Block block = null;
        // Tries a random point on a circle at 0.3 × radius around the hero. Going off the map or
        // onto a block that is not walkable aborts this drop, and the timer is not reset, so the
        // next frame tries again.
        do
        {
            var randvec = Random.insideUnitCircle.normalized;
            var pos = Scenario.current.heroShip.transform.position + ((0.3f * radius) * new Vector3(randvec.x, position.y, randvec.y));
            block = Map.current.GetBlock(pos);
            if (block == null || !block.IsWalkable)
            {
                return;
            }
        } while (!block.IsWalkable);

        Vector3 newGiftPos = block.transform.position;
        // Starts the box 50 units above the block it is meant to land on.
        newGiftPos.y += 50f;
        var _gift = (GameObject)Instantiate(giftPresent, newGiftPos, Quaternion.identity);
        GiftBonus gift = _gift.AddComponent(typeof(GiftBonus)) as GiftBonus;
        // SpawnBonus runs when the box raises onGround and unsubscribes itself there.
        gift.onGround += SpawnBonus;
        gift.speed = dropSpeed;
        gift.dir.y = -1;
        gift.dir.z = 0.2f;

        // With an empty objects array the first drop already stops running unless repeat is set,
        // in which case the index goes back to 0 and the timer restarts.
        if (spawnIndex >= objects.Length)
        {
            if (repeat)
            {
                spawnIndex = 0;
            }
            else
            {
                running = false;
                return;
            }
        }
        spawnTimer = 0;
    }

    private void SpawnBonus(GiftBonus gift)
    {
        var newBonusPos = gift.gameObject.transform.position;

        // The position is read and the handler removed before the box object is destroyed.
        gift.onGround -= SpawnBonus;
        Destroy(gift.gameObject);
        Instantiate(giftBonus, newBonusPos, Quaternion.identity);
        var _giftTextLabel = (GameObject)Instantiate(giftTextLabel, newBonusPos + Vector3.up * 5f, Quaternion.identity);
        BonusDescr bonusDescr = _giftTextLabel.GetComponent<BonusDescr>();
        // A label prefab without BonusDescr keeps its own defaults and gets no text.
        if (bonusDescr != null)
        {
            bonusDescr.lifeTime = 4f;
            bonusDescr.upSpeed = 1f;
            bonusDescr.Init("Giftbox");
        }
    }
}
