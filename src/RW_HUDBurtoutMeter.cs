using UnityEngine;

/// <summary>
/// Refreshes the HUD that displays the burtout meter. Doesn't modify it based on player action, just display state.
/// </summary>
public class RW_HUDBurtoutMeter : MonoBehaviour
{
	/// <summary>
	/// Main meter fill, 0 to 1, driven by burtout points and by the drain in Update.
	/// </summary>
	public UIFilledSprite FilledSprite;
	public UIFilledSprite HeadFill;
	public UISprite FlameSprite;
	public float HeadFillThreshold;
	public float FlameFillThreshold;
	
	private bool unfillMeter = false;
	private float unfillAmount = 0;
	private float InitialFlameXScale = 0;
	private float InitialFlameYScale = 0;
	private float HeadFillTotal = 0;
	private float FlameFillTotal = 0;
	
	#region Unity Functions

	private void Awake() 
	{
		RW_PlayerManager.BurtoutPointsChanged += BurtoutPointsChanged;
		RW_PlayerManager.TransformationComplete += TransformationComplete;
		
		// Remaining range above each threshold, so the head and flame scale from 0 at their
		// threshold to 1 at a full meter. A threshold of 1 makes this zero and the divisions below
		// divide by it.
		HeadFillTotal = 1 - HeadFillThreshold;
		FlameFillTotal = 1 - FlameFillThreshold;
		
		// Captured once so the flame is always scaled from its authored size rather than
		// compounding on earlier scaling.
		InitialFlameXScale = FlameSprite.transform.localScale.x;
		InitialFlameYScale = FlameSprite.transform.localScale.y;
	}

	// Use this for initialization
	void Start () 
	{
		BurtoutInformation.RankData burtoutData = RW_GameData.GameData.BurtoutInfo.rankData[RW_AppStartup.AppStartup.Settings.GetBurtoutRank()];
		
		FilledSprite.fillAmount = 0;
		// Drain rate per second so a full meter empties in exactly Duration seconds; e.g. Duration
		// 5 drains 0.2 per second.
		unfillAmount = 1.0f / burtoutData.Duration;
		unfillMeter = false;
		// Forced because fillAmount was just set to 0, so the equality check would skip updating
		// the head and flame.
		UpdateFillAmount(0, true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (unfillMeter)
		{
			// Clamp01 stops the drain at 0; after that the value repeats and UpdateFillAmount
			// returns early each frame.
			UpdateFillAmount(Mathf.Clamp01(FilledSprite.fillAmount - (unfillAmount * Time.deltaTime)));
		}
	}
	
	private void UpdateFillAmount(float amount, bool force = false)
	{
		if (!force)
		{
			// Skips redundant sprite updates when the value has not changed.
			if (amount == FilledSprite.fillAmount) return;
		}
		
		FilledSprite.fillAmount = amount;
		
		// Example: threshold 0.8 gives total 0.2; a meter at 0.9 fills the head to (0.9 - 0.8) /
		// 0.2 = 0.5.
		HeadFill.fillAmount = Mathf.Clamp01((amount - HeadFillThreshold) / HeadFillTotal);
		
		// The flame uses the same factor on both axes so it grows uniformly once the meter passes
		// FlameFillThreshold.
		float flameFill = Mathf.Clamp01((amount - FlameFillThreshold) / FlameFillTotal);
		float flameX = InitialFlameXScale * flameFill;
		float flameY = InitialFlameYScale * flameFill;
		FlameSprite.transform.localScale = new Vector3(flameX, flameY, 1.0f);
		
		FlameSprite.MarkAsChanged();
	}
	
	private void BurtoutPointsChanged(int current, int max)
	{
		// A max of 0 gives a NaN or infinite ratio here.
		UpdateFillAmount(Mathf.Clamp01((float)current / max));
	}

	/// <summary>
	/// When the burtout transformation is complete, we want to start the meter falling, and reset state on exit.
	/// </summary>
	private void TransformationComplete(RW_PlayerManager.PlayerState state)
	{
		switch (state)
		{
		case RW_PlayerManager.PlayerState.Burtout:
			// Points updates still arrive while draining and can push the meter back up.
			unfillMeter = true;
			break;
		case RW_PlayerManager.PlayerState.BigBurtToBurt:
			//meter has been reset by burtout ending - reset the state here
			unfillMeter = false;
			break;
		}    
	}

	private void OnDestroy()
	{
		// The events are static, so handlers must be removed or a destroyed meter stays referenced
		// and keeps being called.
		RW_PlayerManager.BurtoutPointsChanged -= BurtoutPointsChanged;
		RW_PlayerManager.TransformationComplete -= TransformationComplete;
	}
	
	#endregion
}
