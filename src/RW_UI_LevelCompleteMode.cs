/*
 * Shows this object only when the current level mode equals modeRequired, and hides it otherwise.
 */
using UnityEngine;

public class RW_UI_LevelCompleteMode : MonoBehaviour {
    public RW_LevelMode modeRequired;

    public void Awake()
    {
        gameObject.SetActive(RW_AppStartup.AppStartup.CurrentLevelMode == modeRequired);
    }
}
