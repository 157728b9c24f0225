// Stand-in for Prime31's FacebookManager: the Facebook plug-in's events, raised on the next frame as the device's answers would come.
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class FacebookManager : MonoBehaviour
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;

	/// <summary>
	/// Unlike Prime31's manager, which is told of answers by messages from the native Android
	/// plug-in, this stub takes them as callbacks queued from FacebookAndroid's code and runs them
	/// in its own Update.
	/// </summary>
	static Queue<Action> answers = new Queue<Action>();
	static FacebookManager pump;

	// Runs the answer on the next frame, from the Update of a hidden manager object.
	internal static void later(Action answer)
	{
		if (pump == null)
		{
			GameObject go = new GameObject("FacebookManager");
			DontDestroyOnLoad(go);
			pump = go.AddComponent<FacebookManager>();
		}
		answers.Enqueue(answer);
	}

	void Update()
	{
		for (int n = answers.Count; n > 0; n--)
			answers.Dequeue()();
	}

	internal static void sessionOpened() { later(() => { if (sessionOpenedEvent != null) sessionOpenedEvent(); }); }
	internal static void loginFailed(P31Error e) { later(() => { if (loginFailedEvent != null) loginFailedEvent(e); }); }
	internal static void reauthorizationSucceeded() { later(() => { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }); }
	internal static void reauthorizationFailed(P31Error e) { later(() => { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(e); }); }
	internal static void dialogCompletedWithUrl(string url) { later(() => { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }); }
	internal static void dialogFailed(P31Error e) { later(() => { if (dialogFailedEvent != null) dialogFailedEvent(e); }); }
}
