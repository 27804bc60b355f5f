/*
 * Fills a label with the points from this run. When HighestPoints is set, it shows the saved
 * points for the current level instead, or "-1" when no level is current.
 */
using UnityEngine;

public class RW_UI_LevelComplete_PointsLabel : MonoBehaviour 
{
    public UILabel myLabel;
    public bool DebugMe = false;
    public bool HighestPoints = false;

    public void Awake()
    {
        if (HighestPoints == true)
        {  
            if (RW_AppStartup.AppStartup.CurrentLevel != null)
            {
                int myPoints = 
                    RW_AppStartup.AppStartup.Settings.GetPointsForLevel(RW_AppStartup.AppStartup.CurrentLevel.InternalName);
            
                myLabel.text = myPoints.ToString();
            }
            else
            {
                myLabel.text = "-1";
            }
        }
        else
        {
            myLabel.text = RW_Stats.Stats.LevelStats.Points.ToString();
        }

        // Debug option that adds 120 points after the label has been set, so this label does not
        // show them.
        if (DebugMe == true)
        {
            RW_Stats.Stats.LevelStats.GivePoints(120);
        }
    }
}
