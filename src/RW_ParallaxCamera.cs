/*
 * Each frame, passes the camera's movement since the previous frame to every parallax layer found
 * at startup. It then wakes objects whose x lies within AIActivationOffset of the camera on either
 * side.
 */
using UnityEngine;

public class RW_ParallaxCamera : MonoBehaviour
{
    public Bounds worldBounds;
    public GameObject worldObject;
    public RW_ParallaxLayer[] layers;
    
    private Vector3 lastPosition;
    public float AIActivationOffset;
    
    public void Start()
    {
        lastPosition = transform.position;
        // Finds only the layers present and active when Start runs; layers added later never
        // receive movement.
        layers = (RW_ParallaxLayer[])GameObject.FindObjectsOfType(typeof(RW_ParallaxLayer));
    }
    
    private void LateUpdate()
    {
        Vector3 currentPosition = transform.position;
        Vector3 delta = currentPosition - lastPosition;
        
        foreach(RW_ParallaxLayer layer in layers)
        {
            layer.CameraMoved(delta);
        }
        
        // Stored after the layers move, so each frame's delta covers exactly one frame.
        lastPosition = currentPosition;
        
        float cameraX = camera.transform.position.x;
        // Example: camera x of 10 with an offset of 5 wakes objects between 5 and 15.
        RW_Activation_Manager.AwakeObjects(cameraX - AIActivationOffset, cameraX + AIActivationOffset);
    }
}
