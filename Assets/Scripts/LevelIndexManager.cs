using UnityEngine;

/// <summary>
/// The index of the loaded level.
/// </summary>
public static class LevelIndexManager
{
	public static int loadedLevel
	{
		get { return Application.loadedLevel; }
	}
}
