/*
 * Loops a row of background prefabs along x as the player moves. Start sets the cycle length to
 * the slot width times the object count. Each frame, Update scales the player's x travel by the
 * parallax layer's xMoveScale and puts every object into its slot, either in the current cycle or
 * in the next one.
 */
using UnityEngine;

public class RW_ParallaxPrefabManager : MonoBehaviour
{
	public GameObject[] objects;
	public Bounds totalBounds;
	public float repeatPattern;
	public float startX;
	public RW_ParallaxLayer parallaxLayer;
	public float numPasses;
	public float remainder;
	public float xDelta;
	public float sizeObj = 130f;
	public float totalOffset;

	public RW_ParallaxPrefabManager()
	{
	}

	public void Start()
	{
		this.parallaxLayer = base.GetComponent<RW_ParallaxLayer>();
		// Only the first object's child renderers make up totalBounds.
		Renderer[] renderers = this.objects[0].GetComponentsInChildren<Renderer>();
		bool isFirst = true;
		this.totalBounds = default(Bounds);
		foreach (Renderer renderer in renderers)
		{
			if (isFirst)
			{
				isFirst = false;
				this.totalBounds = renderer.bounds;
			}
			else
			{
				this.totalBounds.Encapsulate(renderer.bounds);
			}
		}
		// The slot width is reset to 130 here, so any value set in the inspector is overwritten.
		this.sizeObj = 130f;
		this.repeatPattern = this.sizeObj * this.objects.Length;
	}

	public void Update()
	{
		// Zero means no start has been captured yet. If the player stands exactly at x = 0, it is
		// captured again on later frames.
		if (this.startX == 0f)
		{
			this.startX = RW_PlayerManager.Player.transform.position.x;
		}
		this.xDelta = (RW_PlayerManager.Player.transform.position.x - this.startX) * this.parallaxLayer.xMoveScale;
		// Example with 3 objects (cycle 390) and xDelta 600: 1 pass, offset 390, remainder 210.
		// Objects 0 and 1 move to 780 and 910; object 2 moves to 650.
		this.numPasses = Mathf.Floor(this.xDelta / this.repeatPattern);
		this.totalOffset = this.numPasses * this.repeatPattern;
		this.remainder = this.xDelta - this.totalOffset;
		int index = 0;
		foreach (GameObject patternObject in this.objects)
		{
			float x = 0f;
			// A slot whose start lies behind the remainder is moved one whole cycle ahead.
			if (this.remainder > index * this.sizeObj)
			{
				x = this.totalOffset + this.objects.Length * this.sizeObj + this.sizeObj * index;
			}
			else
			{
				x = this.totalOffset + index * this.sizeObj;
			}
			RW_Log.Log(string.Concat(new object[]
			{
				"Ass ",
				index,
				" - x ",
				x
			}), null);
			patternObject.transform.position = new Vector3(x, patternObject.transform.position.y, patternObject.transform.position.z);
			index++;
		}
	}
}
