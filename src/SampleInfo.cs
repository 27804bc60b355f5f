/*
 * Each GUI pass draws an instruction label, then a horizontal row holding a second label and a
 * button that opens the documentation page in the browser when clicked.
 */
using UnityEngine;
public class SampleInfo : MonoBehaviour {
	//This is only necessary for the instructions gui
	void OnGUI() {
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		if (GUILayout.Button("http://itween.pixelplacement.com")){
			Application.OpenURL ("http://itween.pixelplacement.com");
		}
		// Reached on every pass, clicked or not, so BeginHorizontal stays matched.
		GUILayout.EndHorizontal();
	}
}
