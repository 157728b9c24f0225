/*
 * Snapshots a transform's local position, scale and rotation when the component wakes, so the
 * Reset methods can later restore any one of them or all three.
 */
using UnityEngine;


public class BaseData : MonoBehaviour
{
	public Vector3 BaseLocalPosition
	{
		get;
		set;
	}
	public Vector3 BaseLocalScale
	{
		get;
		set;
	}
	public Quaternion BaseLocalRotation
	{
		get;
		set;
	}

	/// <summary>
	/// Runs before Start, so any change made in Start or later is what the Reset methods undo.
	/// </summary>
	void Awake()
	{
		BaseLocalPosition = transform.localPosition;
		BaseLocalScale    = transform.localScale;
		BaseLocalRotation = transform.localRotation;
	}
	public void ResetPosition()
	{
		transform.localPosition = BaseLocalPosition;
	}
	public void ResetRotation()
	{
		transform.localRotation = BaseLocalRotation;
	}
	public void ResetScale()
	{
		transform.localScale = BaseLocalScale;
	}
	public void ResetTransform()
	{
		transform.localPosition = BaseLocalPosition;
		transform.localRotation = BaseLocalRotation;
		transform.localScale    = BaseLocalScale;
	}
}
