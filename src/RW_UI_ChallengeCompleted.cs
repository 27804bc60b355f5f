/*
 * Shows one challenge-completed notification at a time. Instantiate queues removal of any
 * notification still showing, loads the notification resource under the UI camera, fills its
 * widget with the challenge and anchors it to that camera; each notification destroys itself two
 * seconds after creation.
 */
using UnityEngine;

/// <summary>
/// Container for a challenge widget that shows when a challenge has been completed
/// </summary>
public class RW_UI_ChallengeCompleted : MonoBehaviour
{
	public RW_UI_ChallengeWidget Widget;
	
	static private RW_UI_ChallengeCompleted CurrentChallengeDialog;

	public float TimeCreated;

	public static RW_UI_ChallengeCompleted Instantiate (RW_ChallengeBase challenge)
	{
		// The previous dialog is removed through a queued message rather than destroyed at once,
		// and passing a null challenge only clears it.
		if(CurrentChallengeDialog != null)
		{
			RW_DelayedMessage.QueueMessage(CurrentChallengeDialog.gameObject, "Remove", false, null);
			CurrentChallengeDialog = null;
		}
		
		if(challenge == null)
			return null;

		var cam = (UICamera) FindObjectOfType(typeof(UICamera));
		var newObj = RW_ResourceLoader.Instance.InstantiateResource("ChallengeNotification") ;
		var dialog = newObj.GetComponent<RW_UI_ChallengeCompleted>();
		dialog.transform.parent = cam.transform;
		dialog.TimeCreated = Time.time;
		dialog.Widget.Setup(challenge);
		
		
		CurrentChallengeDialog = dialog;
		var anchor = dialog.GetComponent<UIAnchor>();
		anchor.uiCamera = cam.camera;
		
		return dialog;
	}
		
	private void Update()
	{
		if( (Time.time - TimeCreated) >= 2.0f )
		{
		    Destroy(gameObject);	
		}
	}

	public void Remove()
	{
		Destroy(gameObject);	
	}
}
