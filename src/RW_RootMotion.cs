/*
 * Measures the motion that each clip gives a root transform so it can be read back as per-frame
 * deltas. On Start, every AnimationState is sampled at its start and end to cache the root's start
 * and end position and facing. In each LateUpdate, or when a caller runs CalculateRootMotion
 * itself while ManuallyControlled is set, every state records the root's position and rotation
 * change since the last frame. The root's local position is then set back to zero so the animation
 * does not move the model on its own. The query methods return the cached start and end data.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_RootMotion : MonoBehaviour
{
	public Transform RootNode;
	
	public bool ManuallyControlled = false;
	public Dictionary<string, AnimInfo> AnimInfoStates;

	private Animation anim;

	public class  AnimInfo
	{
		public float currentNormalizedTime;
		public float previousNormalizedTime;

		public float currentWeight;
		
		public Vector3 currentPosition;
		public Vector3 previousPosition;
		public Vector3 startPosition;
		public Vector3 endPosition;
		
		public Vector3 currentAxis;
		public Vector3 previousAxis;
		public Vector3 startAxis;
		public Vector3 endAxis;
		public Quaternion totalRotation;
		
		public Vector3 deltaPosition;
		public Quaternion deltaRotation;

        public string AnimStateName;
	}



	// Use this for initialization
	void Start ()
	{
		// The null check keeps the state table from being built twice, because anim is only
		// assigned here.
		if (anim == null)
		{
			AnimInfoStates = new Dictionary<string, AnimInfo>();
			anim = gameObject.GetComponentInChildren<Animation>();
			anim.Sample();
			anim.Stop();

			foreach (AnimationState state in anim)
			{
				AnimInfoStates.Add(state.name, this.SetupAnimInfo(state));		
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if (!ManuallyControlled)
		{
            CalculateRootMotion();
		}
	}

	public void CalculateRootMotion()
	{
		foreach (AnimInfo info in AnimInfoStates.Values)
		{
            this.anim[info.AnimStateName].speed = 1;
			info.currentPosition = this.RootNode.position;
			info.currentNormalizedTime = this.anim[info.AnimStateName].normalizedTime;
			info.currentAxis = this.RootNode.TransformDirection(Vector3.forward);
			// Deltas are only produced while normalized time moves forward and the previous time
			// is above zero, so the first frame and any wrap back to the start both yield zero
			// motion.
			if ((info.currentNormalizedTime - info.previousNormalizedTime > 0) && (info.previousNormalizedTime > 0))
			{
				// The raw displacement since the last frame has the previous delta subtracted
				// before it is stored.
				info.deltaPosition = (info.currentPosition - info.previousPosition) - info.deltaPosition;
				info.deltaRotation = Quaternion.FromToRotation(info.previousAxis, info.currentAxis);
			}
			else
			{
				info.deltaPosition = Vector3.zero;
				info.deltaRotation = Quaternion.identity;
			}
			info.previousPosition = info.currentPosition;
			info.previousNormalizedTime = info.currentNormalizedTime;
			info.previousAxis = info.currentAxis;
		}
		// Zeroing the root's local offset after all states are read keeps the animated root
		// translation from moving the visible model.
		this.RootNode.localPosition = Vector3.zero;
	}

	public void RootMotionPaused()
	{
		foreach (AnimInfo info in AnimInfoStates.Values)
		{
			// Speed 0 freezes every state, and the next CalculateRootMotion call sets the speed
			// back to 1.
			this.anim[info.AnimStateName].speed = 0;
		}
		this.RootNode.localPosition = Vector3.zero;
	}

    /// <summary>
    /// Temporarily forces the state on at weight 1 with WrapMode.Once, then samples it at times 0
    /// and 1 to read the root's start and end position and facing. The previous enabled flag, wrap
    /// mode and weight are restored and sampled again, with the time left at 0.
    /// </summary>
    public AnimInfo SetupAnimInfo(AnimationState state)
	{
        bool prevEnabled = state.enabled;
        WrapMode prevWrapMode = state.wrapMode;
        float prevWeight = state.weight;

		AnimInfo thisAnim = new AnimInfo();
		thisAnim.AnimStateName = state.name;
        state.enabled = true;
        state.wrapMode = WrapMode.Once;
        state.weight = 1;
        state.normalizedTime = 0.0f;
        anim.Sample();
        thisAnim.startPosition = RootNode.position;
        thisAnim.currentPosition = thisAnim.startPosition;
        thisAnim.previousPosition = thisAnim.startPosition;
        thisAnim.startAxis = RootNode.TransformDirection(Vector3.forward);
        thisAnim.currentAxis = thisAnim.startAxis;
        thisAnim.previousAxis = thisAnim.startAxis;
        state.normalizedTime = 1.0f;
        anim.Sample();
        thisAnim.endPosition = RootNode.position;
        thisAnim.endAxis = RootNode.TransformDirection(Vector3.forward);
        thisAnim.totalRotation = Quaternion.FromToRotation(thisAnim.startAxis, thisAnim.endAxis);
        state.normalizedTime = 0.0f;
        state.enabled = prevEnabled;
        state.wrapMode = prevWrapMode;
        state.weight = prevWeight;
		anim.Sample();

		return thisAnim;
	}
	
	public void GetAnimationPositionInfo(string animName, out Vector3 start, out Vector3 end)
	{
		// The dictionary indexer throws KeyNotFoundException if animName is not one of the states
		// cached in Start.
		AnimInfo info = this.AnimInfoStates[animName];

		start = info.startPosition;
		end = info.endPosition;
	}
	
	public void GetAnimationDirectionStartEnd(string animName, out Vector3 direction, out float distance)
	{
		AnimInfo info = this.AnimInfoStates[animName];
		Vector3 dir = info.endPosition - info.startPosition;
		
		// For example, a start of (0,0,0) and an end of (0,0,3) give direction (0,0,1) and
		// distance 3. When start and end are equal, Vector3.Normalize returns the zero vector.
		direction = Vector3.Normalize(dir);
		distance = Vector3.Distance(info.endPosition, info.startPosition);
	}
}
