/*
 * An explosive that goes off when it touches anything except an object carrying
 * RW_SpikeTrapIgnore. It then swaps its main model for the explosion and pain-trigger objects.
 */
using UnityEngine;

public class RW_DroppedExplosive : MonoBehaviour {
	
	public GameObject ExplosionObject;
	public GameObject MainObject;
	public GameObject PainTrigger;

	public void Awake()
	{
		MainObject.SetActive(true);
		ExplosionObject.SetActive(false);
		PainTrigger.SetActive(false);
	}

	public void OnTriggerEnter(Collider other)
	{
		// ignore spiketraps
		if (other.GetComponent<RW_SpikeTrapIgnore>() != null)
		{
			return;
		}
		
		// Collider off so the explosion happens only once.
		collider.enabled = false;
		ExplosionObject.SetActive(true);
		MainObject.SetActive(false);
		PainTrigger.SetActive(true);
	}
}
