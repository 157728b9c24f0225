using UnityEngine;

/// <summary>
/// Scrolls the texture of this object's material along v by speedY per second (the belt band).
/// </summary>
public class uvMover : MonoBehaviour
{
	public float speedY;

	private Vector2 offset = Vector2.zero;

	void Update()
	{
		offset.y = Mathf.Repeat(offset.y + speedY * Time.deltaTime, 1f);
		renderer.material.mainTextureOffset = offset;
	}
}
