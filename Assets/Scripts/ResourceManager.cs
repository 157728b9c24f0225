/*
 * Keeps named integer resources configured in the Inspector, in a dictionary by id, and persists
 * them in the "sval" gCodec table. Init copies enterResources into the dictionary at zero and
 * loads saved values. A GameReset message zeroes and reloads them. Unknown ids log an error and
 * return null or 0, or change nothing. Every change goes through Resource.resourceValue, which
 * clamps at zero and raises resourceChangedEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ResourceManager : Singleton<ResourceManager>
{
	public GameObject resourceGUI;

	/// <summary>
	/// Static, so it fires for a change to any resource, with no id passed.
	/// </summary>
	public static System.Action resourceChangedEvent;

	public bool dontDestroyOnLoad;

	public ResourceManager.Resource[] enterResources;
	Dictionary<string, Resource> resources = new Dictionary<string, Resource>();

	void OnEnable()
	{
		Messenger.AddListener(EventName.GameReset.GameReseted, GameReset);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener(EventName.GameReset.GameReseted, GameReset);
	}

	void GameReset()
	{
		deleteResources();
		loadResources();		
	}

	void Awake()
	{
		Init();		
	}
	
	public override void Init()
	{
		// AwakeBegin runs before the initialized check and so on every Init call, while AwakeEnd
		// runs only on the first.
		DiagnosticManager.AwakeBegin(this);
		if (initialized) return;

		if(dontDestroyOnLoad) DontDestroyOnLoad(this);
		
		foreach(ResourceManager.Resource resource in enterResources)
		{
			resource.resourceValue = 0;
			// A duplicate resourceId in enterResources makes Dictionary.Add throw here.
			resources.Add(resource.resourceId, resource);			
		}
		
		loadResources();
		
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}

	public Resource getResource(string id)
	{
		if(resources.ContainsKey(id))
			return resources[id];
		else
		{
			Debug.LogError("Resource '" + id + "' not found!");
			return null;
		}
	}

	public int getResourceValue(string id)
	{
		if(resources.ContainsKey(id))
			return resources[id].resourceValue;
		else
		{
			Debug.LogError("Resource '" + id + "' not found!");
			return 0;
		}
	}

	/// <summary>
	/// A result below zero is clamped by the setter, e.g. 3 minus 5 gives 0.
	/// </summary>
	public void subResourceValue(string id, int value)
	{
		if(resources.ContainsKey(id))
			resources[id].resourceValue -= value;
		else
			Debug.LogError("Resource '" + id + "' not found!");
	}

	public void addResourceValue(string id, int value)
	{
		if(resources.ContainsKey(id))
			resources[id].resourceValue += value;
		else
			Debug.LogError("Resource '" + id + "' not found!");
	}
	
	public void setResourceValue(string id, int value)
	{
		if(resources.ContainsKey(id))
			resources[id].resourceValue = value;
		else
			Debug.LogError("Resource '" + id + "' not found!");
	}

	public void deleteResources()
	{		
		foreach(Resource resource in resources.Values)
		{
			resource.resourceValue = 0;
		}
	}

	/// <summary>
	/// Saves the current values as a first snapshot only when no table exists or it holds none of
	/// the resource ids; one match is enough to skip saving.
	/// </summary>
	public void loadResources()
	{		
		Hashtable savedTable = gCodec.load("sval");
		bool save = true;
		if(savedTable !=null){
			foreach(Resource resource in resources.Values)
			{
				if(savedTable.ContainsKey(resource.resourceId))
				{
					save = false;
					resource.resourceValue = ((int)savedTable[resource.resourceId]);
				}
			}			
		}		
		if(save) saveResources();
	}
	
	public void saveResources()
	{	
		gCodec.createNewTable();		
		foreach(Resource resource in resources.Values)
		{
			gCodec.addValue(resource.resourceId, resource.resourceValue);
		}	
		gCodec.save("sval");
	}

	void showGUI()
	{
		resourceGUI.SetActive(true);
	}

	void hideGUI()
	{
		resourceGUI.SetActive(false);
	}
	
	[System.Serializable]
	public class ResourceCost
	{
		public string resourceId;
		public int cost;
		public SaveInt eCost = new SaveInt();
	}

	[System.Serializable]
	public class Resource
	{		
		public string resourceId;
		public string resourceName;
		public string resourceTextParser;
		public bool consumeAble;
		
		/// <summary>
		/// The value is kept inside a FakedSaveInt and read and written through its eValue.
		/// </summary>
		private FakedSaveInt _resourceValue = new FakedSaveInt();
		public int resourceValue
		{
			get{
				return _resourceValue.eValue;
			}set{
				// Negative values are stored as 0, and the change event fires even when the value
				// did not change.
				if(value < 0) value = 0;
				_resourceValue.eValue = value;
				if(resourceChangedEvent != null) resourceChangedEvent();
			}
		}
	}
}
