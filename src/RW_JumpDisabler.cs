using UnityEngine;

public class RW_JumpDisabler : MonoBehaviour {

	/// <summary>
	/// The player entering turns off both jump and double jump; nothing here turns them back on.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			RW_Log.Log("Disabled Jump");
			RW_PlayerManager.Instance.EnableDoubleJump = false;
			RW_PlayerManager.Instance.EnableJump = false;
		}
	}
}
