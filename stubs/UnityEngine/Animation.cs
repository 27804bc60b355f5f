// Stand-in for Unity's animation (legacy Animation, AnimationState, AnimationClip, AnimationEvent; Animator and
// its controller): clips and controller states play over their length and fire their events; no poses are computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0
	}

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationState
	{
		internal Animation owner;
		internal bool fresh;
		float timeValue;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		float length { get { return clip.length; } }

		public float time
		{
			get { return timeValue; }
			set { timeValue = value; fresh = true; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public void AddMixingTransform(Transform mix) { }

		WrapMode Wrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return owner.wrapMode;
			}
		}

		/// <summary>Advances by dt, fires the clip's events passed on the way; false when a Once clip ends.</summary>
		internal bool Advance(float dt)
		{
			float from = timeValue, to = timeValue + dt * speed;
			bool includeFrom = fresh;
			fresh = false;
			WrapMode wrap = Wrap;
			bool loops = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
			if (loops && length > 0f && to >= length)
			{
				FireEvents(from, length, includeFrom);
				to %= length;
				from = 0f;
				includeFrom = true;
			}
			else if (!loops && to > length)
				to = length;
			FireEvents(from, to, includeFrom);
			if (fresh)
				return enabled;  // an event's receiver set the time (played or stopped this clip)
			timeValue = to;
			return loops || wrap == WrapMode.ClampForever || to < length;
		}

		void FireEvents(float from, float to, bool includeFrom)
		{
			foreach (AnimationEvent e in clip.events ?? new AnimationEvent[0])
				if ((e.time > from || (includeFrom && e.time == from)) && e.time <= to)
					Animation.Fire(owner, e);
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queued = new List<string>();
		AnimationClip[] clipList = new AnimationClip[0];

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		static Animation()
		{
			Engine.perFrame.Add(Step);
		}

		/// <summary>The clips this component holds (set by the asset loader).</summary>
		public AnimationClip[] clips
		{
			get { return clipList; }
			set
			{
				clipList = value ?? new AnimationClip[0];
				states.Clear();
				foreach (AnimationClip c in clipList.Where(c => c != null))
					AddClip(c, c.name);
			}
		}

		void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, name = newName, clip = clip });
		}

		public AnimationState this[string name]
		{
			get
			{
				if (clip != null && states.All(s => s.name != clip.name))
					AddClip(clip, clip.name);
				return states.FirstOrDefault(s => s.name == name);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToList().GetEnumerator();
		}

		public bool isPlaying
		{
			get { return states.Any(s => s.enabled); }
		}

		/// <summary>Starts the default clip when its object comes alive, before any script's Start, as Unity does.</summary>
		internal void AutoPlay()
		{
			if (enabled && playAutomatically && clip != null && !isPlaying)
				Play();
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>Starts a clip from its beginning (one already playing goes on) and stops the others on its layer.</summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states.Where(o => o != s && o.layer == s.layer))
				other.enabled = false;
			if (!s.enabled)
				s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			queued.Remove(animation);
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		/// <summary>Plays after every playing clip has ended (a looping clip never ends).</summary>
		public void CrossFadeQueued(string animation)
		{
			if (isPlaying)
				queued.Add(animation);
			else
				Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
				Stop(s);
			queued.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				Stop(s);
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		/// <summary>Applies the current pose; with no poses here, nothing to do.</summary>
		public void Sample()
		{
		}

		/// <summary>Calls the event's function on the object's scripts with the argument each one takes.</summary>
		internal static void Fire(Component owner, AnimationEvent e)
		{
			bool found = false;
			foreach (MonoBehaviour m in owner.gameObject.GetComponents<MonoBehaviour>())
			{
				var method = Engine.Find(m.GetType(), e.functionName);
				if (method == null)
					continue;
				found = true;
				Type p = method.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
				object arg = p == typeof(AnimationEvent) ? e : p == typeof(float) ? e.floatParameter : p == typeof(int) ? e.intParameter
					: p == typeof(string) ? e.stringParameter : null;
				Engine.Call(m, e.functionName, arg, out bool _);
			}
			if (!found)
				Debug.LogError("AnimationEvent '" + e.functionName + "' on " + owner.name + " has no receiver!");
		}

		static void Step()
		{
			foreach (Animation a in SceneParts.Active<Animation>().Where(a => a.enabled))
			{
				foreach (AnimationState s in a.states.Where(s => s.enabled).ToList())
					if (!s.Advance(Time.deltaTime) && s.enabled)
						Stop(s);
				if (a.queued.Count > 0 && !a.isPlaying)
				{
					string next = a.queued[0];
					a.queued.RemoveAt(0);
					a.Play(next);
				}
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public float normalizedTime { get; internal set; }

		/// <summary>A state's name, with or without its layer ("Base.Fly To" or "Fly To").</summary>
		public bool IsName(string name)
		{
			return this.name != null && (this.name == name || "Base." + this.name == name || this.name == "Base." + name);
		}
	}

	/// <summary>A transition out of a controller state: taken once the bool parameter (if any) has the
	/// value and the state's normalized time has reached exitTime (0: at once).</summary>
	[Serializable]
	public class AnimatorTransition
	{
		public string destination;
		public string parameter;
		public bool value = true;
		public float exitTime;
	}

	/// <summary>A state of a controller: its clip's length in seconds, the clip's events and the transitions out.</summary>
	[Serializable]
	public class AnimatorState
	{
		public string name;
		public float length = 1f;
		public AnimationEvent[] events;
		public AnimatorTransition[] transitions;
	}

	/// <summary>An animator controller asset: its states, the first one the entry state.</summary>
	public class RuntimeAnimatorController : Object
	{
		public AnimatorState[] states;
	}

	/// <summary>Keeps its parameters and a current state, whose time runs in seconds (normalized by the state's
	/// length, one second without a controller); with a controller it enters the first state, fires the
	/// state's events as its time passes them and takes the first transition whose conditions hold.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;
		float stateTime;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		static Animator()
		{
			Engine.perFrame.Add(() =>
			{
				foreach (Animator a in SceneParts.Active<Animator>().Where(a => a.enabled))
					a.Step(Time.deltaTime);
			});
		}

		AnimatorState Current
		{
			get
			{
				AnimatorState[] states = runtimeAnimatorController != null ? runtimeAnimatorController.states : null;
				if (states == null || states.Length == 0)
					return null;
				if (state == null)
					Play(states[0].name);
				return states.FirstOrDefault(s => s.name == state);
			}
		}

		void Step(float dt)
		{
			AnimatorState s = Current;
			string entered = state;
			float from = stateTime;
			stateTime += dt;
			if (s == null)
				return;
			foreach (AnimationEvent e in s.events ?? new AnimationEvent[0])
				if ((e.time > from || (from == 0f && e.time == 0f)) && e.time <= stateTime && state == entered)
					Animation.Fire(this, e);
			if (state != entered)
				return;
			float normalized = stateTime / s.length;
			AnimatorTransition next = (s.transitions ?? new AnimatorTransition[0]).FirstOrDefault(t =>
				normalized >= t.exitTime && (string.IsNullOrEmpty(t.parameter) || GetBool(t.parameter) == t.value));
			if (next != null)
				Play(next.destination);
		}

		T Get<T>(string name)
		{
			return parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);
		}

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }

		public void Play(string stateName)
		{
			state = stateName;
			stateTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorState s = Current;
			return new AnimatorStateInfo { name = state, normalizedTime = stateTime / (s != null && s.length > 0f ? s.length : 1f) };
		}
	}

	public partial class Component
	{
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public partial class GameObject
	{
		public Animation animation { get { return GetComponent<Animation>(); } }
	}
}
