/*
 * Scales an object uniformly between two values over fadeTime, growing or shrinking on request.
 * Interval holds the range and its own timer; FadeScale.Update feeds it frame deltas and disables
 * itself once the scale stops changing.
 */
using UnityEngine;

[System.Serializable]
public class Interval
{
	public float min;
	public float max;

	private float timer;

	public Interval(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public Interval():this(0, 0)
	{

	}
	
	public float random
	{
		get { return Random.Range (min, max); }
	}
	
	public float Lerp(float t)
	{
		return Mathf.Lerp (min, max, t);
	}

	/// <summary>
	/// Moves the timer forward or back by delta and returns the clamped lerp: min 1, max 2, delay
	/// 0.5 and timer 0.25 give 1.5.
	/// </summary>
	public float Lerp(float delta, float delay, int direction)
	{
		timer += direction > 0 ? delta : -delta;

		if (timer >= delay)
		{
			timer = delay;
			return max;
		}
		else if (timer <= 0)
		{
			timer = 0;
			return min;
		}
		return Mathf.Lerp (min, max, timer / delay);
	}
}

public class FadeScale : AObject
{
	private float prevScale;
	public Interval scale;
	private int fade = -1;
	
	public bool fadeInOnStart = true;
	public float fadeTime = 1f;
	
	// Use this for initialization
	void Start ()
	{
		enabled = false;
		show = false;

		prevScale = scale.min;
	}

	void Update()
	{
		float newScale = scale.Lerp(Time.deltaTime, fadeTime, fade);
		
		// An unchanged value means the timer hit an end, so visibility follows the direction and
		// updates stop until Fade is called again.
		if (newScale != prevScale)
		{
			goTransform.localScale = Vector3.one * newScale;
		prevScale = newScale;
		}
		else
		{
			show = fade == -1? false:true;
			enabled = false;
		}
	}
	
	public void Fade(bool fadeIn)
	{
		fade = fadeIn? 1:-1;		
		enabled = true;
		show = true;
	}
}
