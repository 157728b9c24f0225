// Stand-in for PlayMaker's state and transition data (namespace HutongGames.PlayMaker), filled from the scene.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmState
	{
		public string name;
		public FsmMessage[] messages;
	}

	[Serializable]
	public class FsmTransition
	{
		public string fromState;
		public string eventName;
		public string toState;
	}

	// SendMessage(method[, argument]) to target, or to the state machine's own object when target is empty.
	[Serializable]
	public class FsmMessage
	{
		public GameObject target;
		public string method;
		public string argument;
	}
}
