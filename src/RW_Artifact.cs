using UnityEngine;

/// <summary>
/// One of a level's three artifacts. The player running into its trigger collects it (points now;
/// CoinBonus coins on the level-complete screen) and it disappears.
/// </summary>
public class RW_Artifact : MonoBehaviour
{
	/// <summary>
	/// Coins paid on the level-complete screen for each artifact collected in the run.
	/// </summary>
	public static int CoinBonus = 100;
	
	/// <summary>
	/// Which of the level's artifacts this is.
	/// </summary>
	public ArtifactId Id;
	
	private bool collected;
	
	public void OnTriggerEnter(Collider other)
	{
		if (collected || !other.CompareTag("Player"))
		{
			return;
		}
		if (RW_PlayerManager.Player == null)
		{
			RW_Log.Error("No player object exists");
			return;
		}
		
		// Marked before Destroy, which waits for the end of the frame, so it is collected once.
		collected = true;
		RW_PlayerManager.Player.OnPickupArtifact(Id);
		Destroy(gameObject);
	}
}
