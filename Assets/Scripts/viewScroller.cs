using UnityEngine;

/// <summary>
/// Scrolls content vertically by touch drag or by one element (step), within the content height
/// (the union size) less viewHeight. The height comes from setUnionSize, or from the element count
/// and size a ListView broadcasts with setScrollData.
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
	public float step;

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
		step = data.elementSize.y;
		setUnionSize(new Vector2(data.elementSize.x, data.elementSize.y * data.elementCount));
	}

	/// <summary>
	/// One element back or on (ShopManager's prevItem/nextItem), wrapping at both ends as the shop's item index does.
	/// </summary>
	public void scrollUp()
	{
		scrollTo(offset <= 0f ? float.MaxValue : offset - step);
	}

	public void scrollDown()
	{
		scrollTo(offset >= Mathf.Max(0f, unionSize.y - viewHeight) ? 0f : offset + step);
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
