/*
 * Forwards UI scale and fade calls through static methods to one shared IGuiAction implementation.
 * The static constructor installs nGuiAction before first use, and SetGuiActionPlugin can swap it
 * at any time.
 */
using UnityEngine;


public class GuiAction
{
	public static IGuiAction guiAction; 

	static GuiAction()
	{
		guiAction = new nGuiAction();
	}

	/// <summary>
	/// Takes effect for every later wrapper call, since each one reads the same static field.
	/// </summary>
	public static void SetGuiActionPlugin(IGuiAction guiActionPlugin)
	{	
		guiAction = guiActionPlugin;
	}

	public static void ScaleDown(GameObject uiObject, float duration)
	{
		guiAction.ScaleDown(uiObject, duration);
	}

	public static void ScaleUp(GameObject uiObject, float duration)
	{
		guiAction.ScaleUp(uiObject, duration);
	}

	public static void FadeOut(GameObject uiObject, float duration)
	{
		guiAction.FadeOut(uiObject, duration);
	}

	public static void FadeIn(GameObject uiObject, float duration)
	{
		guiAction.FadeIn(uiObject, duration);
	}

	public static void FadeTo(GameObject uiObject, float duration, float value)
	{
		guiAction.FadeTo(uiObject, duration, value);
	}

	public static void SetAlpha(GameObject uiObject, float value)
	{
		guiAction.SetAlpha(uiObject, value);
	}
}
