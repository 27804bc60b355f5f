/*
 * A marker component. Objects that carry it don't spring spike traps.
 */
using UnityEngine;

public class RW_SpikeTrapIgnore : MonoBehaviour
{
	public RW_SpikeTrapIgnore()
	{
	}
}
