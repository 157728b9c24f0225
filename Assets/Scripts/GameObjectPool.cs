using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps instances of prefab under this object. getNextObject hands out an inactive one, or a new
/// one when all are in use, so the pool grows as needed. An object is free again once it is
/// deactivated; destroyed ones are dropped.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	public GameObject prefab;
	public int startCount = 5;

	private List<GameObject> objects = new List<GameObject>();

	void Awake()
	{
		for (int i = 0; i < startCount; i++)
		{
			objects.Add(createObject());
		}
	}

	/// <summary>
	/// The object comes back active, so it counts as in use until its holder deactivates it.
	/// </summary>
	public GameObject getNextObject()
	{
		objects.RemoveAll(o => o == null);
		GameObject next = objects.Find(o => !o.activeSelf);
		if (next == null)
		{
			next = createObject();
			objects.Add(next);
		}
		next.SetActive(true);
		return next;
	}

	private GameObject createObject()
	{
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = transform;
		go.SetActive(false);
		return go;
	}
}
