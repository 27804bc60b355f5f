using UnityEngine;

/// <summary>
/// Emits one flying particle per frame while the nuke boost reports that the player is flying.
/// </summary>
[System.Serializable]
public class RW_BigBurt_NukeBoost : MonoBehaviour {
	
	public ParticleSystem flyingParticleSystem;
	private bool playingFX;
	
	public void OnFlyStarted()
	{
		this.playingFX = true;
	}
	
	void Update ()
	{
		if(this.playingFX)
		{
			flyingParticleSystem.Emit(1);
		}
	}
	
	public void OnFlyStopped()
	{
		this.playingFX = false;
	}
	
	/// <summary>
	/// The animator's events (the kill's "EnemyHit") go on to the player's nuke movement.
	/// </summary>
	public void OnAnimationEvent(string eventName)
	{
		RW_PlayerManager.Player.OnAnimationEvent(eventName);
	}
	
}
