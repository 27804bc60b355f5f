using UnityEngine;

public class RW_UI_PlatformOnlyEnabler : MonoBehaviour {
    public enum Platform { Android = 0, iOS = 1, NonShipping = 2, Undefined = 3 };
    public Platform DesiredPlatform;
    public void Awake() {
        // Only Android is checked, so the object stays active only when Android is selected.
        gameObject.SetActive((DesiredPlatform == Platform.Android));
    }
}
