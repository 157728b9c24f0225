using UnityEngine;

/// <summary>
/// Fades objectToFade (this object when unset) from fromAlpha to a target alpha over duration
/// seconds: the alpha of its NGUI widget, else of its renderer's material colour. activate fades
/// to toAlpha, fadeTo to the given alpha.
/// </summary>
public class AutoFade : MonoBehaviour
{
	public GameObject objectToFade;
	public float duration = 0.5f;
	public float fromAlpha = 1f;
	public float toAlpha = 0f;

	private float targetAlpha;
	private float time = -1f;

	void Awake()
	{
		if (objectToFade == null)
		{
			objectToFade = gameObject;
		}
	}

	public void activate()
	{
		fadeTo(toAlpha);
	}

	public void fadeTo(float alpha)
	{
		targetAlpha = alpha;
		time = 0f;
		setAlpha(fromAlpha);
	}

	void Update()
	{
		if (time < 0f)
		{
			return;
		}
		time += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
		setAlpha(Mathf.Lerp(fromAlpha, targetAlpha, t));
		if (t >= 1f)
		{
			time = -1f;
		}
	}

	private void setAlpha(float alpha)
	{
		UIWidget widget = objectToFade.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = alpha;
		}
		else if (objectToFade.renderer != null)
		{
			Color c = objectToFade.renderer.material.color;
			c.a = alpha;
			objectToFade.renderer.material.color = c;
		}
	}
}
