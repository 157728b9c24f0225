/*
 * Static name-to-object registry shared by all callers; entries stay until replaced, since nothing
 * here removes them. Getters log through DebugManager and return null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour {

	/// <summary>
	/// Static, so it is not tied to any instance of this component.
	/// </summary>
	private static Dictionary<string, object> objects = new Dictionary<string, object>();
	
	
	/// <summary>
	/// Registering an existing name replaces its object, so the latest call wins.
	/// </summary>
	public static void addObject(string objectName,  object obj)
	{
		if (objects.ContainsKey(objectName) == false)
		{
			objects.Add(objectName, obj);	
		}
		else
		{
			objects[objectName] = obj;
		}
	}
	
	public static object getObject(string objectName)
	{
		if (objects.ContainsKey(objectName))
		{
			return objects[objectName];
		}
		DebugManager.cBug(typeof(ObjectManager), "getObject - no object found with name: "+objectName);
		return null;
	}
	
	/// <summary>
	/// The typed getters cast with as, so a name holding another type returns null without a log.
	/// </summary>
	public static GameObject getGameObject(string objectName)
	{
		if (objects.ContainsKey(objectName))
		{
			return objects[objectName] as GameObject;	
		}
		DebugManager.cBug(typeof(ObjectManager), "getGameObject - no GameObject found with name: "+objectName);
		return null;
	}
	
	public static Component getComponent(string objectName)
	{
		if (objects.ContainsKey(objectName))
		{
			return objects[objectName] as Component;	
		}
		DebugManager.cBug(typeof(ObjectManager), "getComponent - no Component found with name: "+objectName); 
		return null;
	}
	
	public static MonoBehaviour getMonoBehaviour(string objectName)
	{
		if (objects.ContainsKey(objectName))
		{
			return objects[objectName] as MonoBehaviour;	
		}
		DebugManager.cBug(typeof(ObjectManager), "getMonoBehaviour - no MonoBehaviour found with name: "+objectName);
		return null;
	}
}
