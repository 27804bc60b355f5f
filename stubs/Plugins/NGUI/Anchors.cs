// Stand-in for NGUI 2.x layout and roots (UIAnchor, UIRoot, UICamera, UIDraggablePanel).
using UnityEngine;

/// <summary>
/// Keeps the object at a side of the UI camera's view, moved by relativeOffset in view units
/// (1 = the whole width or height). Runs every frame, so tweening relativeOffset slides it.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset;

	void Update()
	{
		if (uiCamera == null)
		{
			UICamera ui = FindObjectOfType(typeof(UICamera)) as UICamera;
			uiCamera = ui != null ? ui.camera : Camera.main;
			if (uiCamera == null)
				return;
		}

		float x = 0.5f;
		float y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
			x = 0f;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
			x = 1f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
			y = 0f;
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
			y = 1f;

		// The depth in front of the camera stays as it is; only the place on the view moves.
		float depth = uiCamera.WorldToViewportPoint(transform.position).z;
		transform.position = uiCamera.ViewportToWorldPoint(new Vector3(x + relativeOffset.x, y + relativeOffset.y, depth));
	}
}

/// <summary>
/// The top of a UI hierarchy. Broadcast sends a message to every object under every active root.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in FindObjectsOfType(typeof(UIRoot)))
			root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	public static void Broadcast(string funcName, object param)
	{
		foreach (UIRoot root in FindObjectsOfType(typeof(UIRoot)))
			root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Marks the camera that draws the UI; the game finds it to parent dialogs under it. Taps reach
/// the buttons from the host, which sends what this camera would: OnPress(true), OnPress(false),
/// OnClick. inputHasFocus is true while a text field has the keyboard; there are no text fields
/// here, so it stays false.
/// </summary>
public class UICamera : MonoBehaviour
{
	public static bool inputHasFocus;
}

/// <summary>
/// A panel the player can drag to scroll. The game only keeps a reference to it; dragging is
/// not offered by the host.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
}
