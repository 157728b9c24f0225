/*
 * Captures screenshots grouped into folders by id and keeps their file names in memory, up to
 * maxScreenShotCount per folder. captureScreenShotSeries names each file from the folder's current
 * count, passes it to Application.CaptureScreenshot and records it. When the limit is reached, it
 * raises maxImageCountReachedEvent and returns false. The parameterless getScreenShotNames uses
 * the folder set by setCurrentFolder, and deleting only forgets recorded names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ScreenshotManager : Singleton<ScreenshotManager> {
	[SerializeField]
	string screenShotName;
	[SerializeField]
	int maxScreenShotCount = 1;

	string currentFolderId;
	Dictionary<string, List<ScreenShot>> screenShotList;

	void Awake()
	{
		Init();
	}

	public override void Init()
	{
		if(initialized) return;
		initialized = true;
		// The dictionary exists only after Init, which runs from Awake or
		// Singleton.createInstance.
		screenShotList = new Dictionary<string, List<ScreenShot>>();
	}

	public void setCurrentFolder(string folderId)
	{
		currentFolderId = folderId;
	}

	public void deleteAllScreenShots()
	{
		screenShotList.Clear();
	}

	public void deleteScreenShots(string folderId)
	{
		if(screenShotList.ContainsKey(folderId)) 
			screenShotList.Remove(folderId);		
	}

	public string[] getScreenShotNames()
	{
		return getScreenShotNames(currentFolderId);
	}

	/// <summary>
	/// Returns null rather than an empty array for a folder with no captures.
	/// </summary>
	public string[] getScreenShotNames(string folderId)
	{
		if(screenShotList.ContainsKey(folderId))
		{
			List<ScreenShot> shots = screenShotList[folderId];
			string[] names = new string[shots.Count];

			for(int c=0; c<shots.Count; c++)
			{
				names[c] = shots[c].name;
			}

			return names;
		} else
		{
			return null;
		}
	}

	public bool captureScreenShotSeries(string folderId)
	{
		int screenShotCount = 0;
		if(screenShotList.ContainsKey(folderId))
		{
			screenShotCount = screenShotList[folderId].Count;
		}
		if(screenShotCount >= maxScreenShotCount)
		{
			if(maxImageCountReachedEvent != null) maxImageCountReachedEvent();
			return false;
		}

		// E.g. folder "a", screenShotName "shot" and two earlier captures give "a_shot_2.png".
		string localScreenShotName = folderId + "_" + screenShotName + "_" + screenShotCount + ".png";
		Application.CaptureScreenshot(localScreenShotName);
		ScreenShot shot = new ScreenShot();
		shot.name = localScreenShotName;

		if(screenShotList.ContainsKey(folderId))
		{
			screenShotList[folderId].Add(shot);
		}else
		{
			List<ScreenShot> shotList = new List<ScreenShot>();
			screenShotList.Add(folderId, shotList);
			screenShotList[folderId].Add(shot);
		}
		
		return true;
	}

	public static System.Action capturingScreenShotEvent;
	public static System.Action maxImageCountReachedEvent;

	struct ScreenShot
	{
		public string name;
	}
}
