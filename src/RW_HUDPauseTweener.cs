using UnityEngine;

/// <summary>
/// Handles tweening the pause menu into and out of the screen.
/// </summary>
public class RW_HUDPauseTweener : MonoBehaviour 
{
	#region Unity Interface
    public GameObject TweenOn;
    public GameObject TweenOff;

    public void Awake()
    {
        // TweenOnMenu has an empty body, so this call has no effect.
        TweenOnMenu();
    }

	public void TweenOnMenu()
	{

	}
	public void TweenOffMenu()
	{

	}
	#endregion
}
