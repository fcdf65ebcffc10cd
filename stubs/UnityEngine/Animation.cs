// Stand-in for the Unity engine: legacy Animation, state only (named clips that play for their length in game time).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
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
		internal float start = float.PositiveInfinity;
		internal bool playing;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length => clip.length;
		public WrapMode wrapMode { get; set; }
		internal bool Loops => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever;
		internal float end => Loops ? float.PositiveInfinity : start + length;
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<string> names = new List<string>();
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> states;
		[field: SerializeField] public AnimationClip clip { get; set; }
		[field: SerializeField] public WrapMode wrapMode { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			names.Add(newName);
			clips.Add(clip);
			states = null;
		}

		public AnimationState this[string name]
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < names.Count; i++)
						states[names[i]] = new AnimationState { name = names[i], clip = clips[i], wrapMode = clips[i].wrapMode != WrapMode.Default ? clips[i].wrapMode : wrapMode };
				}
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			List<AnimationState> all = new List<AnimationState>();
			foreach (string n in names)
				all.Add(this[n]);
			return all.GetEnumerator();
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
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
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in this)
				o.playing = false;
			if (s.clip.wrapMode == WrapMode.Default)
				s.wrapMode = wrapMode;
			s.start = Time.time;
			s.playing = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		// Starts the clip when the ones playing now have ended.
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return null;
			float at = Time.time;
			foreach (AnimationState o in this)
				if (o.playing && o != s && o.end > at)
					at = o.end;
			s.start = at;
			s.playing = true;
			return s;
		}
	}
}
