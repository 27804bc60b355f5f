// Stand-in for Prime31's EtceteraAndroid (native Android dialogs): the rate-the-app prompt is logged, not shown.
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>
	/// Asks the device to prompt for a store review once the app has been launched often enough.
	/// There is no store to rate in here and the game expects no answer, so the request is only
	/// logged.
	/// </summary>
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("EtceteraAndroid.askForReview (not shown: no app store here): \"" + title + "\" - " + message
			+ " [after " + launchesUntilPrompt + " launches, " + hoursUntilFirstPrompt + " h, then every " + hoursBetweenPrompts + " h]");
	}
}
