/*
 * Turns Burtout off on RW_PlayerManager when loaded. Turns it back on when any collider enters the
 * trigger or when this component is destroyed. Every access first checks that the manager instance
 * exists.
 */
using UnityEngine;

public class RW_Tutorial_BurtoutEnabler : MonoBehaviour {

	private void Awake()
	{
		RW_Log.Log("Disabled Burtout");
		if (RW_PlayerManager.Instance != null)
		{
			RW_PlayerManager.Instance.EnableBurtout = false;
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		RW_Log.Log("Enabled Burtout");
		if (RW_PlayerManager.Instance != null)
		{
			RW_PlayerManager.Instance.EnableBurtout = true;
		}
	}
	
	private void OnDestroy()
	{
		if (RW_PlayerManager.Instance != null)
		{
			RW_PlayerManager.Instance.EnableBurtout = true;
		}
	}
}
