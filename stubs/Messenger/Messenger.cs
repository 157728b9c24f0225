// Stand-in for the Unity-wiki "Advanced C# Messenger": a global bus of named events with 0, 1 or 3 typed arguments.
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps one combined delegate per event name; adding a listener of another signature throws, and a
/// broadcast calls the listeners only if the name has any.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger
{
	// The listeners of each event name, as one combined delegate; one name carries one signature.
	static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	static void Add(string eventType, Delegate handler)
	{
		Delegate d;
		listeners.TryGetValue(eventType, out d);
		if (d != null && d.GetType() != handler.GetType())
			throw new InvalidOperationException("Messenger: \"" + eventType + "\" has listeners of type " + d.GetType().Name + ", not " + handler.GetType().Name);
		listeners[eventType] = Delegate.Combine(d, handler);
	}

	static void Remove(string eventType, Delegate handler)
	{
		Delegate d;
		// Removing from an unknown name does nothing here, unlike the wiki messenger, which
		// throws.
		if (!listeners.TryGetValue(eventType, out d))
			return;
		d = Delegate.Remove(d, handler);
		if (d == null)
			listeners.Remove(eventType);
		else
			listeners[eventType] = d;
	}

	static T Get<T>(string eventType) where T : class
	{
		Delegate d;
		listeners.TryGetValue(eventType, out d);
		if (d != null && !(d is T))
			throw new InvalidOperationException("Messenger: \"" + eventType + "\" broadcast as " + typeof(T).Name + " but its listeners are " + d.GetType().Name);
		return d as T;
	}

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType)
	{
		Callback c = Get<Callback>(eventType);
		if (c != null)
			c();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Callback<T> c = Get<Callback<T>>(eventType);
		if (c != null)
			c(arg1);
	}

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		Callback<T, U, V> c = Get<Callback<T, U, V>>(eventType);
		if (c != null)
			c(arg1, arg2, arg3);
	}
}
