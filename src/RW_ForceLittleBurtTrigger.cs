using UnityEngine;

/// <summary>
/// Any collider entering this trigger asks the player manager to force the small form.
/// </summary>
public class RW_ForceLittleBurtTrigger : MonoBehaviour {

	public void OnTriggerEnter(Collider collider)
	{
		RW_PlayerManager.Instance.gameObject.SendMessage("ForceLittleBurt");
	}
}
