// Stand-in for the HUD Text add-on of NGUI: HUDText (floating texts) and UIFollowTarget.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the texts added to it: each shows for its stay duration, then fades out over fadeDuration and is dropped.
/// </summary>
public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;		// its alpha falls while the text fades
		public float timeLeft;	// seconds until it is dropped
		internal float alpha;	// alpha as added
	}

	public float fadeDuration = 1f;

	List<Entry> mList;

	/// <summary>
	/// The texts shown now, oldest first; their colour's alpha falls while they fade.
	/// </summary>
	public IList<Entry> entries { get { return mList.AsReadOnly(); } }

	protected void Awake()
	{
		mList = new List<Entry>();	// each copy of a prefab starts with its own empty list
	}

	public void Add(object obj, Color c, float stayDuration)
	{
		mList.Add(new Entry { text = obj == null ? "" : obj.ToString(), color = c, timeLeft = stayDuration + fadeDuration, alpha = c.a });
	}

	protected void Update()
	{
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			e.timeLeft -= Time.deltaTime;
			if (e.timeLeft <= 0f)
				mList.RemoveAt(i);
			else if (e.timeLeft < fadeDuration)
				e.color.a = e.alpha * e.timeLeft / fadeDuration;
		}
	}
}

/// <summary>
/// Each frame puts its object where target appears: seen through gameCamera, placed through uiCamera.
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	protected void Update()
	{
		if (target == null || gameCamera == null || uiCamera == null)
			return;
		Vector3 p = uiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(target.position));
		transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}
