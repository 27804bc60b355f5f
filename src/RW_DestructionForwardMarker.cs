/*
 * Only stores forwardObject, a GameObject reference set in the editor.
 */
using UnityEngine;

public class RW_DestructionForwardMarker : MonoBehaviour {
	
	public GameObject forwardObject;
}
