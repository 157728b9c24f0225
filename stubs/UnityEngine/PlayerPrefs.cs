// Stand-in for Unity's PlayerPrefs: ints and strings kept in a plain text file, one "key<TAB>type<TAB>value" a line.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string file;

		// Default: <persistentDataPath>/PlayerPrefs.txt.
		public static string filePath
		{
			get { return file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
			set { file = value; prefs = null; }
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(filePath))
					foreach (string line in File.ReadAllLines(filePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string v = Unescape(p[2]);
						prefs[Unescape(p[0])] = p[1] == "i" ? int.Parse(v) : (object)v;
					}
				return prefs;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }

		/// <summary>
		/// Every change is written to the file at once, unlike Unity, which writes on Save or on
		/// quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Prefs)
				sb.Append(Escape(p.Key)).Append('\t').Append(p.Value is int ? "i" : "s").Append('\t').Append(Escape(p.Value.ToString())).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
			File.WriteAllText(filePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		// The cache is dropped; the file is read again on first use.
		internal static void Reset() { prefs = null; }
	}
}
