// Stand-in for Prime31's P31Prefs: a key/value store kept in Unity's PlayerPrefs.
using UnityEngine;

public static class P31Prefs
{
	public static bool hasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static string getString(string key) { return PlayerPrefs.GetString(key); }
	public static void setString(string key, string val) { PlayerPrefs.SetString(key, val); }
	public static void removeObjectForKey(string key) { PlayerPrefs.DeleteKey(key); }

	public static bool synchronize()
	{
		PlayerPrefs.Save();
		return true;
	}
}
