/*
 * A bomb that explodes after ExplosionDelay seconds or when radial destruction reaches it. While
 * counting down it sends the hint object its progress. When it explodes it spawns a pain object
 * that lasts a short time, destroys itself, and plays an explosion effect from the FX pool. It
 * registers with the activation manager in Awake and removes itself in OnDestroy.
 */
using UnityEngine;

public class RW_TimedExplodingObject : MonoBehaviour, RW_Activation_Object
{
	public GameObject HintObject;
	
	public GameObject PainObject;
	
	public string ExplosionFXName;
	
	public float ExplosionDelay = 1f;
	private float ExplosionTimeLeft;

	public RW_TimedExplodingObject()
	{
}

	public GameObject ActivationObject
	{
		get
		{
			return base.gameObject;
		}
	}

	public void Awake()
	{
		if (this.HintObject != null)
		{
			this.HintObject.SetActive(true);
		}
		this.ExplosionTimeLeft = this.ExplosionDelay;
		RW_Activation_Manager.AddObject(this);
	}

	public void OnActivated()
	{
		base.gameObject.SetActive(true);
	}

	public void OnDeactivated()
	{
	}

	public Vector3 ActivationPosition
	{
		get
		{
			return base.transform.position;
		}
	}

	public void OnRadialDestruction(DeathReason deathReason)
	{
		this.Explode();
	}

	public void Update()
	{
		this.ExplosionTimeLeft -= Time.deltaTime;
		if (this.HintObject != null && this.HintObject.activeInHierarchy)
		{
			// Progress runs from 0 to 1. With a delay of 1 and 0.25 seconds left, the hint
			// receives 0.75.
			this.HintObject.SendMessage("UpdateNormalizedTimeLeft", (this.ExplosionDelay - this.ExplosionTimeLeft) / this.ExplosionDelay, SendMessageOptions.DontRequireReceiver);
		}
		if (this.ExplosionTimeLeft < 0f)
		{
			this.Explode();
		}
	}

	private void Explode()
	{
		if (this.HintObject != null)
		{
			this.HintObject.SetActive(false);
		}
		GameObject spawnedPain = Object.Instantiate(this.PainObject) as GameObject;
		spawnedPain.transform.position = base.transform.position;
		spawnedPain.transform.rotation = Quaternion.identity;
		// The spawned pain object lasts 0.25 seconds.
		Object.Destroy(spawnedPain, 0.25f);
		Object.Destroy(base.gameObject);
		// Destroy is deferred until the end of the frame, so the transform can still be read here.
		RW_FXPool.Instance.ActivateFX(this.ExplosionFXName, base.transform.position, Quaternion.identity, null);
	}

	public void OnDestroy()
	{
		RW_Activation_Manager.RemoveObject(this);
	}
}
