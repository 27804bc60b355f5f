using UnityEngine;

/// <summary>
/// The currency magnet's effect: while it runs, coins within Radius of the player fly to it and are
/// picked up (RW_CoinBase.CoinMagnet).
/// </summary>
public class RW_EffectCurrencyMagnet : RW_EffectBase
{
	public float Radius;

	protected override void Update()
	{
		base.Update();
		if (RW_PlayerManager.Player == null)
		{
			return;
		}
		foreach (Collider hit in Physics.OverlapSphere(RW_PlayerManager.Player.center, Radius))
		{
			RW_CoinBase coin = hit.GetComponent<RW_CoinBase>();
			if (coin != null)
			{
				coin.CoinMagnet();
			}
		}
	}
}
