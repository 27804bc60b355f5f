using UnityEngine;

/// <summary>
/// Screenshots to the photo album and sharing to Twitter and Facebook. Neither the album nor the
/// services are reachable here: the calls are logged, and a share answers the level-complete
/// messages with "tweetNotAvailable" or "facebookNotAvailable" on a later frame, as the device
/// does when the service is not set up.
/// </summary>
public static class RW_Sharing
{
	public static void SaveScreenshotToPhotoAlbum()
	{
		RW_Log.Log("Screenshot to photo album: no album on this device");
	}

	public static void ShareScreenshotOnTwitter(string text)
	{
		RW_Log.Log("Share on Twitter: " + text);
		AnswerNotAvailable("tweetNotAvailable", "Twitter is not available on this device");
	}

	public static void ShareScreenshotOnFacebook(string text)
	{
		RW_Log.Log("Share on Facebook: " + text);
		AnswerNotAvailable("facebookNotAvailable", "Facebook is not available on this device");
	}

	private static void AnswerNotAvailable(string method, string reason)
	{
		RW_UILevelCompleteMessages receiver = Object.FindObjectOfType(typeof(RW_UILevelCompleteMessages)) as RW_UILevelCompleteMessages;
		if (receiver != null)
		{
			RW_DelayedMessage.QueueMessage(receiver.gameObject, method, false, reason);
		}
	}
}
