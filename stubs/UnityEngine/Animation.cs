// Stand-in for Unity's Animation and AnimationState: named clips with a length that play on game time and fire their events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();
		bool started;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		// Defines a clip (the scene loader's way in); the first clip is the default one.
		public AnimationState AddClip(string name, float length = 1f)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				state = new AnimationState { name = name };
				states.Add(state);
			}
			state.length = length;
			return state;
		}

		// An event of a clip: at that time of play the function is sent to this object as a message.
		public void AddEvent(string clip, float time, string function, object arg = null)
		{
			(this[clip] ?? AddClip(clip)).events.Add(new AnimationState.Event { time = time, function = function, arg = arg });
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		// Stops the other clips; a clip already playing goes on without rewinding, as in Unity.
		public bool Play(string animation)
		{
			started = true;
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
				if (s != state)
					s.Rewind();
			if (!state.enabled)
			{
				state.enabled = true;
				state.fresh = true;
			}
			return true;
		}

		public void Stop()
		{
			started = true;
			foreach (AnimationState s in states)
				s.Rewind();
		}

		void OnEnable()
		{
			if (!started && playAutomatically)
				Play();
		}

		void Update()
		{
			OnEnable();
			foreach (AnimationState state in states.ToArray())
			{
				if (!state.enabled)
					continue;
				float from = state.time;
				state.time = Mathf.Min(state.time + Time.deltaTime * state.speed, state.length);
				foreach (AnimationState.Event e in state.events.ToArray())
				{
					if ((e.time > from || (state.fresh && e.time >= from)) && e.time <= state.time && state.enabled && this)
					{
						if (e.arg == null)
							gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
						else
							gameObject.SendMessage(e.function, e.arg, SendMessageOptions.DontRequireReceiver);
					}
				}
				state.fresh = false;
				if (state.time >= state.length)
					state.Rewind();
			}
		}
	}

	// Serializable, so Instantiate gives the copy its own states; the events are shared, they never change.
	[Serializable]
	public class AnimationState
	{
		internal class Event { public float time; public string function; public object arg; }

		[SerializeField] internal List<Event> events = new List<Event>();
		internal bool fresh;
		public string name;
		public float length;
		public float speed = 1f;
		public float time;
		public bool enabled;

		internal void Rewind()
		{
			enabled = false;
			time = 0f;
		}
	}
}
