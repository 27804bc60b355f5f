/*
 * At level end, entering this volume sends OnEndLevelDestroyed to DestroyedObject, activates
 * ReleasedObject and sends it OnEndLevelReleased, then awards 50 level points. Any collider
 * triggers it, with no tag check, on every entry.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_EndLevelObject : MonoBehaviour {

	public GameObject DestroyedObject;
	
	public GameObject ReleasedObject;
	
	public void TriggerRelease()
	{
		if (DestroyedObject != null)
		{
			DestroyedObject.SendMessage("OnEndLevelDestroyed", SendMessageOptions.DontRequireReceiver);
		}

		if (ReleasedObject != null)
		{
			ReleasedObject.SetActive(true);
			ReleasedObject.SendMessage("OnEndLevelReleased", SendMessageOptions.DontRequireReceiver);
		}
		
		RW_Stats.Stats.LevelStats.GivePoints(50);
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		TriggerRelease();
	}
}
