// Stand-in for Unity's GameObject: components, activation, tags and layers, finding, and messages sent by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum PrimitiveType { Sphere = 0 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keepOnLoad, isAsset;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			EngineLoop.Created(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
		/// defined in the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			FillSerialized(c, 0);
			Attach(c);
			if (activeInHierarchy) EngineLoop.Wake(this);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() { Array r = Collect(typeof(T), true, false); return r.Length > 0 ? (T)r.GetValue(0) : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])Collect(typeof(T), true, includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return (Component[])Collect(type, true, false); }

		// The components of a type on this object and below, in an array of that element type.
		Array Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, children, includeInactive, found);
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return a;
		}
		void Collect(Type type, bool children, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c)) found.Add(c);
			if (children) foreach (Transform t in tr) t.gameObject.Collect(type, true, includeInactive, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public void SendMessage(string methodName) { Message(0, methodName, null, false, 0); }
		public void SendMessage(string methodName, object value) { Message(0, methodName, value, true, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(0, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Message(0, methodName, null, false, options); }
		public void BroadcastMessage(string methodName) { Message(1, methodName, null, false, 0); }
		public void BroadcastMessage(string methodName, object parameter) { Message(1, methodName, parameter, true, 0); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Message(1, methodName, parameter, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Message(1, methodName, null, false, options); }
		public void SendMessageUpwards(string methodName) { Message(2, methodName, null, false, 0); }
		public void SendMessageUpwards(string methodName, object value) { Message(2, methodName, value, true, 0); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Message(2, methodName, value, true, options); }

		// mode 0: this object, 1: this object and its children, 2: this object and its parents. Inactive objects get nothing.
		void Message(int mode, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (mode == 1)
				foreach (Component c in (Component[])Collect(typeof(Component), true, false)) received |= EngineLoop.Send(c, method, arg, hasArg);
			else
				for (Transform t = tr; t != null && (mode == 2 || t == tr); t = t.parent)
					if (t.gameObject.activeInHierarchy)
						foreach (Component c in t.gameObject.components.ToArray()) received |= EngineLoop.Send(c, method, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// By name, or by a path "a/b" (from the root if it starts with "/").
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.scene)
			{
				string p = "/" + FullPath(go.tr);
				if (go.activeInHierarchy && (name.StartsWith("/") ? p == name : p.EndsWith("/" + name))) return go;
			}
			return null;
		}
		static string FullPath(Transform t) { return t.parent == null ? t.name : FullPath(t.parent) + "/" + t.name; }

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from the single finders
		/// above, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.scene.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// This stub's primitive gets only a SphereCollider and a base Renderer, while Unity's
		/// sphere gets a MeshFilter, a MeshRenderer and a SphereCollider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<SphereCollider>();
			go.AddComponent(typeof(Renderer));
			return go;
		}
	}
}
