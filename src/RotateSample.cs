using UnityEngine;

public class RotateSample : MonoBehaviour {
	/// <summary>
	/// The pingPong loop plays the turn forward, then back, repeating without end after the .4
	/// second delay.
	/// </summary>
	void Start () {
		//rotates gameObject along x axis .25 of a circle (90 degrees) over 1 second
		iTween.RotateBy(gameObject, iTween.Hash("x",.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
