/*
 * A pain volume that switches its own GameObject off after TimeToEnable seconds, counting only
 * while the game is not paused.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RW_TimeLimitedPainVolume : RW_PainVolume
{
	private float TimeLeft;
	
	public float TimeToEnable = 0.2f;
	public RW_TimeLimitedPainVolume()
	{
}

	public void Start()
	{
		this.TimeLeft = this.TimeToEnable;
	}

	public void Update()
	{
		// Time spent paused is not counted.
		if (!RW_WorldLoad.IsPaused)
		{
			this.TimeLeft -= Time.deltaTime;
		}
		if (this.TimeLeft < 0f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
