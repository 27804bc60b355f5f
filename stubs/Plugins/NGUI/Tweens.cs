// Stand-in for NGUI 2.x tweens (UITweener, TweenPosition): a value eased over frames, then the finish callbacks.
using System;
using UnityEngine;

/// <summary>
/// Base of the tweens. While enabled it moves a factor from 0 to 1 (or back) over duration
/// seconds after delay, shapes it by method and hands it to OnUpdate. A Once tween that reaches
/// its end disables itself, calls onFinished and sends callWhenFinished (with the tween) to
/// eventReceiver. Time runs unscaled, so a paused game (Time.timeScale 0) still animates its
/// menus.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[NonSerialized]
	public OnFinished onFinished;

	float factor;
	float direction = 1f;
	bool started;
	float startTime;
	float lastTime;

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!started)
		{
			started = true;
			startTime = now + delay;
			lastTime = now;
		}
		float delta = now - lastTime;
		lastTime = now;
		if (now < startTime)
			return;
		// A start that falls inside this frame only counts the part after the delay.
		delta = Mathf.Min(delta, now - startTime);

		factor += duration > 0f ? direction * delta / duration : direction;

		if (style == Style.Loop)
		{
			if (factor > 1f || factor < 0f)
				factor -= (float)Math.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 2f - factor;
				direction = -direction;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				direction = -direction;
			}
		}

		if (style == Style.Once && (direction > 0f ? factor >= 1f : factor <= 0f))
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor, true);
			Finish();
		}
		else
		{
			Sample(factor, false);
		}
	}

	void Finish()
	{
		// Disabled first, so a callback that plays the tween again keeps it running.
		enabled = false;
		if (onFinished != null)
			onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Applies the tween at a linear factor of 0..1, shaped by method.
	/// </summary>
	void Sample(float linearFactor, bool isFinished)
	{
		float f = Mathf.Clamp01(linearFactor);
		const float halfPi = (float)(Math.PI * 0.5);
		switch (method)
		{
		case Method.EaseIn:
			f = 1f - Mathf.Sin(halfPi * (1f - f));
			break;
		case Method.EaseOut:
			f = Mathf.Sin(halfPi * f);
			break;
		case Method.EaseInOut:
			f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
			break;
		}
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Gets (or adds) the tween of type T on go and starts it forward from the beginning.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.started = false;
		comp.factor = 0f;
		comp.direction = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

/// <summary>
/// Moves the object's local position from "from" to "to".
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Starts moving go from where it is now to pos over duration seconds.
	/// </summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}
