using UnityEngine;

public class RW_FXPoolParticle : MonoBehaviour {
	
	public GameObject objectToDestroy;
	public bool IsRoot = false;
	
	public void OnActivateFX()
	{
		if (audio != null)	
		{
			audio.Play();	
		}
		
		if (particleSystem != null)
		{
			particleSystem.Play();
		}
	}
	
	public void Update()
	{
		// Cleanup waits until both the particles and the audio have finished.
		if (!particleSystem.IsAlive())
		{
			if (audio)
			{
				if (!audio.isPlaying)
				{
					Cleanup();	
				}
			}
			else
			{
				Cleanup();
			}
		}
	}
	
	void Cleanup()
	{
		// Only the root returns the object to the pool; child components do nothing.
		if (IsRoot)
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
	}
	
	void OnDestroy()
	{
		// A destroyed effect leaves the pool, so it is not handed out again; the Instance check
		// skips this during teardown once the pool is already gone.
		if (IsRoot && RW_FXPool.Instance != null)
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
