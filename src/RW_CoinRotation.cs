/*
 * Copies one shared coin rotation every frame, and only while the coin is visible to a camera.
 */
using UnityEngine;

public class RW_CoinRotation : MonoBehaviour {
	
	void Update()
	{
		transform.rotation = RW_WorldCoinRotator.CoinRotator.GlobalCoinRotation;	
	}
	
	void OnBecameVisible()
	{
		this.enabled = true;	
	}
	
	void OnBecameInvisible()
	{
		this.enabled = false;	
	}
}
