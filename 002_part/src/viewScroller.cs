using UnityEngine;

/// <summary>
/// Scrolls content vertically by touch drag, within the content height (the union size) less
/// viewHeight. The height comes from setUnionSize, or from the element count and size a ListView
/// broadcasts with setScrollData.
/// </summary>
public class viewScroller : MonoBehaviour
{
	public class scrollerData
	{
		public int elementCount;
		public Vector2 elementSize;
	}

	public Transform content;
	public float viewHeight;
	public float dragFactor = 1f;

	private Vector2 unionSize;
	private Vector3 startPos;
	private float offset;

	void Awake()
	{
		if (content == null)
		{
			content = transform;
		}
		startPos = content.localPosition;
	}

	public void setUnionSize(Vector2 size)
	{
		unionSize = size;
		scrollTo(offset);
	}

	public void setScrollData(scrollerData data)
	{
		setUnionSize(new Vector2(data.elementSize.x, data.elementSize.y * data.elementCount));
	}

	void Update()
	{
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
		{
			scrollTo(offset + Input.touches[0].deltaPosition.y * dragFactor);
		}
	}

	private void scrollTo(float y)
	{
		offset = Mathf.Clamp(y, 0f, Mathf.Max(0f, unionSize.y - viewHeight));
		content.localPosition = startPos + new Vector3(0f, offset, 0f);
	}
}
