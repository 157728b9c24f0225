/*
 * Registers objects in ObjectManager under registerObjectByName when the component wakes; nothing
 * happens when the name is empty.
 */
using UnityEngine;

public class ObjectData : MonoBehaviour
{
	public bool isPrefabRoot;

	public GameObject objectToRegister;

	public Object unityObjectToRegister;

	public string registerObjectByName; 

	public void Awake ()
	{
		
		if (StringExtension.notNullOrEmpty(registerObjectByName))
		{
			if (objectToRegister == null){
				
				objectToRegister = gameObject;
				
			}

			if (objectToRegister != null)
				ObjectManager.addObject(registerObjectByName, objectToRegister);

			// Uses the same name as above, so when set this replaces the GameObject entry.
			if (unityObjectToRegister != null)
			{
				ObjectManager.addObject (registerObjectByName, unityObjectToRegister);
			}
				
		}
	}

}
