using UnityEngine;

/// <summary>
/// The fill of the HUD boost button. It is empty while the boost runs or the button is disabled,
/// and fills up as RW_PlayerManager.BoostRechargeTimeLeft runs out; full means the boost is ready.
/// The tutorials show and hide the button by activating this component's GameObject.
/// </summary>
public class RW_HUDBoostButtonFill : MonoBehaviour
{
    public UIFilledSprite FilledSprite;

    void Update()
    {
        float amount = 1.0f;

        if (RW_PlayerManager.BoostButtonDisabled)
        {
            amount = 0.0f;
        }
        else if (RW_PlayerManager.BoostRechargeTimeLeft > 0.0f)
        {
            BoostInformation.RankData boostData = RW_PlayerManager.EquippedBoostData;
            if (boostData != null && boostData.CooldownTime > 0.0f)
            {
                // E.g. 5 s left of a 20 s cooldown fills three quarters.
                amount = 1.0f - Mathf.Clamp01(RW_PlayerManager.BoostRechargeTimeLeft / boostData.CooldownTime);
            }
        }

        // Only a change touches the sprite.
        if (FilledSprite.fillAmount != amount)
        {
            FilledSprite.fillAmount = amount;
        }
    }
}
