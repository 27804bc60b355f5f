/*
 * A one-shot spike trap that arms its pain trigger when an eligible object enters.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_SpikeTrap : MonoBehaviour
{
	private bool wasTriggered;
	
	public GameObject PainTrigger;
	
	public Animation SpikeAnimation;
	
	public AudioSource TriggerSound;

	public RW_SpikeTrap()
	{
}

	public void Awake()
	{
		// The pain trigger stays off until the trap is sprung.
		this.PainTrigger.SetActive(false);
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!this.wasTriggered)
		{
			if (other.gameObject.GetComponent<RW_SpikeTrapIgnore>() != null)
			{
				return;
			}
			// Objects on the "Explosives" or "Projectiles" layers pass through without springing
			// it.
			if (other.gameObject.layer == LayerMask.NameToLayer("Explosives") || other.gameObject.layer == LayerMask.NameToLayer("Projectiles"))
			{
				return;
			}
			// Latched, so later entries are ignored.
			this.wasTriggered = true;
			this.SpikeAnimation.Play();
			this.TriggerSound.Play();
			this.PainTrigger.SetActive(true);
		}
	}
}
