/*
 * A statue that steps through StateObjects, with one active at a time, as rockets hit it.
 * Fractional counters advance on each launch and each hit, so RocketHitThreshold hits spread
 * evenly over the target points and states. Reaching the last state switches to the level-complete
 * screen.
 */
using UnityEngine;

public class RW_EndLevelStatue : MonoBehaviour {
	
	public GameObject[] StateObjects;
	
	public Transform[] TargetTransforms;
	
	public int RocketHitThreshold = 5;
	
	public string FXHitName;
	
	float RocketHitAmount;
	
	float MeshIncrementPerRocket;
	
	int LastMesh;
	
	float RocketLaunchAmount;

	float TransformIncrementPerRocket;
	
	public Transform CurrentTargetTransform
	{
		get
		{
			// This getter has a side effect: each read moves on toward the next target, clamped to
			// the last one.
			RocketLaunchAmount += TransformIncrementPerRocket;
			int index = (int)RocketLaunchAmount;
			index = index >= TargetTransforms.Length ? TargetTransforms.Length - 1 : index;
			return TargetTransforms[index];
		}
	}
	
	void Awake()
	{
		// E.g. 3 states and a threshold of 4 give 0.5 per hit: the counter reads 0.5, 1.0, 1.5 and
		// 2.0, so states 0, 1, 1, 2.
		MeshIncrementPerRocket = (float)(StateObjects.Length - 1) / RocketHitThreshold;
		TransformIncrementPerRocket = (float)(TargetTransforms.Length - 1) / RocketHitThreshold;
		
		UpdateMesh(0);
	}
	
	void RocketHit(Transform targetTransform)
	{
		RocketHitAmount += MeshIncrementPerRocket;
		
		RW_FXPool.Instance.ActivateFX(FXHitName, targetTransform.position, Quaternion.identity, transform);
		
		int index = (int)RocketHitAmount;
		if (index != LastMesh)
		{
			UpdateMesh(index);
		}
		
		// The statue in its final state ends the level.
		if (LastMesh == StateObjects.Length - 1)
		{
			RW_AppStartup.AppStartup.SwitchToLevelComplete();
		}
	}
	
	void UpdateMesh(int index)
	{
		// Indexes past the end are clamped, so the last state stays shown.
		LastMesh = index >= StateObjects.Length ? StateObjects.Length - 1 : index;
		for (int i = 0; i < StateObjects.Length; i++)
		{
			if (i == LastMesh)
			{
				StateObjects[i].SetActive(true);
			}
			else
			{
				StateObjects[i].SetActive(false);
			}
		}
	}
}
