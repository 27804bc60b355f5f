/*
 * Flies a row of grenade sprites one at a time into the widget manager's aim point, each arrival
 * granting one point of progress. The chain runs by messages: AnimateGrenade starts a tween,
 * OnMoveComplete hides the grenade and broadcasts GiveProgress with this object as sender, and the
 * receiver answers OnNextGrenade. That call starts the next grenade or, after the last one, tells
 * the parent to transition off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RW_UI_RankGrenadeManager : MonoBehaviour {
    public RW_UI_ChallengeWidgetManager WidgetManager;
    public GameObject Explosion;
    public GameObject[] Grenades;
    /// <summary>
    /// Starting local positions are captured in Awake so that ResetGrenades can put every grenade
    /// back.
    /// </summary>
    Vector3[] OriginalPositions;
	int LastAnimatedIndex = -1;
	
	public void Awake() {
		OriginalPositions = new Vector3[Grenades.Length];
		int count = 0;
		foreach(GameObject grenade in Grenades) {
			OriginalPositions[count] = grenade.transform.localPosition;
			count++;
		}
	}
	
	public void ResetGrenades() {
		int count = 0;
		foreach(GameObject grenade in Grenades) {			
			grenade.SetActive(true);
			grenade.transform.localPosition = OriginalPositions[count];
			count++;
		}
		
	}
    

    public void AnimateGrenade(int index) {
		LastAnimatedIndex = index;
        List<Vector3> pathPoints = new List<Vector3>();
        Vector3 aimTarget = WidgetManager.AimTarget;
        Vector3 delta = aimTarget - Grenades[index].transform.position;
        // The path's midpoint lies halfway across the gap and a tenth of the vertical gap away
        // from the grenade.
        Vector3 intermediatePos = new Vector3(delta.x*0.5f, delta.y*0.1f, 0.0f);
        pathPoints.Add(Grenades[index].transform.position + intermediatePos);
        pathPoints.Add(aimTarget);
        
        Hashtable hash = new Hashtable();
        hash.Add("name", "EndLevelRocketTween");
        hash.Add("time", 0.5f);
        hash.Add("path", pathPoints.ToArray());
        hash.Add("oncomplete", "OnMoveComplete");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(Grenades[LastAnimatedIndex], hash);
    }
    
    void OnMoveComplete() {
        Grenades[LastAnimatedIndex].SetActive(false);
        WidgetManager.BroadcastMessage("GiveProgress", gameObject);
    }
    
    void OnNextGrenade() {
        LastAnimatedIndex++;
        if (LastAnimatedIndex == Grenades.Length) {
			transform.parent.SendMessage("DoTransitionOff");
			return;
		}
		AnimateGrenade(LastAnimatedIndex);
    }
}
