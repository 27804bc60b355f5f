/*
 * Each frame, grows a visible sphere to ScaleFactor times SphereScale and hits whatever is inside
 * it: physics colliders on DestructionLayerMask, and AI objects found through
 * RW_Activation_Manager. Both checks share RW_Bigfoot_GroundPound.alreadyHitList, so an object is
 * hit only once across frames and across every sphere that uses the list. A hit kills an AI, or
 * else broadcasts OnRadialDestruction, and then spawns coins set by the ground-pound boost rank.
 * The sphere destroys itself once its Animation stops playing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RW_ConcussionSphere : MonoBehaviour
{
    public float SphereScale;
    public GameObject RenderObject;
    public LayerMask DestructionLayerMask;
    public float ScaleFactor = 60;

    /// <summary>
    /// Coins spawned for each hit object, read once in Awake from the "CoinModifier" of the
    /// GroundPound boost's current rank; zero or less spawns none.
    /// </summary>
    int numberOfCoins;
	
	void Awake()
	{
		int rank;
		BoostInformation.RankData data = BoostInformation.GetRankAndData(Boost.GroundPound, out rank);
		numberOfCoins = data.ModifierIntValue("CoinModifier");
	}

    /// <summary>
    /// Diameter of the sphere, recomputed at the start of Update so both hit checks use this
    /// frame's size.
    /// </summary>
    float myScale;

    void CheckOverlapHits(int layerMask)
    {
        // Radius is half the diameter: ScaleFactor 60 and SphereScale 0.5 give myScale 30 and
        // radius 15.
        Collider[] colliders = Physics.OverlapSphere(transform.position, myScale / 2, layerMask);
          
        foreach (Collider col in colliders)  
        {
            if (RW_Bigfoot_GroundPound.alreadyHitList.Contains(col.gameObject))
            {
                continue;
            }

            // A marker redirects the hit to its forwardObject instead of the collider's own
            // object.
            RW_DestructionForwardMarker forwardMarker = col.gameObject.GetComponent<RW_DestructionForwardMarker>();
            if (forwardMarker)
            {
                // The forward target is recorded too, so it is hit once however it is reached.
                if (!RW_Bigfoot_GroundPound.alreadyHitList.Contains(forwardMarker.forwardObject))
                {
                    OnHitSomething(forwardMarker.forwardObject);
                    RW_Bigfoot_GroundPound.alreadyHitList.Add(forwardMarker.forwardObject);
                }
            }
            else
            {
                OnHitSomething(col.gameObject);
            }
            // The collider's own object is recorded even when it only forwarded the hit, so later
            // frames skip it at once.
            RW_Bigfoot_GroundPound.alreadyHitList.Add(col.gameObject);
        }
    }


    void CheckAIHits()
    {
        // AI checks use a radius 2.5 units larger than the physics check: myScale 30 gives (30 +
        // 5) / 2 = 17.5.
        float radius = ((myScale + 5) / 2);
        // The manager narrows candidates by x range only; the distance check below then keeps just
        // those inside the true sphere.
        List<RW_Activation_Object> objects = RW_Activation_Manager.GetAIInRange(transform.position.x - radius, transform.position.x + radius);
        foreach (RW_Activation_Object activationObject in objects)
        {
            GameObject go = activationObject.ActivationObject;
            if (RW_Bigfoot_GroundPound.alreadyHitList.Contains(go))
            {
                continue;
            }

            Vector3 offset = (this.transform.position - go.transform.position);
            // The magnitude counts all three axes, so an object in the x range can still be too
            // far off in y or z.
            if (offset.magnitude > radius) continue;

            OnHitSomething(go);
            RW_Bigfoot_GroundPound.alreadyHitList.Add(go);
        }
    }



        

    void Update()
    {
        myScale = ScaleFactor * SphereScale;
        // Only x and y grow; z stays 1.
        RenderObject.transform.localScale = new Vector3(myScale, myScale, 1);

        CheckOverlapHits(DestructionLayerMask.value);
        CheckAIHits();
        

        // The sphere lives as long as its Animation plays, and this frame's hits have already run
        // before it is destroyed.
        if (animation.isPlaying == false)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnHitSomething(GameObject go)
    {
        // AI handling wins: when a RW_AI_CollisionHandling is found on the object or its children,
        // the broadcast is skipped.
        RW_AI_CollisionHandling ai = go.GetComponentInChildren<RW_AI_CollisionHandling>();
        if (ai != null)
        {
            ai.HandlePlayerCausedDeath(DeathReason.DeathTouch);
        }
        else
        {
            // DontRequireReceiver lets objects with no OnRadialDestruction handler ignore the
            // message without an error.
            go.BroadcastMessage("OnRadialDestruction", DeathReason.DeathTouch, SendMessageOptions.DontRequireReceiver);
        }

        for (int i = 0; i < numberOfCoins; ++i)
        {

            // Each coin lands at a random offset of up to 8 units in x and y around the hit
            // object, with z unchanged.
            GameObject coin = Instantiate(RW_GameData.GameData.BoostInfo.GroundPound.CoinPrefab, go.transform.position + new Vector3(UnityEngine.Random.Range(-8f, 8f),UnityEngine.Random.Range(-8f, 8f), 0), Quaternion.identity) as GameObject;
            // Run on the coin, so the sphere's end in the meantime does not stop it.
            RW_CoinBase coinBase = coin.GetComponent<RW_CoinBase>();
            coinBase.StartCoroutine(ReleaseCoins(coinBase));
        }
    }

    IEnumerator ReleaseCoins(RW_CoinBase coin)
    {
        // CoinMagnet is called 0.05 seconds after the coin is spawned.
        yield return new WaitForSeconds(0.05f);
        // Any exception from CoinMagnet is caught and discarded, so it goes no further than this
        // coroutine.
        try
        {
            coin.CoinMagnet();
        }
        catch (Exception)
        {

        }
    }      
}
