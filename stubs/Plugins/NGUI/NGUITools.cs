// Stand-in for NGUI 2.x helpers (NGUITools, NGUIMath): only the calls the game makes.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Makes a copy of prefab under parent, at the parent's origin with no rotation and unit
	/// scale, on the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public static class NGUIMath
{
	/// <summary>
	/// Shifts a position by half a pixel where the graphics device samples pixels at their corner
	/// (Direct3D 9 on Windows). The devices here (Android, OpenGL ES) sample at pixel centres, so
	/// the position comes back unchanged.
	/// </summary>
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		return pos;
	}
}
