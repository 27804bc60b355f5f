using UnityEngine;

public class RW_UI_CustomerID : MonoBehaviour {
	
	// Use this for initialization
	public void Awake () {
		var label = GetComponent<UILabel>();
		label.text = RW_Utility.UniqueDeviceId;
	}
}
