/*
 * Gives each manager type one lazily found or created instance. The instance getter first looks
 * for an existing component in the scene. Failing that, it instantiates a prefab from
 * Resources/managers/<type name>, or adds the component to a new empty GameObject. It then calls
 * Init, which subclasses also call from Awake, so overrides guard with the initialized flag.
 */
using System.Xml.Serialization;
using UnityEngine;


public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	static T _instance;
	protected bool initialized;

	public static T instance
	{
		get
		{
			if (_instance == null) 
				createInstance();
			return _instance;			
		}
	}

	public static void createInstance()
	{
		// A component already in a scene takes precedence over the prefab.
		_instance = (T) FindObjectOfType(typeof(T));
		if(_instance == null)
		{
			GameObject prefab = Resources.Load("managers/" + typeof(T).ToString()) as GameObject;
			if(prefab != null)
			{
				GameObject newObject = Instantiate(prefab) as GameObject;
				newObject.name = typeof(T).ToString();
				_instance = newObject.GetComponent<T>();
			}else
			{
				GameObject newObject = new GameObject(typeof(T).ToString());
				_instance = newObject.AddComponent<T>();
			}
		}
		if(_instance){
			// A newly instantiated object may already have run Init from its Awake; the
			// subclasses' initialized check makes this second call return early.
			_instance.Init();
		}
		else Debug.LogError("Singleton creation of " + typeof(T).ToString() + " failed!");
	}

	public  virtual void Init() { }
}
