using UnityEngine;

/// <summary>
/// Convenience script that fires button-type events when specific keys get pressed.
/// </summary>

[AddComponentMenu("Game/UI/Button Key")]
public class UIButtonKey : MonoBehaviour
{
	public KeyCode keyCode;

	void Update()
	{
		// Keys are ignored while an input field has focus, so typing does not press buttons.
		if (!UICamera.inputHasFocus)
		{
			if (Input.GetKeyDown(keyCode))
				base.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (Input.GetKeyUp(keyCode))
			{
				// A release sends OnPress(false) and then OnClick.
				base.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				base.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
