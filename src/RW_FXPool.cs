/*
 * Keeps reusable effect objects in lists keyed by name. ActivateFX takes the front entry or, when
 * the list is empty, loads a new instance through RW_ResourceLoader and names it after the key, so
 * ReturnObjectToPool later files it under that same key. Returned objects are deactivated under a
 * holder child created in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_FXPool : MonoBehaviour
{
    /// <summary>
    /// Set by the last Awake to run and cleared only by that same component's OnDestroy.
    /// </summary>
    public static RW_FXPool Instance { get; private set; }

    private Dictionary<string, List<GameObject>> FXPools = new Dictionary<string, List<GameObject>>();
    private GameObject PoolObject = null;

    public void Awake()
    {
        Instance = this;
        PoolObject = new GameObject();
        PoolObject.name = "FXPool";
        PoolObject.transform.parent = transform;
    }

    public GameObject ActivateFX(string fxName, Transform parent = null)
    {        
        // Positions are world values, so this overload puts the effect at the world origin even
        // when it is placed under a parent.
        return ActivateFX(fxName, Vector3.zero, Quaternion.identity, parent);
    }
    
    public GameObject ActivateFX(string fxName, Vector3 position, Quaternion orientation, Transform parent)
    {
        if (!FXPools.ContainsKey(fxName))
        {
            FXPools[fxName] = new List<GameObject>();            
        }

        List<GameObject> pooledObjects = FXPools[fxName];

        GameObject fxObject = null;
        if (pooledObjects.Count == 0)
        {
            fxObject = RW_ResourceLoader.Instance.InstantiateResource(fxName, position, orientation);
            if (fxObject != null)
            {
                fxObject.name = fxName;
            }
        }
        else
        {
            // Returns append at the end, so the longest-idle object is reused first.
            fxObject = pooledObjects[0];
            pooledObjects.RemoveAt(0);
            // A pooled object destroyed elsewhere compares equal to null here; it is already off
            // the list, and no replacement is loaded.
            if (fxObject == null)
            {
                RW_Log.Warning(" A null vfx was detected for " + fxName, null);
                return null;
            }
        }

        if (fxObject != null)
        {            
            if (parent != null)
            {
                fxObject.transform.parent = parent;
            }
            else
            {
                fxObject.transform.parent = transform;
            }            
            fxObject.SetActive(true);
            fxObject.transform.position = position;
            fxObject.transform.rotation = orientation;            
            // Lets scripts in the effect's hierarchy reset after the move; no receiver is
            // required.
            fxObject.BroadcastMessage("OnActivateFX", null, SendMessageOptions.DontRequireReceiver);

            // Safeguard against pooled effects that lack the pooling scripts
            if (fxObject.GetComponentInChildren<RW_FXPoolParticle>() == null)
            {
                RW_Log.Error("Pool Particle " + fxName + " being used which is does not have proper scripts", null);
            }
        }
        else
        {
            RW_Log.Log("Could not spawn FX: " + fxName, null);
        }

        return fxObject;
    }
    public void ReturnObjectToPool(GameObject fxObject)
    {
        // Keyed by the object's current name, so a renamed object lands in another list.
        if (!FXPools.ContainsKey(fxObject.name))
        {
            FXPools[fxObject.name] = new List<GameObject>();
        }
        fxObject.transform.parent = PoolObject.transform;
        fxObject.SetActive(false);
        FXPools[fxObject.name].Add(fxObject);
    }
    public void RemoveObjectFromPool(GameObject fxObject)
    {
        if (FXPools.ContainsKey(fxObject.name))
        {
            // Keeps a destroyed object from being handed out again.
            FXPools[fxObject.name].Remove(fxObject);
        }
    }
    public void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
