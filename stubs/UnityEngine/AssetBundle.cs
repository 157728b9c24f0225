// Stand-in for Unity's AssetBundle and Caching: a bundle is UTF-8 text, one asset name a line; the cache is kept in memory.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly HashSet<string> names = new HashSet<string>();

		internal AssetBundle(byte[] data)
		{
			foreach (string line in Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n'))
				if (line.Trim().Length > 0)
					names.Add(line.Trim());
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }

		// Frees the bundle: the object is destroyed (assets already loaded from it are not tracked here).
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }

		// A listed asset comes from Assets/Resources; else it is a placeholder: a blank texture, an empty text or an empty prefab.
		public Object Load(string name, Type type)
		{
			if (!names.Contains(name))
				return null;
			Object asset = Resources.Load(name, type);
			if (asset != null)
				return asset;
			if (typeof(Texture).IsAssignableFrom(type))
				return new Texture2D(8, 8) { name = name };
			if (type == typeof(TextAsset))
				return new TextAsset(new byte[0]) { name = name };
			GameObject go = new GameObject(name);
			MarkAsAsset(go);
			return type.IsInstanceOfType(go) ? go : null;
		}
	}

	public static class Caching
	{
		static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

		internal static byte[] Get(string url, int version)
		{
			lock (cache)
			{
				byte[] data;
				return cache.TryGetValue(version + " " + url, out data) ? data : null;
			}
		}

		internal static void Put(string url, int version, byte[] data)
		{
			lock (cache)
				cache[version + " " + url] = data;
		}

		public static bool IsVersionCached(string url, int version) { return Get(url, version) != null; }

		public static bool CleanCache()
		{
			lock (cache)
				cache.Clear();
			return true;
		}
	}
}
