using UnityEngine;

public class RW_FXPoolParticleParent : MonoBehaviour
{
	public GameObject objectToDestroy;
		
	public bool IsRoot = false;
	
	ParticleSystem[] particleSystems;
	
	public void OnActivateFX()
	{
		// Children are collected on each activation; until then particleSystems is null, and
		// Update cleans up at once.
		particleSystems = GetComponentsInChildren<ParticleSystem>();
		enabled = true;
	}
	
	public void Update()
	{
		if (particleSystems != null) 
		{
			foreach (ParticleSystem system in particleSystems)
			{
				if (system.IsAlive())
				{
					return;	
				}
			}
		}
		
		Cleanup();
	}
	
	void Cleanup()
	{
		// the particleSystems != null makes sure we don't fire multiple times
		if (particleSystems != null && IsRoot)
		{
			gameObject.SetActive(false);
			
			if (objectToDestroy != null)
			{
				RW_FXPool.Instance.ReturnObjectToPool(objectToDestroy);
			}
			else
			{
				RW_FXPool.Instance.ReturnObjectToPool(gameObject);
			}
			
		}
		
		// Clearing particleSystems makes later Cleanup or OnDestroy calls do nothing.
		particleSystems = null;
		enabled = false;
	}
	
	void OnDestroy()
	{
		// the particleSystems != null makes sure we don't get double destroys; a destroyed effect
		// leaves the pool, so it is not handed out again
		if (particleSystems != null && IsRoot && RW_FXPool.Instance != null)
		{
			if (objectToDestroy != null)
			{
				RW_FXPool.Instance.RemoveObjectFromPool(objectToDestroy);
			}
			else
			{
				RW_FXPool.Instance.RemoveObjectFromPool(gameObject);
			}
		}
	}
}
