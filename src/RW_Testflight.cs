using UnityEngine;

/// <summary>
/// Beta-test checkpoints. No beta service is reachable here, so each checkpoint is logged.
/// </summary>
public static class RW_Testflight
{
	public static void PassedCheckpoint(string checkpoint)
	{
		RW_Log.Log("Beta checkpoint passed: " + checkpoint);
	}
}
