using UnityEngine;

/// <summary>
/// The device's level of detail, from 1 (weakest) to 5 (desktop): from the platform and the screen
/// size, lowered when the frame rate measured earlier (PlayerPrefs "aFps") was low.
/// </summary>
public static class lodInfo
{
	static int renderDetail;

	public static void init()
	{
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			renderDetail = 5;
		else if (Screen.width * Screen.height >= 1920 * 1080)
			renderDetail = 4;
		else if (Screen.width * Screen.height >= 1280 * 720)
			renderDetail = 3;
		else
			renderDetail = 2;

		float fps;
		if (PlayerPrefs.HasKey("aFps") && float.TryParse(PlayerPrefs.GetString("aFps"), out fps))
		{
			if (fps < 20f)
				renderDetail -= 2;
			else if (fps < 30f)
				renderDetail -= 1;
		}
		renderDetail = Mathf.Clamp(renderDetail, 1, 5);
	}

	public static int getRenderDetail()
	{
		if (renderDetail == 0)
			init();
		return renderDetail;
	}

	/// <summary>
	/// An index into a per-device array of levelCount entries ordered pc, high, mid, low.
	/// </summary>
	public static int getRenderDetail(int levelCount)
	{
		return Mathf.Clamp(5 - getRenderDetail(), 0, levelCount - 1);
	}

	public static bool isRamBound()
	{
		return getRenderDetail() <= 2;
	}

	public static bool isGrass()
	{
		return getRenderDetail() >= 4;
	}

	public static bool isGlow()
	{
		return getRenderDetail() >= 3;
	}

	/// <summary>
	/// The web view covers the whole screen.
	/// </summary>
	public static Rect getWebViewSize()
	{
		return new Rect(0, 0, Screen.width, Screen.height);
	}
}
