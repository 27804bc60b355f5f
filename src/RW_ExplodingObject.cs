/*
 * On any trigger entry, spawns OnDestructionPrefab at spawnTransform and destroys DestroyedObject
 * after 0.4 seconds.
 */
using UnityEngine;

public class RW_ExplodingObject : MonoBehaviour {
	
	public GameObject OnDestructionPrefab;
	
	public GameObject DestroyedObject;
	
	public Transform spawnTransform;
	
	public void Explode()
	{
		if (OnDestructionPrefab != null)
		{
			Instantiate(OnDestructionPrefab, spawnTransform.position, spawnTransform.rotation);	
		}
		
		Destroy(DestroyedObject, 0.4f);
	}

	public void OnTriggerEnter(Collider collider)
	{
		Explode();
	}
}
