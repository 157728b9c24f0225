// Stand-in for NGUI's UIPanel, UIRoot, UIFont, UIInput, UIToggle and UIGrid.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the panel's draw calls; nothing is drawn here.
	/// </summary>
	public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIFont : MonoBehaviour { }

public class UIInput : MonoBehaviour { }

public class UIToggle : MonoBehaviour
{
	[SerializeField] protected bool mValue;

	public bool value { get { return mValue; } set { mValue = value; } }
}

/// <summary>
/// Lays out its active children in rows of maxPerLine (0: one row), cellWidth apart, rows cellHeight down.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;

	protected void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf)
				children.Add(t);
		if (sorted)
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0;
		foreach (Transform t in children)
		{
			t.localPosition = new Vector3(cellWidth * x, -y * cellHeight, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}
