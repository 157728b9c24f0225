using UnityEngine;

/// <summary>
/// Device-level helpers: internet reachability, platform, the activity spinner, web pages and
/// level loading.
/// </summary>
public class cGlobals : Singleton<cGlobals>
{
	/// <summary>
	/// True while the activity spinner (the busy indicator over the game) is shown.
	/// </summary>
	public static bool activityViewShown;

	public static bool isInternetReachable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static bool isPlatformEditor()
	{
		return Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;
	}

	public static void showActivityView()
	{
		activityViewShown = true;
	}

	public static void hideActivityView()
	{
		activityViewShown = false;
	}

	public static void showWebPage(string url)
	{
		Application.OpenURL(url);
	}

	public void loadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public void reloadLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
