using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of dots under a paged view: createIndicator makes one copy of dotPrefab per page, spaced
/// by dotOffset and centred on this object; setActiveDot tints the current one activeColor and
/// the others inactiveColor.
/// </summary>
public class DotIndicator : MonoBehaviour
{
	public GameObject dotPrefab;
	public Vector3 dotOffset = new Vector3(20f, 0f, 0f);
	public Color activeColor = Color.white;
	public Color inactiveColor = new Color(1f, 1f, 1f, 0.4f);

	private List<GameObject> dots = new List<GameObject>();
	private int activeDot;

	public void createIndicator(int count)
	{
		foreach (GameObject dot in dots)
		{
			Destroy(dot);
		}
		dots.Clear();
		Vector3 start = dotOffset * (-(count - 1) * 0.5f);
		for (int i = 0; i < count; i++)
		{
			GameObject dot = Instantiate(dotPrefab) as GameObject;
			dot.transform.parent = transform;
			dot.transform.localPosition = start + dotOffset * i;
			dot.transform.localScale = dotPrefab.transform.localScale;
			dots.Add(dot);
		}
		setActiveDot(activeDot);
	}

	public void setActiveDot(int index)
	{
		activeDot = index;
		for (int i = 0; i < dots.Count; i++)
		{
			UIWidget widget = dots[i].GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = i == index ? activeColor : inactiveColor;
			}
		}
	}
}
