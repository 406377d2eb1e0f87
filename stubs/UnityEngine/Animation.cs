// Stand-in for Unity's Animation, AnimationState and AnimationClip: states are played by name, cross-faded, blended and
// stopped; each frame advances the time of every playing state and ends the ones that play once. Nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationClip : Object
	{
		// The clip's keys are not here: a clip lasts one second unless told otherwise.
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal readonly List<Transform> mixing = new List<Transform>();

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }

		public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
		public void AddMixingTransform(Transform mix, bool recursive) { if (!mixing.Contains(mix)) mixing.Add(mix); }

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
				return clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : WrapMode.Once;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// The model's clips are not here: on a scene-made object (a scene or a prefab held it) a state asked for by name
		// is made with a placeholder clip, as the model held it; otherwise an unknown name gives null, as in Unity.
		public AnimationState this[string name] { get { return Find(name, gameObject.sceneMade); } }

		AnimationState Find(string name, bool make)
		{
			if (name == null) return null;
			foreach (AnimationState s in states) if (s.name == name) return s;
			if (!make) return null;
			return Add(new AnimationClip { name = name }, name);
		}

		AnimationState Add(AnimationClip c, string name)
		{
			var s = new AnimationState { owner = this, name = name, clip = c };
			states.Add(s);
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = Find(newName, false);
			if (s != null) s.clip = c;
			else Add(c, newName);
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = Find(name, false); return s != null && s.enabled; }

		string DefaultName() { return clip != null ? clip.name : null; }
		AnimationState Named(string name)
		{
			if (name == DefaultName() && Find(name, false) == null && clip != null) return Add(clip, name);
			return this[name];
		}

		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (AnimationState s in states)
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) Halt(s);
		}
		static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; s.weight = 0f; }

		// Already playing states keep their time.
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = Named(name);
			if (s == null) return false;
			StopOthers(s, mode);
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play() { return Play(DefaultName(), PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(DefaultName(), mode); }

		// The fade is not simulated: the state takes over at once.
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void CrossFade(string name, float fadeLength) { Play(name, PlayMode.StopSameLayer); }
		public void CrossFade(string name) { Play(name, PlayMode.StopSameLayer); }

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = Named(name);
			if (s == null) return;
			s.enabled = true;
			s.weight = targetWeight;
		}
		public void Blend(string name, float targetWeight) { Blend(name, targetWeight, 0.3f); }
		public void Blend(string name) { Blend(name, 1f, 0.3f); }

		public void Stop() { foreach (AnimationState s in states) Halt(s); }
		public void Stop(string name) { AnimationState s = Find(name, false); if (s != null) Halt(s); }
		// Applies the current times to the model: nothing moves here.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal override void StandInAdded()
		{
			foreach (AnimationState s in states) s.owner = this;
		}

		// Advances each playing state; a Once state ends and rewinds at its end, Clamp/ClampForever holds there.
		internal override void StandInFrame()
		{
			if (!enabled) return;
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				float len = s.length;
				WrapMode w = s.EffectiveWrap;
				if (w == WrapMode.Once && (s.speed >= 0 ? s.time >= len : s.time <= 0)) Halt(s);
				else if (w == WrapMode.ClampForever && s.time > len) s.time = len;
			}
		}
	}
}
