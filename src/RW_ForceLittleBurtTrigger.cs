using UnityEngine;

/// <summary>
/// The player entering this trigger asks the player manager to force the small form.
/// </summary>
public class RW_ForceLittleBurtTrigger : MonoBehaviour {

	public void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			RW_PlayerManager.Instance.gameObject.SendMessage("ForceLittleBurt");
		}
	}
}
