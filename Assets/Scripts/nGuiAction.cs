using UnityEngine;

public class nGuiAction : IGuiAction 
{

	public void ScaleDown(GameObject uiObject, float duration)
	{
		// Shrinks to zero scale. ScaleUp always returns to one, not to any earlier scale.
		TweenScale.Begin(uiObject, duration, Vector3.zero);
	}
	
	public void ScaleUp(GameObject uiObject, float duration)
	{
		TweenScale.Begin(uiObject, duration, Vector3.one);
	} 

	public void FadeOut(GameObject uiObject, float duration)
	{
		// Only objects with a UIWidget are tweened. Others are still walked so their child widgets
		// fade too.
		if(uiObject.GetComponent<UIWidget>() != null)
		{
			TweenAlpha.Begin(uiObject, duration, 0f);
		}

		// run this suff for every child object
		foreach (Transform subObject in uiObject.transform)
    	{
			FadeOut(subObject.gameObject, duration);
    	}
	}

	public void FadeIn(GameObject uiObject, float duration)
	{
		if(uiObject.GetComponent<UIWidget>() != null)
		{
			TweenAlpha.Begin(uiObject, duration, 1f);
		}

		// run this suff for every child object
		foreach (Transform subObject in uiObject.transform)
    	{
			FadeIn(subObject.gameObject, duration);
    	} 
	}

	/// <summary>
	/// Every widget in the hierarchy gets the same target alpha and duration, whatever its current
	/// alpha.
	/// </summary>
	public void FadeTo(GameObject uiObject, float duration, float value)
	{
		if(uiObject.GetComponent<UIWidget>() != null)
		{
			TweenAlpha.Begin(uiObject, duration, value);
		}

		// run this suff for every child object
		foreach (Transform subObject in uiObject.transform)
    	{
			FadeTo(subObject.gameObject, duration, value);
    	} 
	}

	public void SetAlpha(GameObject uiObject, float value)
	{
		// catches the case that the transition was previously finished
		uiObject.RemoveComponent<TweenAlpha>();

		UIWidget uiWidget = uiObject.GetComponent<UIWidget>();
		if(uiWidget != null)
		{
			uiWidget.alpha = value;
		}
		
		// run this suff for every child object
		foreach (Transform subObject in uiObject.transform)
    	{
			SetAlpha(subObject.gameObject, value);
    	} 
	}
}
