/*
 * Holds the UI's current world and level selection, and equips boosts by writing the chosen Boost
 * value into the persistent settings. The instance registers itself in UIManager on Start and
 * clears it on OnDestroy.
 */
using UnityEngine;

public class RW_UIStateManager : MonoBehaviour
{
    static public RW_UIStateManager UIManager
    {
        get;
        private set;
    }

    private void Start()
    {
        UIManager = this;
    }

    private void OnDestroy()
    {
        UIManager = null;
    }

    /// <summary>
    /// Static, unlike SelectedLevel, so the chosen world survives this object being destroyed.
    /// </summary>
    [HideInInspector]
    static public RW_WorldInformation SelectedWorld;
    [HideInInspector]
    public RW_LevelInformation SelectedLevel;

    public void UseNuke()
    {
        RW_AppStartup.AppStartup.Settings.EquippedBoost = Boost.EnemyNuke;
    }

    public void UseMomToss()
    {
        RW_AppStartup.AppStartup.Settings.EquippedBoost = Boost.MomToss;
    }

    public void UseHighJump()
    {
        RW_AppStartup.AppStartup.Settings.EquippedBoost = Boost.HigherJumping;
    }

    public void UseGroundPound()
    {
        RW_AppStartup.AppStartup.Settings.EquippedBoost = Boost.GroundPound;
    }

    public void UseCompass()
    {
        RW_AppStartup.AppStartup.Settings.EquippedBoost = Boost.ArtifactCompass;
    }
}
