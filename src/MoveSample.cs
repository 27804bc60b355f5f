using UnityEngine;

public class MoveSample : MonoBehaviour {
	/// <summary>
	/// The pingPong loop slides it back to its start and repeats without end.
	/// </summary>
	void Start () {
		//moves gameObject along x axis for 1 second
		iTween.MoveBy(gameObject, iTween.Hash("x",2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
