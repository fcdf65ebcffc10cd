/*
 * Every checkTime seconds of real time, writes the mean of the frame deltas collected since the
 * last check into Game.fps, then clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSChecker : MonoBehaviour
{
	private List<float> deltaTimeList;
	private float lastTime = 0;
	
	public float checkTime = 0.5f;
	

	void Start()
	{
		deltaTimeList = new List<float>();
		
		// Seeds Game.fps with the first frame's delta until the first check runs.
		Game.fps = Time.deltaTime;
		lastTime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		if (Time.realtimeSinceStartup - lastTime >= checkTime)
		{
			Game.fps = GetFps();
			lastTime = Time.realtimeSinceStartup;
		} 
		
		deltaTimeList.Add(Time.deltaTime);
	}
	
	float GetFps()
	{
		float total = 0;
		foreach (float delta in deltaTimeList)
		{
			total += delta;
		}
		
		total /= deltaTimeList.Count;
		
		deltaTimeList.Clear();
		
		return total;
	}
}
