/*
 * Produces one shared rotation, GlobalCoinRotation, that turns by TargetAngle degrees, holds, then
 * turns again. The last instance to start is exposed through CoinRotator.
 */
using UnityEngine;
public class RW_WorldCoinRotator : MonoBehaviour
{
    public static RW_WorldCoinRotator CoinRotator;
    public float RotationSpeedAngle = 5f;
    public float WaitTime = 1f;
    public float TargetAngle = 180f;
    public Vector3 RotationAxis = Vector3.up;
    [HideInInspector]
    public Quaternion GlobalCoinRotation = Quaternion.identity;

    private float angleAccumulator = 0f;
    private float currentWaitTime = 0f;
    private float totalRotation = 0f;

    private void Start()
    {
        CoinRotator = this;
    }
    private void Update()
    {
        // RotationSpeedAngle is taken as radians per second and converted to degrees; for example,
        // 5 gives about 286 degrees per second, so the default 180 is reached in about 0.63 s and
        // then held for just over WaitTime.
        float angleToMove = RotationSpeedAngle * Time.deltaTime * Mathf.Rad2Deg;
        angleAccumulator += angleToMove;

        if (angleAccumulator >= TargetAngle)
        {
            angleAccumulator = TargetAngle;
            if (currentWaitTime <= WaitTime)
            {
                currentWaitTime += Time.deltaTime;
            }
            else
            {
                currentWaitTime = 0f;
                angleAccumulator = 0f;
                // The finished step is added to the base angle, which wraps to 0 at 360 so it
                // stays small.
                totalRotation += TargetAngle;
                if (totalRotation >= 360f)
                {
                    totalRotation = 0f;
                }
            }
        }

        GlobalCoinRotation = Quaternion.AngleAxis(totalRotation + angleAccumulator, RotationAxis);
    }
}
