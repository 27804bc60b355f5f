// Stand-in for NGUI 2.x tweens (UITweener, TweenPosition): a value eased over frames, then the finish callbacks.
using System;
using UnityEngine;

/// <summary>
/// Base of the tweens. While enabled it moves a factor from 0 to 1 over duration seconds, shapes
/// it by method and hands it to OnUpdate. At the end it disables itself, calls onFinished and
/// sends callWhenFinished (with the tween) to eventReceiver. Time runs unscaled, so a paused game
/// (Time.timeScale 0) still animates its menus.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseOut,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[NonSerialized]
	public OnFinished onFinished;

	float factor;
	bool started;
	float lastTime;

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!started)
		{
			started = true;
			lastTime = now;
		}
		float delta = now - lastTime;
		lastTime = now;

		factor += duration > 0f ? delta / duration : 1f;

		if (factor >= 1f)
		{
			factor = 1f;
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
		if (method == Method.EaseOut)
			f = Mathf.Sin((float)(Math.PI * 0.5) * f);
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
		comp.duration = duration;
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
