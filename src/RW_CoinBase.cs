/*
 * A coin pickup that, on player contact, hides itself, credits the player with its coin and point
 * values, plays the shared coin sound and destroys itself. The component stays disabled until
 * CoinMagnet enables it. After that, Update flies the coin toward the player and runs the same
 * pickup path on arrival or when time runs out.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_CoinBase : MonoBehaviour
{
	
	public int baseCoinValue = 1;

	public int basePointValue;
	
	private float timeToPlayer = 0.5f;
	
	private bool movingToPlayer;
	
	private float moveSpeedX;
	private float moveSpeedY;
	
	void Start()
	{
		// Disabled so Update does nothing until CoinMagnet turns the component back on.
		this.enabled = false;
	}
	
	void OnTriggerEnter(Collider hitCollider)
	{
		if (!hitCollider.CompareTag("Player")) 
			return;
			
		if (RW_PlayerManager.Player == null)
		{
			RW_Log.Error("No player object exists");
			return;
		}
		
		// Collider and mesh are switched off at once because Destroy only takes effect at the end
		// of the frame.
		collider.enabled = false;
		MeshRenderer mesh = GetComponentInChildren<MeshRenderer>();
		if (mesh != null)
		{
			mesh.renderer.enabled = false;	
		}
		
		RW_PlayerManager.Player.OnPickupCoin(baseCoinValue, basePointValue);
		RW_WorldLoad.CoinSoundHandler.Play();
		Destroy(gameObject);
	}
	
	void Update()
	{
		if (movingToPlayer)
		{
			timeToPlayer -= Time.deltaTime;
			if (timeToPlayer <= 0)
			{
				// Time is up, so pickup is forced by passing the player's own collider to the
				// trigger handler.
				OnTriggerEnter(RW_PlayerManager.Player.collider);	
				return;
			}
			
			Vector3 desiredPos = RW_PlayerManager.Player.center;
			desiredPos.z = 0;
			
			// Speed is remaining distance over remaining time, so the coin lands as the timer
			// ends; e.g. 2 units left with 0.25 s gives 8 units per second.
			moveSpeedX = Mathf.Abs(desiredPos.x - transform.position.x) / timeToPlayer;
			moveSpeedY = Mathf.Abs(desiredPos.y - transform.position.y) / timeToPlayer;
			
			float x = Mathf.MoveTowards(transform.position.x, desiredPos.x, moveSpeedX * Time.deltaTime);
			float y = Mathf.MoveTowards(transform.position.y, desiredPos.y, moveSpeedY * Time.deltaTime);
			transform.position = new Vector3(x, y, 0);
			
			if (Vector3.Distance(desiredPos, transform.position) <= 0.05f)
			{
				OnTriggerEnter(RW_PlayerManager.Player.collider);
			}
		}
	}
	
	public void CoinMagnet()
	{
		// Repeat magnet calls are ignored once the flight has begun, so the timer is not
		// restarted.
		if (movingToPlayer)
		{
			return;	
		}
		
		this.enabled = true;
		movingToPlayer = true;
	}
}
