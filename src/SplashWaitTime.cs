/*
 * After DelaySplash seconds, turns on the attached ParticleEmitter's emission, then repeats that
 * every SpeedSplash seconds.
 */
using UnityEngine;

public class SplashWaitTime : MonoBehaviour
{
	public float DelaySplash;
	public float SpeedSplash;

	void Start ()
	{
		InvokeRepeating("UpdateSplash", DelaySplash, SpeedSplash);
	}

	void UpdateSplash ()
	{
		GetComponent<ParticleEmitter>().emit = true;
	}
}
