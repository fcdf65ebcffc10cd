/*
 * Draws the gold bar for the scenario's gold chest. Start reads the chest's capacity and gold and
 * subscribes to its updates. Each update resizes the inner bar to gold divided by capacity. A
 * reported progress below 1 starts a flash that Update runs for goldFlashTime seconds, toggling
 * the icons every flashDelay frames and restoring them when the time runs out.
 */
using UnityEngine;

public class HUDGold : MonoBehaviour
{
	public UIView goldBar;

	public UIView goldBarInside;

	public UIView goldBarInsideRed;

	public UIView goldEmpty;

	public UIView goldFull;

	public float goldFlashTime = 1.5f;

	private float goldBarSize = 0.4f;

	private int CurrentGold;

	private int MaxGold;

	private float OriginalX;

	private float goldChangeTime;

	private AudioSource sndAlarm;

	private int tick;

	private int flashDelay = 10;

	private bool alarm;

	private void Start()
	{
		this.goldBarInside.size = new Vector2(this.goldBarSize, this.goldBarInside.size.y);
		this.MaxGold = Scenario.current.goldChest.capacity;
		this.CurrentGold = Scenario.current.goldChest.sceneGold;
		// The bar's starting x is kept so each resize can shift it from the same base.
		this.OriginalX = this.goldBarInside.transform.localPosition.x;
		Scenario.current.goldChest.onUpdated += this.OnGoldChestUpdated;
	}

	private void Update()
	{
		this.tick++;
		if (this.goldChangeTime > 0f)
		{
			this.goldChangeTime -= Time.deltaTime;
			// Counts frames, not seconds: with flashDelay 10, icons toggle on every 10th frame
			// while the timer runs.
			if (this.tick % this.flashDelay == 0)
			{
				this.GoldFlash(true);
			}
		}
		else
		{
			this.GoldFlash(false);
		}
	}

	public void OnGoldChestUpdated(float progress)
	{
		this.CurrentGold = Scenario.current.goldChest.gold;
		// Example: with 30 gold and capacity 120, the ratio is 0.25 and the width is 0.1. The
		// empty ratio 0.75 moves the bar 0.375 × 0.4 = 0.15 left of OriginalX, half the missing
		// width.
		float fillRatio = (float)this.CurrentGold / (float)this.MaxGold;
		this.goldBarInside.size = new Vector2(fillRatio * this.goldBarSize, this.goldBarInside.size.y);
		if (this.goldBarInside.size.x < 0f)
		{
			this.goldBarInside.size = new Vector2(0f, this.goldBarInside.size.y);
		}
		else
		{
			float emptyRatio = 1f - fillRatio;
			if (this.OriginalX != float.PositiveInfinity)
			{
				this.goldBarInside.transform.localPosition = new Vector3(this.OriginalX - emptyRatio / 2f * this.goldBarSize, this.goldBarInside.transform.localPosition.y, 0f);
			}
		}
		// A progress of 1 or more leaves the flash timer untouched. `alarm` is set when progress
		// is 0.25 or lower.
		if (progress < 1f)
		{
			this.goldChangeTime = this.goldFlashTime;
			this.alarm = (progress <= 0.25f);
		}
	}

	private void GoldFlash(bool flag)
	{
		if (flag)
		{
			// Full and empty icons are kept opposite each other; the red inner bar toggles on its
			// own.
			this.goldFull.show = !this.goldFull.show;
			this.goldEmpty.show = !this.goldFull.show;
			this.goldBarInsideRed.show = !this.goldBarInsideRed.show;
		}
		else
		{
			this.goldFull.show = true;
			this.goldEmpty.show = false;
			this.goldBar.show = true;
			this.goldBarInsideRed.show = false;
		}
	}
}
