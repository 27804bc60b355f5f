/*
 * Slides a UI group in or out by tweening every child UIAnchor between an offset and zero, then
 * sends OnDoneTransitioning to notificationObject. TransitionDone only sets a flag, and Update
 * acts on it on a later frame. An Off transition also deactivates the object. The component stays
 * disabled until the first transition enables it.
 */
using UnityEngine;

public class RW_UI_TweenableAnchor : MonoBehaviour
{
	public enum TransitionMode {
		None,
		On,
		Off
	}
	
	public GameObject notificationObject;
	
	public Vector2 inPosition = new Vector2(0.0f, 1.0f);
	public Vector2 outPosition = new Vector2(0.0f, -1.0f);
	public float transitionTime = 1.1f;
	
	public TransitionMode mode;
	private bool doneTransitioning;
	
	void Awake()
	{
		mode = TransitionMode.None;
		enabled = false;
	}
	
	void StartTransition(Vector2 from, Vector2 to)
	{
		doneTransitioning = false;
		enabled = true;
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
		foreach(UIAnchor anchor in anchors)
		{
			TweenAnchor.Begin(this.gameObject, anchor, transitionTime, from, to);
		}
	}
	
	public void TransitionOn()
	{
		gameObject.SetActive(true);
		mode = TransitionMode.On;
		StartTransition(inPosition, Vector2.zero);
	}
	
	public void TransitionOff()
	{
		mode = TransitionMode.Off;
		StartTransition(Vector2.zero, outPosition);
	}
	
	public void TransitionDone(TweenAnchor sender)
	{
		// A completion that arrives while no transition is running is ignored.
		if(mode == TransitionMode.None)
			return;
		
		doneTransitioning = true;
	}
	
	void HandleTransitionDone()
	{
		notificationObject.SendMessage("OnDoneTransitioning", this);
		if(mode == TransitionMode.Off)
			this.gameObject.SetActive(false);
		// With mode back at None, Update returns at once even though enabled stays true.
		mode = TransitionMode.None;
	}
	
	void Update()
	{
		switch(mode)
		{
		case TransitionMode.None:
			return;
		case TransitionMode.On:
			if(doneTransitioning)
			{
				HandleTransitionDone();
			}
			break;
		case TransitionMode.Off:
			if(doneTransitioning)
			{
				HandleTransitionDone();
			}
			break;
		}
	}
}
