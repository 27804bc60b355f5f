using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Caches prefabs loaded from Resources by name. Prefabs set in the inspector are checked before
/// the cache.
/// </summary>
public class RW_ResourceLoader : MonoBehaviour
{
    private Dictionary<string, GameObject> loadedResources = new Dictionary<string, GameObject>();
    public static RW_ResourceLoader Instance { get; private set; }
    public Shader AlternateCharacterShader;

    public GameObject[] Prefabs;

    public bool PreloadBigBurt;
    public void Awake() 
    {
        RW_ResourceLoader.Instance = this;

        if(PreloadBigBurt)
        {
            // this is to avoid a stall on opening the pause panel as the prefab has a huge lod, we load it before hand to get an early stall
            // basically we just want to know the name of the prefab
            string burtType = RW_AppStartup.AppStartup.Settings.SelectedPlayer;
            var costume = RW_GameData.GameData.GetCostume(burtType);
            if(costume != null)
            {
                // Only the load matters here, to take the stall early; a null result is still
                // cached under the name.
                GameObject go = Resources.Load(costume.BigBurtPrefabName)  as GameObject;

                if (loadedResources.ContainsKey(costume.BigBurtPrefabName) == false)
                {
                    loadedResources.Add(costume.BigBurtPrefabName, go);
                }
            }
        }
    }

    public GameObject InstantiateResource(string resourceName, Vector3 pos, Quaternion rot)
    {
        GameObject go = InstantiateResource(resourceName);
        if (go != null)
        {
            go.transform.position = pos;
            go.transform.rotation = rot;
        }
        return go;
    }

    public GameObject GetResource(string resourceName)
    {
        GameObject go = null;
        // load it if need be
        if (loadedResources.ContainsKey(resourceName) == true)
        {
            // A cached null counts as a miss and is loaded again.
            go = loadedResources[resourceName];
        }

        if (go == null)
        {
            go = Resources.Load(resourceName) as GameObject;

            if (go != null)
            {
                if (loadedResources.ContainsKey(resourceName) == false)
                {
                    loadedResources.Add(resourceName, go);
                }
            }
        }

        return go;
    }

    public GameObject InstantiateResource(string resourceName)
    {
        if (Prefabs != null)
        {
            foreach (GameObject prefab in Prefabs)
            {
                // The first inspector prefab whose name matches wins, ahead of any Resources asset
                // with the same name.
                if (prefab.name == resourceName)
                {
                    return GameObject.Instantiate(prefab.gameObject) as GameObject;
                }
            }
        }

        GameObject templateGO = GetResource(resourceName);
        if (templateGO == null)
        {
            // not found - return nothing and let client handle an "in-game" error
            return null;
        }

        return GameObject.Instantiate(templateGO) as GameObject;
    }

    public void OnDestroy()
    {
        // Only clears the static instance if it still points to this object, so a newer loader is
        // not detached.
        if (RW_ResourceLoader.Instance == this)
        {
            RW_ResourceLoader.Instance = null;
        }
        loadedResources.Clear();
    }
}
