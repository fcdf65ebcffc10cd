/*
 * Drives the gold bar from a GoldChest: Start reads the chest's capacity and gold and subscribes
 * to onUpdated, and OnGoldChestUpdated then resizes and shifts the bar. A progress below 1 starts
 * a flash lasting goldFlashTime seconds, which Update plays by toggling layers every flashDelay
 * frames. A progress of 0.25 or less loops an alarm sound while goldChest.IsCounting() returns
 * false.
 */
using UnityEngine;

public class NewHUDGold : MonoBehaviour
{
	public float goldFlashTime = 1.5f;
	
	// Layers
	public UIView goldBar;
	public UIView goldBarInside;
	public UIView goldBarInsideRed;
	public GoldChest goldChest;
	public UIView goldEmpty;
	public UIView goldFull;
	
	private float OriginalX;
	private bool alarm;
	private int currentGold;
	private float goldChangeTime;
	private int maxGold;
	private AudioSource sndAlarm;
	private int tick;
	private int flashDelay = 10;
	
	private void Start()
	{
		goldBarInside.size = new Vector2(1, goldBarInside.size.y);
		maxGold = goldChest.capacity;
		currentGold = goldChest.sceneGold;
		OriginalX = goldBarInside.transform.localPosition.x;
		goldChest.onUpdated += OnGoldChestUpdated;
	}

	private void Update()
	{
		tick++;
		
		if (goldChangeTime > 0f)
		{
			goldChangeTime -= Time.deltaTime;
			if (tick % flashDelay == 0)
				GoldFlash(true);
		}
		else
		{
			GoldFlash(false);
		}	
		
		if(alarm && !goldChest.IsCounting())
		{
			if(sndAlarm == null)  
			{
				sndAlarm = SoundManager.PlayLoop(SoundManager.Clip.GoldAlarm);
				sndAlarm.volume = 0.39f;
			}
		}
		else
		{
			if (sndAlarm != null)
			{
				sndAlarm.Stop();
				Destroy(sndAlarm.gameObject);
				sndAlarm = null;
			}
		}		
	}
	
	public void OnGoldChestUpdated(float progress)
	{
		currentGold = goldChest.gold;
		// Example: 30 gold of 120 gives a width of 0.25 and an empty share of 0.75, so the bar is
		// placed 0.375 left of OriginalX.
		float fillRatio = (float)currentGold / (float)maxGold;
		goldBarInside.size = new Vector2(fillRatio, goldBarInside.size.y);
		// Offset goldBarInside se nao tiver cheio
		if (goldBarInside.size.x < 0)
		{
			goldBarInside.size = new Vector2(0, goldBarInside.size.y);
		}
		else
		{
			float emptyRatio = 1 - fillRatio;
			if (OriginalX != Mathf.Infinity)
				goldBarInside.transform.localPosition = new Vector3(OriginalX - emptyRatio/2, goldBarInside.transform.localPosition.y, 0);
		}

		if (progress < 1f)
			goldChangeTime = goldFlashTime;
		
		alarm = progress <= 0.25f;
	}

	private void GoldFlash(bool flag)
	{
		 if (flag)
        {
            // goldEmpty always takes the opposite state of goldFull, while the red inner bar
            // toggles on its own.
            goldFull.show = !goldFull.show;
            goldEmpty.show = !goldFull.show;
            goldBarInsideRed.show = !goldBarInsideRed.show;
        }
        else
        {
            goldFull.show = true;
            goldEmpty.show = false;
            goldBar.show = true;
            goldBarInsideRed.show = false;
        }
	}
}
