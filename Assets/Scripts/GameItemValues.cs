/*
 * Singleton that turns the inspector list of named float arrays into a dictionary keyed by name
 * when it wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameItemValues : Singleton<GameItemValues> {
	
	public GameItemValue[] enterGameItemValues;
	public Dictionary<string, GameItemValue> gameItemValues = new Dictionary<string, GameItemValue>();
	
	void Awake()
	{
		Init();
	}
	
	public override  void Init()
	{
		// Repeat calls return here, so entries are added only once; a duplicate name makes
		// Dictionary.Add throw.
		if(initialized)
		{ return;	}
		Debug.Log("enterGameItemValues: " + enterGameItemValues.Length);
		foreach (GameItemValue g in enterGameItemValues)
		{
			gameItemValues.Add(g.name, g);
		}
		
		initialized = true;
	}
	
	
	[Serializable]
	public class GameItemValue
	{
		public string name;
		public float[] value;
	}
}
