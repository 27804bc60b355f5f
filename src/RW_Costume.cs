/*
 * Serializable record of a costume's cost, names and prefab name.
 */
using UnityEngine;
using System;


[System.Serializable()]
public class RW_Costume {
	
	public int Cost;
	public string InternalName;
	public string VisibleName;
	public string BigBurtPrefabName;
	
	public RW_Costume()
	{
		
	}
}
