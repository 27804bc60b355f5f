using UnityEngine;

/// <summary>
/// A simple script that colors a sprite by the current frame time.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class RW_HUDFPS : MonoBehaviour 
{
	public UISprite sprite;

	#region Unity functions
	// Update is called once per frame
	public void Update () 
	{
		// Green below about 22 ms per frame, yellow from 1/45 s, red from 1/30 s and slower; the
		// red test comes first because it is the stricter one.
		sprite.color = Color.green;
		
		if (Time.deltaTime >= (1/30.0f))
		{
			sprite.color = Color.red;
		}
		else if (Time.deltaTime >= (1/45.0f))
		{
			sprite.color = Color.yellow;
		}
	}
	#endregion
}
