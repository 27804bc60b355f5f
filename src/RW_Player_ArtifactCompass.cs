using UnityEngine;
using DG.Tweening.Core;

/// <summary>
/// Empty component with no behaviour yet.
/// </summary>
public class RW_Player_ArtifactCompass : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
