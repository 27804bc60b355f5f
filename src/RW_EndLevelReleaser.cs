/*
 * Handles OnEndLevelDestroyed: plays the optional pooled pop effect at PopFXTransform, destroys
 * the GameObject of each child particle system, then deactivates itself.
 */
using UnityEngine;

public class RW_EndLevelReleaser : MonoBehaviour {
	
	public string PopFX;
	
	public Transform PopFXTransform;
	
	void OnEndLevelDestroyed()
	{
		if (!string.IsNullOrEmpty(PopFX))
		{
			RW_FXPool.Instance.ActivateFX(PopFX, PopFXTransform.position, Quaternion.identity, null);
		}
		
		ParticleSystem[] debris = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem debrisSystem in debris)
		{
			Destroy(debrisSystem.gameObject);
		}
		
		gameObject.SetActive(false);
	}

}
