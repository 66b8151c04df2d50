// Stands in for the engine's legacy animation: Animation, AnimationState, AnimationClip and their
// enums. Nothing is posed; a state only keeps time. A playing state advances by its speed in game
// time each frame; one that does not loop stops (and rewinds) at its clip's length.
// The clips are `clip` and `animations` (a prefab can list them, e.g. with a child element
// <animations><AnimationClip><name>Run</name><length>2</length><wrapMode>Loop</wrapMode>
// </AnimationClip></animations>). A clip name asked for that is not there is a blank clip of
// 1 s, as missing art is.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public enum PlayMode
	{
		StopSameLayer = 0
	}

	public enum QueueMode
	{
		CompleteOthers = 0
	}

	public enum AnimationCullingType
	{
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal AnimationClip mClip;
		string mName;
		WrapMode mWrapMode;

		public float time;
		public float speed = 1f;
		public bool enabled;

		internal AnimationState(AnimationClip clip, string name, WrapMode wrapMode)
		{
			mClip = clip;
			mName = name;
			mWrapMode = wrapMode;
		}

		public string name { get { return mName; } }
		public float length { get { return mClip.length; } }
		public WrapMode wrapMode { get { return mWrapMode; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] animations;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		public AnimationCullingType cullingType;
		public Bounds localBounds;

		List<AnimationState> mStates;
		readonly Queue<string> mQueued = new Queue<string>();

		// The states, made on first use from the clips the fields hold.
		List<AnimationState> States
		{
			get
			{
				if (mStates == null)
				{
					mStates = new List<AnimationState>();
					if (clip != null) AddClip(clip, clip.name);
					if (animations != null)
					{
						foreach (AnimationClip c in animations)
						{
							if (c != null && Find(c.name) == null) AddClip(c, c.name);
						}
					}
				}
				return mStates;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in States)
			{
				if (s.name == name) return s;
			}
			return null;
		}

		// The state of that name, a blank clip if there is none.
		AnimationState Get(string name)
		{
			AnimationState s = Find(name);
			if (s != null) return s;
			AnimationClip blank = new AnimationClip();
			blank.name = name;
			AddClip(blank, name);
			return Find(name);
		}

		public AnimationState this[string name] { get { return Get(name); } }

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public int GetClipCount() { return States.Count; }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States)
				{
					if (s.enabled) return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// From the start, stopping the others (there is one layer).
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = Get(animation);
			foreach (AnimationState s in States)
			{
				if (s != state) Stop(s);
			}
			state.time = 0f;
			state.enabled = true;
			return true;
		}

		// No blending: a cross-fade switches at once.
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		// Plays it alongside the others.
		public void Blend(string animation, float targetWeight, float fadeLength) { Get(animation).enabled = true; }

		// Plays it once the others have stopped.
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			if (!isPlaying) Play(animation, mode);
			else mQueued.Enqueue(animation);
			return Get(animation);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			return PlayQueued(animation, queue, mode);
		}

		public void Stop()
		{
			mQueued.Clear();
			foreach (AnimationState s in States) Stop(s);
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) Stop(s);
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in States) s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			if (s != null) s.time = 0f;
		}

		// Poses are not computed: sampling and layer syncing have nothing to do.
		public void Sample() { }

		public void SyncLayer(int layer) { }

		public void AddClip(AnimationClip clip, string newName)
		{
			States.RemoveAll(s => s.name == newName);
			WrapMode wrap = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode;
			States.Add(new AnimationState(clip, newName, wrap != WrapMode.Default ? wrap : WrapMode.Once));
		}

		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
		{
			AddClip(clip, newName);
		}

		public void RemoveClip(AnimationClip clip) { States.RemoveAll(s => s.mClip == clip); }

		public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }

		void OnEnable()
		{
			if (playAutomatically && clip != null && !isPlaying) Play(clip.name);
		}

		void Update()
		{
			foreach (AnimationState s in States)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length) Stop(s);
			}
			if (mQueued.Count > 0 && !isPlaying) Play(mQueued.Dequeue());
		}
	}
}
