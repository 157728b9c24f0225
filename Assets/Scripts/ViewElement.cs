using UnityEngine;

/// <summary>
/// One element a ListView created: its widget, the content shown, its id, and where it moves to.
/// </summary>
public class ViewElement
{
	public GameObject widget;
	public object content;
	public string id;
	public bool positionLoop;
	public Vector3 targetPosition;
}
