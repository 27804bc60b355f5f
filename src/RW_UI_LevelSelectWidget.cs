/*
 * Forwards an assigned level to the point fill and to the artifact display, skipping whichever is
 * not set; the property can only be written.
 */
using UnityEngine;

public class RW_UI_LevelSelectWidget : MonoBehaviour 
{
    public RW_UIPointFill MyPointFill;
    public RW_UI_LevelSelectArtifacts Artifacts;
    
    public RW_LevelInformation LevelInformation
    {
        set
        {
            if (MyPointFill != null)
            {
                MyPointFill.LevelInformation = value;
            }

            if (Artifacts != null)
            {
                Artifacts.levelInfo = value;
            }
        }
    }
}
