/*
 * Moves the camera each frame to follow the player at an offset that is smoothed toward a target.
 * Camera influence zones change that target, the smoothing speed, a minimum height, and can freeze
 * the follow point at where the player was standing. Focus bounds override all of this by easing
 * the camera toward the bounds' center. Update eases the offset and resolves a deferred stop, then
 * LateUpdate places the camera after the player has moved and clamps its height so the view stays
 * between MinY and MaxY. The static PlayerCamera is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class RW_PlayerCamera : MonoBehaviour
{
    public static RW_PlayerCamera PlayerCamera { get; private set; }
    public Vector2 Offset;
    public float MaxY = 400.0f;
    public float MinY = 0.0f;
    private float offsetLerpSpeed = 1.0f;
    private Vector2 currentOffset;
    private Vector2 targetOffset;
    private Vector3 playerPositionAtStop;
    public RW_CameraInfluence currentInfluence;
    private bool deferedCameraStop = false;
    private float cameraHalfHeight;
    private Bounds cameraBounds;
    private Vector3 cameraBoundsCenter;
    private bool cameraBoundsSet = false;
    
    private void Awake()
    {
        deferedCameraStop = false;

        PlayerCamera = this;
        targetOffset = currentOffset = Offset;

        Camera camera = GetComponent<Camera>();
        // orthographicSize is half the view's height in world units, so the Camera component must
        // be orthographic for the height clamp to match what is seen.
        cameraHalfHeight = camera.orthographicSize;
        cameraBoundsSet = false;
    }

    private void OnDestroy()
    {
        PlayerCamera = null;
    }

    private void Update()
    {
        if (deferedCameraStop)
        {
            // A stop that began in mid-air is held back until the player lands, so the frozen
            // follow point is taken at a grounded position.
            if (RW_PlayerManager.Player.characterController.isGrounded)
            {
                deferedCameraStop = false;
                playerPositionAtStop = RW_PlayerManager.Player.transform.position;
            }
        }

        // Mathf.Lerp clamps t to 1, so the offset closes a fraction of the gap each frame. For
        // example, speed 1 at 60 fps moves it about 1/60 of the remaining distance, and any speed
        // with speed * deltaTime of 1 or more snaps it straight to the target.
        currentOffset.x = Mathf.Lerp(currentOffset.x, targetOffset.x, offsetLerpSpeed * Time.deltaTime);
        currentOffset.y = Mathf.Lerp(currentOffset.y, targetOffset.y, offsetLerpSpeed * Time.deltaTime);
    }
    
    private void LateUpdate()
    {
        Vector3 newPosition = transform.position;
        // Focus bounds take priority over player following and over influence stops, and only the
        // y clamps below still apply.
        if (cameraBoundsSet)
        {
            newPosition.x = Mathf.Lerp(transform.position.x, cameraBoundsCenter.x, offsetLerpSpeed * Time.deltaTime);
            newPosition.y = Mathf.Lerp(transform.position.y, cameraBoundsCenter.y, offsetLerpSpeed * Time.deltaTime);

        }
        else
        {
            // The camera tracks the live player position when there is no influence, when the
            // influence does not stop the camera, or while a stop is still waiting for the player
            // to land.
            if ((currentInfluence == null) || (!currentInfluence.StopCamera) || deferedCameraStop)
            {
                newPosition.x = RW_PlayerManager.Player.transform.position.x + currentOffset.x;
                newPosition.y = RW_PlayerManager.Player.transform.position.y + currentOffset.y;
            }
            else
            {
                newPosition.x = playerPositionAtStop.x + currentOffset.x;
                newPosition.y = playerPositionAtStop.y + currentOffset.y;
            }
        }

        if ((currentInfluence != null) && (currentInfluence.SetMinY))
        {
            newPosition.y = Mathf.Max(newPosition.y, currentInfluence.MinY);
        }

        // Keeps the view edge inside MinY and MaxY. For example, with MinY 0, MaxY 400 and a half
        // height of 5, y stays between 5 and 395. If the range is narrower than the view, the MaxY
        // limit applied last wins.
        newPosition.y = Mathf.Max(MinY + cameraHalfHeight, newPosition.y);
        newPosition.y = Mathf.Min(MaxY - cameraHalfHeight, newPosition.y);
        transform.position = newPosition;
    }

    public void SetInfluence(RW_CameraInfluence influence)
    {
        this.SetZoneStats(influence);
    }

    public void ClearInfluence(RW_CameraInfluence influence)
    {
        // Only the influence that is currently active can clear itself, so leaving an older
        // overlapping zone does not wipe out a newer one.
        if (currentInfluence == influence)
        {
            this.currentInfluence = null;
            this.targetOffset = this.Offset;
            this.offsetLerpSpeed = 1.0f;
        }
    }

    public void SetZoneStats(RW_CameraInfluence influence)
    {
        // Entering the influence that is already active changes nothing, while a new influence
        // cancels any pending deferred stop before its own settings are applied.
        if (currentInfluence != influence)
        {
            this.deferedCameraStop = false;
            this.currentInfluence = influence;
            this.targetOffset = this.Offset + currentInfluence.InfluenceOffset;
            this.offsetLerpSpeed = currentInfluence.InfluenceLerpSpeed;
            if (currentInfluence.StopCamera)
            {
                if (RW_PlayerManager.Player.characterController.isGrounded)
                {
                    playerPositionAtStop = RW_PlayerManager.Player.transform.position;
                }
                else
                {
                    deferedCameraStop = true;
                }
            }
        }
    }

    public void SetFocusBounds(Bounds bounds)
    {
        this.cameraBounds = bounds;
        this.cameraBoundsCenter = bounds.center;
        // Keeps the camera's own depth so the bounds only change the x and y position.
        this.cameraBoundsCenter.z = transform.position.z;
        this.cameraBoundsSet = true;
    }

    public void ClearFocusBounds()
    {
        this.cameraBoundsSet = false;
    }

    void OnDrawGizmos()
    {
        if (cameraBoundsSet)
        {
            Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
            Gizmos.DrawCube(cameraBounds.center, cameraBounds.size);
        }
    }
}
