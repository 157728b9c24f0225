// Stand-in for Unity's player loop: lifecycle messages, coroutines, destruction and level loads, one fixed-step frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static int loading;
		internal static string pendingLevel;

		// Destroys everything (OnDisable and OnDestroy run, as when a game quits) and clears the engine's state, as a fresh start.
		public static void Reset()
		{
			loading = 0;
			foreach (GameObject go in scene.ToArray()) if (!go.destroyed && !go.isAsset && go.transform.parent == null) Kill(go);
			foreach (GameObject go in scene) MarkDead(go);
			scene.Clear();
			routines.Clear();
			doomed.Clear();
			deferred.Clear();
			loading = 0;
			pendingLevel = null;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Random.InitState(0);
		}

		static void MarkDead(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		// Scene loading: objects created between BeginLoad and EndLoad are woken (Awake, OnEnable) only at the outermost EndLoad, in
		// creation order. A prefab loader builds its prefab the same way and marks it with Object.MarkAsAsset before EndLoad.
		public static void BeginLoad() { loading++; }
		public static void EndLoad()
		{
			if (--loading > 0) return;
			loading = 0;
			GameObject[] created = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in created) if (!go.destroyed && go.activeInHierarchy) Wake(go);
		}

		internal static void Created(GameObject go)
		{
			scene.Add(go);
			if (loading > 0) deferred.Add(go);
		}

		// Every object of the scene, active or not (for the player's look-ups by name).
		public static GameObject[] AllObjects() { return scene.FindAll(g => !g.destroyed && !g.isAsset).ToArray(); }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		// One frame in Unity's order.
		public static void Frame()
		{
			foreach (Behaviour b in Behaviours())
				if (b.enabledCalled && !b.startCalled && !b.destroyed)
				{
					b.startCalled = true;
					IEnumerator e = Call(b, "Start", null, false) as IEnumerator;
					if (e != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, e, null);
				}
			Run("FixedUpdate");
			Physics.UpdateTriggers();
			Run("Update");
			Resume(false);
			Run("LateUpdate");
			Run("OnGUI");
			Resume(true);
			Predicate<KeyValuePair<Object, double>> due = d => Time.t >= d.Value - 1e-6;
			KeyValuePair<Object, double>[] now = doomed.FindAll(due).ToArray();
			doomed.RemoveAll(due);
			foreach (KeyValuePair<Object, double> d in now) DestroyNow(d.Key);
			if (pendingLevel != null) LoadLevelNow();
			Input.EndFrame();
			Time.Advance();
		}

		// Sends a message (with an argument unless it is null) to every behaviour on an active object, e.g. OnApplicationPause.
		public static void SendToAll(string method, object arg)
		{
			foreach (Behaviour b in Behaviours()) if (!b.destroyed) Call(b, method, arg, arg != null);
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Behaviour && ((Behaviour)c).awoken) list.Add((Behaviour)c);
			return list;
		}

		static void Run(string method)
		{
			foreach (Behaviour b in Behaviours())
				if (b.startCalled && b.enabledCalled && !b.destroyed)
				{
					MethodInfo m = Method(b.GetType(), method, null, false);
					if (m != null) Invoke(b, m, null);
				}
		}

		// Awake and OnEnable for the behaviours of an active object, as soon as it is active (deferred while a scene loads).
		internal static void Wake(GameObject go)
		{
			if (loading > 0 || go.isAsset) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null, false);
				}
				if (b.enabledFlag && !b.enabledCalled && !b.destroyed && go.activeInHierarchy)
				{
					b.enabledCalled = true;
					Call(b, "OnEnable", null, false);
				}
			}
		}

		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			Wake(go);
			foreach (Transform t in go.transform) WakeTree(t.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (nowActive) WakeTree(go);
			else Disable(go);
		}

		// OnDisable, and coroutines stop, for an object and its children that were active.
		static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enabledCalled)
				{
					b.enabledCalled = false;
					Call(b, "OnDisable", null, false);
				}
			}
			foreach (Coroutine r in routines) if (r.owner.go == go) r.done = true;
			foreach (Transform t in go.transform) if (t.gameObject.active) Disable(t.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading > 0 || b.go == null || b.go.isAsset || !b.go.activeInHierarchy) return;
			if (b.enabledFlag) Wake(b.go);
			else if (b.enabledCalled)
			{
				b.enabledCalled = false;
				Call(b, "OnDisable", null, false);
			}
		}

		internal static void QueueDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, Time.t + t)); }

		// OnDisable and OnDestroy, then the object is gone (null); a GameObject takes its children and components with it.
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				Transform p = go.transform.parent;
				Kill(go);
				if (p != null) p.children.Remove(go.transform);
				scene.RemoveAll(g => g.destroyed);
			}
			else if (comp is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (comp != null)
			{
				Retire(comp);
				comp.go.components.Remove(comp);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Retire(c);
			foreach (Transform t in go.transform) Kill(t.gameObject);
			go.destroyed = true;
		}

		static void Retire(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledCalled)
			{
				b.enabledCalled = false;
				Call(b, "OnDisable", null, false);
			}
			if (b != null && b.awoken) Call(b, "OnDestroy", null, false);
			c.destroyed = true;
		}

		// The end-of-frame part of Application.LoadLevel.
		static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
			StartLevel(level);
			SendToAll("OnLevelWasLoaded", Application.loadedLevel);
		}

		// Loads a scene at once through Application.sceneLoader and makes it the loaded level (for the first scene; no OnLevelWasLoaded).
		public static void StartLevel(string name)
		{
			Application.loadedLevelName = name;
			Application.loadedLevel = Application.levelNames.IndexOf(name);
			if (Application.sceneLoader != null) Application.sceneLoader(name);
		}

		// Coroutines: the first step runs at once; then each frame after Update (or at the end of the frame for WaitForEndOfFrame).
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, owner) && (method == null || c.method == method)) c.done = true;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || (!endOfFrame && c.lastFrame == Time.frameCount)) continue;
				if (!c.owner || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				object w = c.wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame : !(w is WaitForEndOfFrame) && (w is WaitForSeconds ? Time.t >= c.until - 1e-6 :
					w is Coroutine ? ((Coroutine)w).done : w is WWW ? ((WWW)w).isDone : w is AsyncOperation ? ((AsyncOperation)w).isDone : true);
				if (ready) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				foreach (Coroutine w in routines.ToArray()) if (w.wait == c && !w.done && w.owner) Step(w);
				return;
			}
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
			c.wait = y;
		}

		// Messages by name, to methods of any visibility, with no or one argument.
		sealed class Handlers
		{
			internal MethodInfo none;
			internal MethodInfo[] one;
		}
		static readonly Dictionary<(Type, string), Handlers> cache = new Dictionary<(Type, string), Handlers>();

		static MethodInfo Method(Type type, string name, object arg, bool hasArg)
		{
			Handlers h;
			if (!cache.TryGetValue((type, name), out h))
			{
				h = new Handlers();
				List<MethodInfo> one = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n == 0 && h.none == null) h.none = m;
						else if (n == 1) one.Add(m);
					}
				h.one = one.ToArray();
				cache[(type, name)] = h;
			}
			if (hasArg)
				foreach (MethodInfo m in h.one)
				{
					Type p = m.GetParameters()[0].ParameterType;
					if (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)) return m;
				}
			return h.none;
		}

		static object Invoke(object target, MethodInfo m, object arg)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static object Call(object target, string method, object arg, bool hasArg)
		{
			MethodInfo m = Method(target.GetType(), method, arg, hasArg);
			return m == null ? null : Invoke(target, m, arg);
		}

		internal static bool Send(Component target, string method, object arg, bool hasArg)
		{
			MethodInfo m = Method(target.GetType(), method, arg, hasArg);
			if (m == null) return false;
			// A message to a coroutine method starts it, as in Unity (e.g. NGUI's OnPress/OnSelect as IEnumerator).
			IEnumerator e = Invoke(target, m, arg) as IEnumerator;
			if (e != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, e, null);
			return true;
		}
	}
}
