using UnityEngine;

/// <summary>
/// On activate, scales this object up to peakScale times its size and back again over duration
/// seconds.
/// </summary>
public class AutoScale : MonoBehaviour
{
	public float peakScale = 1.5f;
	public float duration = 0.5f;

	private Vector3 baseScale;
	private float time = -1f;

	public void activate()
	{
		if (time < 0f)
		{
			baseScale = transform.localScale;
		}
		time = 0f;
	}

	void Update()
	{
		if (time < 0f)
		{
			return;
		}
		time += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
		transform.localScale = baseScale * Mathf.Lerp(1f, peakScale, Mathf.Sin(t * Mathf.PI));
		if (t >= 1f)
		{
			transform.localScale = baseScale;
			time = -1f;
		}
	}
}
