using UnityEngine;

public class RW_UI_PlatformOnlyEnabler : MonoBehaviour {
    public enum Platform { Android = 0, iOS = 1, NonShipping = 2, Undefined = 3 };
    public Platform DesiredPlatform;
    public void Awake() {
        // The object stays active only on its platform; NonShipping objects only in development builds.
        gameObject.SetActive((DesiredPlatform == Platform.Android && Application.platform == RuntimePlatform.Android) ||
                             (DesiredPlatform == Platform.iOS && Application.platform == RuntimePlatform.IPhonePlayer) ||
                             (DesiredPlatform == Platform.NonShipping && Debug.isDebugBuild));
    }
}
