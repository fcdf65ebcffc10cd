// Stand-in for the Unity engine: legacy Animation, state only (named clips that play for their length in game time).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class TrackedReference { }
	public class Motion : Object { }

	public sealed class AnimationClip : Motion
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState : TrackedReference
	{
		public AnimationClip clip { get; internal set; }
		internal bool playing, loop;
		internal float start;
		internal float end => loop ? float.PositiveInfinity : start + clip.length;
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<string> names = new List<string>();
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[field: SerializeField] public AnimationClip clip { get; set; }
		[field: SerializeField] public WrapMode wrapMode { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			names.Add(newName);
			clips.Add(clip);
		}

		AnimationState State(string name)
		{
			int i = names.IndexOf(name);
			if (i < 0)
				return null;
			AnimationState s;
			if (!states.TryGetValue(name, out s))
				states[name] = s = new AnimationState { clip = clips[i] };
			return s;
		}

		public IEnumerator GetEnumerator() => names.ConvertAll(State).GetEnumerator();

		public bool IsPlaying(string name)
		{
			AnimationState s = State(name);
			return s != null && s.playing && Time.time >= s.start && Time.time < s.end;
		}

		public bool Play()
		{
			if (clip != null && !clips.Contains(clip))
				AddClip(clip, clip.name);
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			// The mode argument is ignored, so every state stops whatever its layer. Unity's
			// StopSameLayer stops only the states on the same layer.
			foreach (AnimationState o in this)
				o.playing = false;
			Begin(s, Time.time);
			return true;
		}

		void Begin(AnimationState s, float at)
		{
			s.loop = (s.clip.wrapMode == WrapMode.Default ? wrapMode : s.clip.wrapMode) == WrapMode.Loop;
			s.start = at;
			s.playing = true;
		}

		/// <summary>
		/// Switches at once, through Play. Unity's CrossFade instead blends out of the playing
		/// clips over a fade length, 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		// Starts the clip when the ones playing now have ended.
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = State(animation);
			if (s == null)
				return null;
			float at = Time.time;
			foreach (AnimationState o in this)
				if (o.playing && o != s && o.end > at)
					at = o.end;
			Begin(s, at);
			return s;
		}
	}
}
