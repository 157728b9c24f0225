/*
 * Builds in Awake a two-level lookup, from list identifier to name to value string, out of the
 * inspector lists. getMapper returns the stored dictionary itself, so a caller's changes are seen
 * by later callers, and an unknown identifier yields a new empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameValueMapper : MonoBehaviour
{

	[System.Serializable]
	public class NameValuePair
	{
		public string name;
		public string values;  
	}
	
	[System.Serializable]
	public class NameValueList
	{
		public string identifier;
		public List<NameValuePair> nameValueCollection = new List<NameValuePair>();
	}

	public NameValueList[] nameValueLists;
	
	Dictionary<string, Dictionary<string,string>> valueMappers = new Dictionary<string, Dictionary<string,string>>();
	
	void Awake()
	{
		foreach (NameValueList nameValueList in nameValueLists)
		{
			Dictionary<string,string> nameValuePairs = new Dictionary<string, string>();
			
			foreach (NameValuePair pair in nameValueList.nameValueCollection)
			{
				// A repeated name or identifier makes Add throw and stops Awake partway through.
				nameValuePairs.Add(pair.name, pair.values);
			}
			
			valueMappers.Add(nameValueList.identifier, nameValuePairs);
		}
		
		DebugManager.cBug(this, "Awake value mappers count: " + valueMappers.Count);
	}
	
	public Dictionary<string,string> getMapper(string identifier)
	{
		DebugManager.cBug(this, "getMapper");
		
		if (valueMappers.ContainsKey(identifier))
		{
			return valueMappers[identifier];
		}
		
		DebugManager.cBug(this, "NONE");
		return new Dictionary<string, string>();
	}
}
