// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition): each frame after its delay a tween
// moves its factor by Time.deltaTime / duration and shows from..to at it; at the end it disables itself
// and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseOut }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool mStarted;
	private float mWait;
	private float mFactor;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Shows the value at f (0 = from, 1 = to).
	/// </summary>
	protected abstract void OnUpdate(float f);

	/// <summary>
	/// The delay is waited once, from the first frame the tween runs.
	/// </summary>
	private void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f)
			{
				return;
			}
			delta = -mWait;
		}
		mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? delta / duration : 1f));
		OnUpdate(method == Method.EaseOut ? Mathf.Sin(mFactor * Mathf.PI * 0.5f) : mFactor);
		if (mFactor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	/// <summary>
	/// Plays on from the current factor.
	/// </summary>
	public void PlayForward()
	{
		enabled = true;
	}

	/// <summary>
	/// Finds or adds the tween on the object and starts it over from factor 0.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.mStarted = false;
		tween.mFactor = 0f;
		tween.duration = duration;
		tween.enabled = true;
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>
	/// The alpha of the object's widget, or else of its panel.
	/// </summary>
	private float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = GetComponent<UIPanel>();
			return widget != null ? widget.alpha : panel != null ? panel.alpha : 1f;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = GetComponent<UIPanel>();
			if (widget != null)
			{
				widget.alpha = value;
			}
			else if (panel != null)
			{
				panel.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float f)
	{
		value = from + (to - from) * f;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}
