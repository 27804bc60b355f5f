using UnityEngine;

/// <summary>
/// Maps the screen's physical width in inches linearly onto an orthographic size range, so wider
/// devices see more of the level.
/// </summary>
public class RW_OrthoCameraSizeAdjuster : MonoBehaviour
{
	public float MinimumOrthoSize;
	public float MaximumOrthoSize;
	public float MinimumScreenSize;
	public float MaxiumumScreenSize;

	public RW_OrthoCameraSizeAdjuster()
	{
}

	public void Awake()
	{
		Camera cameraComponent = GetComponent<Camera>();
		
		// This is here for the potential that Unity Remote may not have a dpi value set.
		if (Screen.dpi == 0f)
		{
			// Without a dpi the width in inches can't be computed, so the camera keeps its
			// scene-authored size.
			RW_Log.Log("Screen has no dpi for camera:" + cameraComponent, null);
			return;
		}
		
		// Compute our ratio.
		float screenWidth = Screen.width / Screen.dpi;
		
		float screenRange = MaxiumumScreenSize - MinimumScreenSize;
		// Example: screen sizes 3 to 6 inches and a 4.5 inch screen give 0.5. With ortho sizes 5
		// to 10 that becomes 7.5.
		float sizeRatio = (screenWidth - MinimumScreenSize) / screenRange;
		// Screens outside the range are pinned to the minimum or maximum ortho size rather than
		// extrapolated.
		sizeRatio = Mathf.Clamp(sizeRatio, 0f, 1f);

		// Now actually compute the new ortho size.
		float orthoRange = MaximumOrthoSize - MinimumOrthoSize;
		cameraComponent.orthographicSize = MinimumOrthoSize + (sizeRatio * orthoRange);
	}
}
