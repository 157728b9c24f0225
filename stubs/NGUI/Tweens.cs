// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale), run on Time.deltaTime.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;			// progress, 0 at from, 1 at to
	float mDirection = 1f;	// 1 forward, -1 reverse
	float mWaited;			// time since the start, the delay included

	protected void Update()
	{
		mWaited += Time.deltaTime;
		if (mWaited < delay)
			return;

		mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : mDirection;
		bool finished = false;

		if (style == Style.Loop)
			mFactor -= (float)System.Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		else if (style == Style.Once)
			finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;

		mFactor = Mathf.Clamp(mFactor, 0f, 1f);
		Sample(mFactor);

		if (finished)
		{
			// Disabled before the receiver runs, so the receiver may start this tween again.
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Sample(float f)
	{
		if (method == Method.EaseIn)
			f = f * f;
		else if (method == Method.EaseOut)
			f = f * (2f - f);
		else if (method == Method.EaseInOut)
			f = f * f * (3f - 2f * f);
		OnUpdate(f);
	}

	/// <summary>
	/// Applies the value at f (0 = from, 1 = to).
	/// </summary>
	protected abstract void OnUpdate(float f);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Back to from, the delay counting again, ready to play forward.
	/// </summary>
	public void ResetToBeginning()
	{
		mFactor = 0f;
		mDirection = 1f;
		mWaited = 0f;
		Sample(0f);
	}

	/// <summary>
	/// Adds T to go or reuses the one there, and starts it forward as a single run over duration.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null)
			t = go.AddComponent<T>();
		t.duration = duration;
		t.style = Style.Once;
		t.mFactor = 0f;
		t.mDirection = 1f;
		t.mWaited = 0f;
		t.enabled = true;
		return t;
	}
}

/// <summary>
/// Tweens the alpha of the widget on its object.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.alpha = from + (to - from) * f;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		t.from = w != null ? w.alpha : 1f;
		t.to = alpha;
		return t;
	}
}

/// <summary>
/// Tweens the colour of the widget on its object.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.color = Color.Lerp(from, to, f);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor t = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		t.from = w != null ? w.color : Color.white;
		t.to = color;
		return t;
	}
}

/// <summary>
/// Tweens transform.localPosition.
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from + (to - from) * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

/// <summary>
/// Tweens transform.localScale.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f)
	{
		transform.localScale = from + (to - from) * f;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = go.transform.localScale;
		t.to = scale;
		return t;
	}
}
