// Stand-in for Unity's Resources and TextAsset: assets read from Assets/Resources; prefabs through a loader set by the scene loader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes; }
		// UTF-8, without a byte order mark.
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		// Builds a prefab asset from "<path>.prefab" (the resource path without extension).
		public static Func<string, Object> prefabLoader;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				Object o = Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) ? LoadFile(f) : null;
				if (systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		// Every asset in the folder and below, sorted by path.
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
				{
					Object o = LoadFile(f);
					if (systemTypeInstance.IsInstanceOfType(o)) list.Add(o);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Unloads nothing and is already done; cached assets stay in the cache.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static Object LoadFile(string file)
		{
			Object o;
			if (cache.TryGetValue(file, out o)) return o;
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".prefab")
			{
				if (prefabLoader == null) return null;
				string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
				o = prefabLoader(rel.Substring(0, rel.Length - ext.Length));
			}
			else if (Array.IndexOf(new[] { ".txt", ".xml", ".json", ".bytes", ".csv" }, ext) >= 0) o = new TextAsset(File.ReadAllBytes(file));
			else if (ext == ".png" || ext == ".jpg")
			{
				// The size from a PNG header; anything else is 1x1.
				byte[] b = File.ReadAllBytes(file);
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				// JPEG files get width and height 1 here, unlike Unity, which reads the image's
				// real size.
				o = new Texture2D(png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 1, png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 1);
			}
			else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") o = new AudioClip();
			else return null;
			if (o != null) o.name = name;
			return cache[file] = o;
		}

		internal static void Reset() { cache.Clear(); }
	}
}
