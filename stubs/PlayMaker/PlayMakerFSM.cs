// Stand-in for PlayMaker's PlayMakerFSM: a state machine wired in the scene; an event moves it to a state, which sends its messages.
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	// Scene data: the state entered at Start (none if empty), the states and the transitions.
	public string startState;
	public FsmState[] states;
	public FsmTransition[] transitions;

	public string ActiveStateName { get; private set; }

	void Start()
	{
		if (!string.IsNullOrEmpty(startState))
			Enter(startState);
	}

	// Takes the first transition for the event from the current state (or from any state when its
	// fromState is empty); an event the current state does not handle is ignored.
	public void SendEvent(string eventName)
	{
		if (transitions == null)
			return;
		foreach (FsmTransition t in transitions)
		{
			if (t.eventName == eventName && (string.IsNullOrEmpty(t.fromState) || t.fromState == ActiveStateName))
			{
				Enter(t.toState);
				return;
			}
		}
	}

	void Enter(string stateName)
	{
		ActiveStateName = stateName;
		if (states == null)
			return;
		foreach (FsmState s in states)
		{
			if (s.name != stateName || s.messages == null)
				continue;
			foreach (FsmMessage m in s.messages)
			{
				GameObject target = m.target != null ? m.target : gameObject;
				if (string.IsNullOrEmpty(m.argument))
					target.SendMessage(m.method);
				else
					target.SendMessage(m.method, m.argument);
			}
		}
	}
}
