/*
 * Each member acts on one UI object; all but SetAlpha take a duration, and FadeTo and SetAlpha
 * also take a target alpha value.
 */
using UnityEngine;

/// <summary>
/// The UI animations behind GuiAction.
/// </summary>
public interface IGuiAction
{
	void ScaleDown(GameObject uiObject, float duration);
	void ScaleUp(GameObject uiObject, float duration);
	void FadeOut(GameObject uiObject, float duration);
	void FadeIn(GameObject uiObject, float duration);
	void FadeTo(GameObject uiObject, float duration, float value);
	void SetAlpha(GameObject uiObject, float value);
}
