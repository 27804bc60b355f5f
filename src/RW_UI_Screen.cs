/*
 * Gives every screen shared tween positions and timing, and makes it report to the scene's screen
 * manager. The Wants flags tell the manager which shared widgets to show for this screen, and
 * UpdatesLastScreenState decides whether leaving it pushes it onto the back stack.
 */
using UnityEngine;

public class RW_UI_Screen : RW_UI_TweenableAnchor {
    public static Vector2 startPosition = new Vector2(0.0f, 1.0f);
    public static Vector2 stopPosition = new Vector2(0.0f, -1.0f);
    public static float entireTransitionTime = 1.1f;
    
    public enum TransitionMode { None=0, On=1, Off=2 }

    public bool WantsButtonBar;
    public bool WantsPlayerInfoDisplay;
    public bool WantsBackButton;
    public bool UpdatesLastScreenState;
    
    private void Awake() {
        RW_UI_ScreenManager screenManager = FindObjectOfType(typeof(RW_UI_ScreenManager)) as RW_UI_ScreenManager;
        inPosition = startPosition;
        outPosition = stopPosition;
        transitionTime = entireTransitionTime;
        notificationObject = screenManager.gameObject;
    }
}
