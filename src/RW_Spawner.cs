/*
 * Spawns the player at the spawner's position with no rotation when the scene wakes. It uses
 * DefaultPlayerPrefab if one is set, and otherwise loads the resource named by the saved
 * SelectedPlayer setting.
 */
using UnityEngine;

public class RW_Spawner : MonoBehaviour
{
    public GameObject DefaultPlayerPrefab;

    void Awake()
    {
        PersistentPlayerSettings settings = RW_AppStartup.AppStartup.Settings;

        if (DefaultPlayerPrefab == null)
        {
            // The selected name, "PlayerBurt" by default, must match a prefab path under a
            // Resources folder for Resources.Load to find it.
            Instantiate(Resources.Load(settings.SelectedPlayer), transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(DefaultPlayerPrefab, transform.position, Quaternion.identity);
        }
    }

    void OnDrawGizmos()
    {
        // Unity looks up the icon file in the project's Gizmos folder, and the same icon is drawn
        // whether or not the spawner is selected.
        Gizmos.DrawIcon(transform.position, "Spawner_Icon.png", true);
    }

    void OnDrawGizmosSelected()
    {
        this.OnDrawGizmos();
    }

}
