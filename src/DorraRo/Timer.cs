/*
 * Counts down in seconds from a total given in milliseconds: Start(1500) sets 1.5 s, and Tick
 * subtracts frame deltas until the remainder is zero or below, when Tick and Ticked return true.
 */
using UnityEngine;

namespace DorraRo
{
	public class Timer
	{
		private float _TotalTime;
		private float _CurrentTime;

		public float TotalTime
		{
			get { return _TotalTime; }
		}

		public float ElapsedTime
		{
			get { return _TotalTime - _CurrentTime; }
		}

		public float RemainingTime
		{
			get { return _CurrentTime; }
		}

		public void Start(float timeMS)
		{
			_TotalTime = timeMS / 1000.0f;

			_CurrentTime = _TotalTime;
		}

		public void Restart()
		{
			_CurrentTime = _TotalTime;
		}

		public bool Tick(float delta)
		{
			// After expiry Ticks stop subtracting, so RemainingTime keeps its first non-positive
			// value.
			if (Ticked())
			{
				return true;
			}
			
			_CurrentTime -= delta;
			return Ticked();
		}
	
		public bool Ticked()
		{
			if (0.0f >= _CurrentTime)
			{
				return true;
			}
			
			return false;
		}
	}
}
