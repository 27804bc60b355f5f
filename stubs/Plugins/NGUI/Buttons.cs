// Stand-in for NGUI 2.x buttons (UIButton, UIButtonMessage): a button message calls its handler by name with the button's GameObject.
using UnityEngine;
using AnimationOrTween;

/// <summary>
/// A pressable button. Its press highlight would tint tweenTarget; nothing is drawn here, so the
/// button only keeps which object that is.
/// </summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
}

/// <summary>
/// Calls functionName on target (or on this object when target is empty) with this GameObject
/// as the argument, when the event named by trigger reaches the button. With includeChildren
/// the call also goes to every active child of the target. A disabled component does nothing,
/// although the messages still reach it.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick()
	{
		if (trigger == Trigger.OnClick)
			Send();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == Trigger.OnPress || trigger == (isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse))
			Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = target != null ? target : gameObject;
		if (includeChildren)
			receiver.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
