// Stand-in for Unity's Object: the null rule for destroyed objects, names, Instantiate (deep copy of the object tree), Destroy and finding objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
		public static bool operator ==(Object x, Object y) { bool a = x, b = y; return a && b ? ReferenceEquals(x, y) : a == b; }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// Only a root object is kept, as Unity does; the call on a child is ignored.
			if (go && go.transform.parent == null) go.keepOnLoad = true;
		}

		// Marks a loaded prefab (its whole tree) as an asset: it is not part of the scene, gets no lifecycle calls and is not found.
		public static void MarkAsAsset(GameObject go)
		{
			go.isAsset = true;
			EngineLoop.scene.Remove(go);
			foreach (Transform c in go.transform) MarkAsAsset(c.gameObject);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Active scene objects of the type; the array has the element type asked for, as in Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.scene.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return a as Object[] ?? found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Copy(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			EngineLoop.WakeTree(t.gameObject);
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			Object copy = Copy(original);
			GameObject go = copy as GameObject ?? (copy is Component ? ((Component)copy).gameObject : null);
			if (go) EngineLoop.WakeTree(go);
			return copy;
		}

		static Object Copy(Object original)
		{
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.id = ++nextId;
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					foreach (FieldInfo f in Fields(kv.Key.GetType())) f.SetValue(kv.Value, CopyValue(f.GetValue(kv.Key), map, 0));
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			t.SetParent(parent, false);
			t.localPosition = parent == null ? s.position : s.localPosition;
			t.localRotation = parent == null ? s.rotation : s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in s) CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly core = typeof(Object).Assembly;

		// The fields Instantiate copies: Unity's serialized ones (public or [SerializeField], of a serializable type) for the game's
		// classes; all fields for the stand-ins' own classes, whose state is engine-side in Unity.
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] r;
			if (fieldCache.TryGetValue(type, out r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == core || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType)))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		// Unity's serializable types; the stand-ins' own classes count as serializable.
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && (t.Assembly == core
				|| (t.Assembly != typeof(object).Assembly && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))));
		}

		// As Unity's serializer leaves a new component of the game: no serialized string, array, List or plain class field is null.
		internal static void FillSerialized(object o, int depth)
		{
			if (o.GetType().Assembly == core || depth > 7) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
					: t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
				if (v == null) continue;
				if (!t.IsArray && t != typeof(string) && !(v is IList)) FillSerialized(v, depth + 1);
				f.SetValue(o, v);
			}
		}

		// A plain serialized class as Unity's serializer makes one: through its parameterless constructor, or none where it has none.
		internal static object NewPlain(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth));
				return r;
			}
			if (t.IsValueType || depth > 8 || !Serializable(t)) return v;
			object c = NewPlain(t);
			foreach (FieldInfo f in Fields(t)) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
			return c;
		}
	}
}
