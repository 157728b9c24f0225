/*
 * Maps inspector-configured names to GameObjectPool instances at Awake. ShowPoolObject takes the
 * next object from the named pool, places and activates it, and replays its particle system if it
 * has one. Unknown names are logged and return null, as does a pool that hands back null.
 */
using UnityEngine;
using System.Collections.Generic;

public class InductionObjectPool : Singleton<InductionObjectPool> 
{	
	public PoolObjects[] poolObjects;
	
	private Dictionary<string, GameObjectPool> poolObjectDict = new Dictionary<string, GameObjectPool>();
	
	//  Init
	void Awake()
	{
		foreach(PoolObjects pool in poolObjects)
		{
			// A duplicate pool name makes Dictionary.Add throw.
			poolObjectDict.Add(pool.name,pool.pool);
		}
	}
	
	public GameObject ShowPoolObject(string name, Vector3 position)
	{
		if(!poolObjectDict.ContainsKey(name))
		{
			DebugManager.cBug(this, "ShowPoolObject: No pool object found with name '"+name+"'");
			return null;
		}
		
		GameObjectPool pool = poolObjectDict[name];
		
		GameObject newGO = pool.getNextObject();

		if(newGO != null)
		{
			newGO.transform.position = position;
			newGO.SetActive(true);
			
			ParticleSystem ps = newGO.GetComponent<ParticleSystem>();
			
			if(ps != null)
			{
				ps.Play(true);
			}
			
			return newGO;
		}
		
		return null;
	}
	
	[System.Serializable]
	public class PoolObjects
	{
		public string name;
		public GameObjectPool pool;
	}
}
