/*
 * Tweens a UIAnchor's relativeOffset from one offset to another. Begin sets an EaseOut curve and a
 * TransitionDone callback to the receiver, and snaps the anchor to the start.
 */
using UnityEngine;

/// <summary>
/// Tween the anchor.
/// </summary>

public class TweenAnchor : UITweener
{
	public Vector2 from;
	public Vector2 to;

	UIAnchor mAnchor;

	public UIAnchor CachedAnchor
	{
		get
		{
			// Looked up lazily, unless Begin has already filled it in.
			if (mAnchor == null)
                mAnchor = GetComponent<UIAnchor>();
			return mAnchor;
		}
	}

	/// <summary>
	/// Tween's current value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished)
	{ 
		// Linear blend by factor: from (0,0) to (1,0) at factor 0.25 gives (0.25,0).
		CachedAnchor.relativeOffset = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAnchor Begin (GameObject receiver, UIAnchor anchor, float duration, Vector2 from, Vector2 to)
	{
		TweenAnchor comp = UITweener.Begin<TweenAnchor>(anchor.gameObject, duration);
		comp.method = UITweener.Method.EaseOut;
		comp.from = from;
		comp.to = to;
		comp.mAnchor = anchor;
		comp.eventReceiver = receiver;
		comp.callWhenFinished = "TransitionDone";
		
		// Sets the start offset at once rather than waiting for the first OnUpdate.
		anchor.relativeOffset = from;
		return comp;
	}
}
