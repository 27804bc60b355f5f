/*
 * A rocket that waits disabled until OnEndLevelReleased. It then asks the statue for its next
 * target point and flies there with iTween along a jittered path. On arrival it sends RocketHit
 * with that target to the statue and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RW_EndLevelRocket : MonoBehaviour {
	
	public float RocketSpeed;
	
	public RW_EndLevelStatue Target;
	
	Transform endTransform;
	
	void Awake()
	{
		this.enabled = false;
	}
	
	void Update()
	{
		
	}
	
	void Explode()
	{
		Target.SendMessage("RocketHit", endTransform);
		Destroy(gameObject);
	}
	
	void OnEndLevelReleased()
	{
		// Reading CurrentTargetTransform advances the statue's target counter, so it is read only
		// once per rocket.
		endTransform = Target.CurrentTargetTransform;
		this.enabled = true;
		
		float distanceTraveled = (endTransform.position - transform.position).magnitude;
		// One segment per 15 units, at least 2. E.g. 40 units gives 2 segments: one random
		// waypoint at the midpoint, then the target itself.
		int numSegments = (int)(distanceTraveled / 15.0f);
		if (numSegments <= 1) 
		{
			numSegments = 2;	
		}
		
		List<Vector3> path = new List<Vector3>();
		Vector3 planarDist = (endTransform.position - transform.position) / numSegments;
		for (int i = 1; i < numSegments; i++)
		{
			// Each in-between waypoint is shifted up or down by as much as 10 units.
			Vector3 offset = new Vector3(0, Random.Range(-10.0f, 10.0f), 0);
			path.Add((transform.position + (planarDist * i))+ offset);
		}
		
		path.Add(endTransform.position);
		
		Hashtable args = new Hashtable();
		args.Add("name", "EndLevelRocketTween");
		// Flight time is straight-line distance over RocketSpeed, with linear easing.
		args.Add("time", distanceTraveled / RocketSpeed);
		args.Add("orienttopath", true);
		args.Add("path", path.ToArray());
		args.Add("oncomplete", "OnMoveComplete");
		args.Add("oncompletetarget", gameObject);
		args.Add("easetype", iTween.EaseType.linear);
		iTween.MoveTo(gameObject, args);
	}
	
	public void OnMoveComplete()
	{
		Explode();
	}
}
