/*
 * Trigger volumes that move the player's z position to NewOffset, or back to 0 for restore
 * triggers, when a collider tagged Player enters. The static flag is shared by every instance.
 * After any one trigger fires, all of them are blocked until the player's CharacterController
 * reports grounded. This allows one depth change per airborne stretch.
 */
using UnityEngine;

public class RW_Player_AdjustDepth : MonoBehaviour 
{
    public bool IsRestoreTrigger;
    public float NewOffset;

    private static bool ableToBeTriggered = true;

    public void OnTriggerEnter(Collider collider)
    {
        if (!ableToBeTriggered || !collider.CompareTag("Player"))
            return;

        GameObject go = RW_PlayerManager.Player.gameObject;
        if (IsRestoreTrigger)
        {
            go.transform.position = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0.0f);
        }
        else
        {
            go.transform.position = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, NewOffset);
        }
        RW_Log.Log("Triggered " + this.name);

        ableToBeTriggered = false;
    }

    public void Update()
    {
        // Every instance polls this in Update, so any active instance can reopen the shared flag.
        if (!ableToBeTriggered)
        {
            // Reset this as soon as we hit the ground
            if (RW_PlayerManager.Player.characterController.isGrounded)
                ableToBeTriggered = true;
        }
    }
}
