using UnityEngine;

/// <summary>
/// UI helper - displays the player's points during gameplay
/// </summary>
public class RW_HUDPointsLabel : MonoBehaviour 
{
	public UILabel myLabel;

	// Use this for initialization
	public void Awake () 
	{
		if (RW_AppStartup.AppStartup != null)
		{
			// Subscribed only when app startup exists; the label is still filled once below either
			// way.
			RW_Stats.Stats.LevelStats.PointsChanged += PointsChanged;
		}
		PointsChanged();
	}
	
	public void PointsChanged()
	{
		myLabel.text = string.Format("{0}", 
             RW_Stats.Stats.LevelStats.Points);
	}
	
	public void OnDestroy()
	{
		if (RW_AppStartup.AppStartup != null)
		{
			// Guarded like Awake so only a subscribed handler is removed.
			RW_Stats.Stats.LevelStats.PointsChanged -= PointsChanged;
		}
	}

}
