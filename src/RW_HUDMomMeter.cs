using UnityEngine;

/// <summary>
/// A handler to update and position the HUD Mom meter arrow.
/// </summary>
public class RW_HUDMomMeter : MonoBehaviour
{
	public static RW_HUDMomMeter MomMeter;
	public GameObject ArrowHUD;
	public GameObject ArrowContainer;
	public GameObject ArrowBase;
	public GameObject MeterHUD;
	public Camera HUDCamera;
	public Vector3 ArrowContainerOffset = new Vector3(0, 0, 0.19f);
	
	private UIFilledSprite MeterFill;

	#region Unity Functions
	private void Awake() 
	{
		MomMeter = this;

		MeterFill = MeterHUD.GetComponent<UIFilledSprite>();
		// Runs in Awake, so the meter starts hidden and empty until ShowHUD(true).
		ShowHUD(false);
	}
	
	public void OnDestroy()
	{
		MomMeter = null;
	}

	private void Start() 
	{
	}
	#endregion
	
	#region Interface
	public void SetFillPercent(float percent)
	{
		// Expected in the 0 to 1 range; no clamping is done here.
		MeterFill.fillAmount = percent;
	}
	
	/// <summary>
	/// Sets the position on screen, in HUD coordinates, that the meter should be at.
	/// </summary>
	public void SetPositionOnScreen(Vector2 screenPosition)
	{
		// Requires a player to exist; there is no null check.
		Vector3 worldPos = RW_PlayerManager.Player.center;		// player position to track

		// UICamera distorts the screen position, so we correct for that here
		Vector3 worldSpace = screenPosition;
		worldSpace.z = 0;

		if (HUDCamera != null)
		{	
			// normalize world space
			worldSpace.x = Mathf.Clamp01(worldSpace.x / Screen.width);
			worldSpace.y = Mathf.Clamp01(worldSpace.y / Screen.height);
	
			// Position HUD elements
			MeterHUD.transform.position = HUDCamera.ViewportToWorldPoint(worldSpace);
	



			// Position the Arrow (implemented as a hud element now for performance)
			Vector3 playerScreen = Camera.main.WorldToViewportPoint(worldPos);
			// Depth is dropped so the player's viewport point maps onto the HUD camera's plane.
			playerScreen.z = 0;
			playerScreen = HUDCamera.ViewportToWorldPoint(playerScreen);

			// The direction uses the arrow's position from before it is moved below, so it lags
			// one call behind.
			Vector3 direction = (MeterHUD.transform.position - ArrowHUD.transform.position).normalized;

			ArrowContainer.transform.localPosition = ArrowContainerOffset;


			ArrowHUD.transform.position = playerScreen;
			ArrowHUD.transform.rotation = Quaternion.LookRotation(direction);

			float distance = Vector3.Distance(MeterHUD.transform.position, ArrowBase.transform.position);

			Vector3 arrowPosScale = ArrowBase.transform.localScale;
			// The base is stretched with the meter-to-base distance: 85 at zero distance plus 500
			// per world unit, e.g. 0.1 gives 135.
			arrowPosScale.y = 85 + (distance * 500);
			ArrowBase.transform.localScale = arrowPosScale;

			if (HUDCamera.isOrthoGraphic)
			{
				// Half-pixel offset is applied only for an orthographic HUD camera.
				MeterHUD.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(MeterHUD.transform.localPosition, MeterHUD.transform.localScale);
				ArrowHUD.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(ArrowHUD.transform.localPosition, ArrowHUD.transform.localScale);
			}
		}
		else
		{
			// NOTE: I don't know if this codepath works. It was here when I got here and didn't look as if it would work at the time.
			
			// adjust for anchoring at screen center
			worldSpace.x -= Screen.width * 0.5f;
			worldSpace.y -= Screen.height * 0.5f;

			MeterHUD.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(worldSpace, MeterHUD.transform.localScale);
			ArrowHUD.transform.position = NGUIMath.ApplyHalfPixelOffset(worldPos, ArrowHUD.transform.localScale);
		}
	}
	
	/// <summary>
	/// Shows the HUD.
	/// </summary>
	public void ShowHUD(bool enabled)
	{
		// The fill is reset on every show and hide, so a reshown meter starts empty.
		MeterFill.fillAmount = 0;
		gameObject.SetActive(enabled);
	}
	#endregion
}
