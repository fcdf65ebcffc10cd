// Stand-in for the Unity engine: audio types, state only (playback time runs in real time).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	/// <summary>
	/// No sound is ever produced. Only the play state and the position, measured against
	/// Time.realtimeSinceStartup, are tracked.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		float started, pausedAt;
		bool playing, paused;
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public int priority { get; set; } = 128;
		[field: SerializeField] public bool mute { get; set; }

		float elapsed => paused ? pausedAt : Time.realtimeSinceStartup - started;

		public bool isPlaying => playing && !paused && clip != null && (loop || elapsed < clip.length);

		public float time
		{
			get { return !playing || clip == null || clip.length <= 0f ? 0f : loop ? elapsed % clip.length : Mathf.Min(elapsed, clip.length); }
			set { if (paused) pausedAt = value; else started = Time.realtimeSinceStartup - value; }
		}

		public void Play()
		{
			started = Time.realtimeSinceStartup - (paused ? pausedAt : 0f);
			playing = true;
			paused = false;
		}

		public void Stop() { playing = paused = false; }

		public void Pause()
		{
			if (!playing || paused)
				return;
			pausedAt = elapsed;
			paused = true;
		}
	}
}
