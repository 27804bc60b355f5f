/*
 * Places a pickup for one powerup type at the current rank. Start loads that rank's spawner prefab
 * as a child. When the tagged player enters, it plays the pickup sound, applies the rank's player
 * prefab through the player manager, and destroys itself. In the NoPowerups level mode the trigger
 * is disabled and nothing is loaded.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_PowerupSpawner : MonoBehaviour
{
	public PowerupType PowerupType;

	private AudioSource audioSource;

	private GameObject spawnerPrefab;

	private RW_Powerup powerup;

	public RW_PowerupSpawner()
	{
}

	private void OnDrawGizmos()
	{
		// Editor-only icon chosen by type. Types without a case get the generic spawner icon.
		switch (this.PowerupType)
		{
			case global::PowerupType.PT_CurrencyMagnet:
				Gizmos.DrawIcon(base.transform.position, "PowerupMagnet.png", true);
				break;
			case global::PowerupType.PT_Invulnerability:
				Gizmos.DrawIcon(base.transform.position, "PowerupIndestructable.png", true);
				break;
			case global::PowerupType.PT_Destroyer:
				Gizmos.DrawIcon(base.transform.position, "PowerupDestroyer.png", true);
				break;
			case global::PowerupType.PT_CannonDroid:
				Gizmos.DrawIcon(base.transform.position, "PowerupDroidCannon.png", true);
				break;
			default:
				Gizmos.DrawIcon(base.transform.position, "Spawner_Icon.png", true);
				break;
		}
	}

	private void OnDrawGizmosSelected()
	{
		this.OnDrawGizmos();
	}

	private void Start()
	{
		// Returns before the powerup is looked up, so powerup stays null in this mode.
		if (RW_AppStartup.AppStartup.CurrentLevelMode == RW_LevelMode.NoPowerups)
		{
			collider.enabled = false;
			return;
		}
		collider.enabled = true;
		int powerupRank = RW_AppStartup.AppStartup.Settings.GetPowerupRank(this.PowerupType);
		this.powerup = RW_GameData.GameData.GetPowerup(this.PowerupType);
		// Clamps the saved rank into range. For example, rank 5 with three ranks becomes 2, and −1
		// becomes 0.
		if (powerupRank < 0)
		{
			powerupRank = 0;
		}
		if (powerupRank >= this.powerup.Ranks.Length)
		{
			powerupRank = this.powerup.Ranks.Length - 1;
		}
		// With no spawner prefab name, nothing is shown and audioSource stays null, so the pickup
		// is silent.
		if (!string.IsNullOrEmpty(this.powerup.Ranks[powerupRank].SpawnerPrefabName))
		{
			this.spawnerPrefab = RW_ResourceLoader.Instance.InstantiateResource(this.powerup.Ranks[powerupRank].SpawnerPrefabName, base.transform.position, Quaternion.identity);
			this.spawnerPrefab.transform.parent = base.gameObject.transform;
			this.audioSource = (this.spawnerPrefab.GetComponent(typeof(AudioSource)) as AudioSource);
		}
	}

	private void OnTriggerEnter(Collider hitCollider)
	{
		if (RW_AppStartup.AppStartup.CurrentLevelMode == RW_LevelMode.NoPowerups)
		{
			return;
		}
		if (!hitCollider.CompareTag("Player"))
		{
			return;
		}
		RW_Player player = hitCollider.GetComponent(typeof(RW_Player)) as RW_Player;
		if (player == null)
		{
			RW_Log.Error("No player object exists", null);
			return;
		}
		if (this.audioSource != null)
		{
			// PlayClipAtPoint is used because the spawner prefab that holds the source is
			// destroyed just below, and that would cut off a sound played from it.
			AudioSource.PlayClipAtPoint(this.audioSource.clip, base.transform.position);
		}
		// Destroy only takes effect at the end of the frame. Disabling the collider now stops a
		// second trigger from applying the effect again.
		collider.enabled = false;
		// The rank is read again at pickup, so a change made after Start is used here.
		int powerupRank = RW_AppStartup.AppStartup.Settings.GetPowerupRank(this.PowerupType);
		if (powerupRank < 0)
		{
			powerupRank = 0;
		}
		if (powerupRank >= this.powerup.Ranks.Length)
		{
			powerupRank = this.powerup.Ranks.Length - 1;
		}
		RW_PlayerManager.ApplyGameEffect(this.powerup.Ranks[powerupRank].PlayerPrefabName);
		Object.Destroy(this.spawnerPrefab);
		Object.Destroy(base.gameObject);
	}
}
