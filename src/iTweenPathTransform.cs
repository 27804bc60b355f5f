/**
 * 	iTweenPath Behaviour with Transforms
 *
 *	Rather than dealing with serialized point structures to generate paths
 *	this version contains Transform objects that define the path.
 */

using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Pixelplacement/iTweenPathTransform")]
public class iTweenPathTransform : MonoBehaviour{
	//The name of the path object for acclimating between c#, javascript and boo. C# doesn't have to use this since it has direct API contact with the object.
	public string pathName = string.Empty;	

	//The path color in the editor window.
	public Color pathColor = Color.cyan;
	
	//The path's node transforms
	public List<GameObject> nodes = new List<GameObject>();
	
	//Has this path been initialized.
	public bool initialized = false;
	
	//What name should this path have when it's first created?
	public string initialName = string.Empty;
	
	//Should this path be visible in the scene view?
	public bool pathVisible = true;

	//Should the transforms for this path be visible in the scene view?
	private bool _transformsVisible = false;

	/**
	 *	The Transforms that define this path are modified to follow the right options.
	 */
	public bool TransformsVisible{
		get{
			return _transformsVisible;
		}
		set{
			_transformsVisible = value;

			foreach(GameObject node in nodes){
				// This reapplies the flags to every node already in the list, so toggling also
				// affects nodes created earlier.
				node.hideFlags = _transformsVisible ? HideFlags.None : HideFlags.HideInHierarchy | HideFlags.HideInInspector;
			}
		}
	}

	//Reset to reliable values.
	void Reset(){
		nodes.Clear ();

		// Two is the minimum OnDrawGizmos will draw. Both nodes start at this object's position,
		// so the path has zero length until they are moved.
		for(int i=0; i<2;i++){
			GameObject node = new GameObject();
			node.transform.position = gameObject.transform.position;
			// Nodes are parented under the path object so they move along with it.
			node.transform.parent = gameObject.transform;

			// The setter touches only nodes that are already in the list, so these new nodes must
			// get their flags here.
			if(!TransformsVisible){
				node.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
			}

			nodes.Add (node);
		}
	}

	//Draw the path when it's supposed to be visible and when there are nodes to be shown.
	void OnDrawGizmos(){
		// The node count is checked before drawing, so nothing is drawn until the path has two
		// points.
		if(pathVisible && nodes.Count >= 2){
			iTween.DrawPath(GetTransforms().ToArray(), pathColor);
		}
	}

	//Just like Gizmos, but for when the gameObject holding this path component is selected.
	void OnDrawGizmosSelected(){
		OnDrawGizmos();
	}

	/**
	 *	Get a collection of Transform components rather than GameObjects.
	 */
	public List<Transform> GetTransforms(){
		List<Transform> transforms = new List<Transform>();
		
		foreach(GameObject node in nodes.ToArray()){
			transforms.Add (node.transform);
		}
		
		return transforms;
	}
	
	/**
	 *	Retrieve the array of Transforms.
	 */
	public Transform[] GetPath(){
		return GetTransforms().ToArray();
	}
	
	/**
	 *	Retrieve the Path as an array of Transforms in reversed order.
	 */
	public Transform[] GetPathReversed(){
		List<Transform> transformsList = GetTransforms();
		transformsList = transformsList.GetRange(0,transformsList.Count); //make a copy so we don't affect the original
		transformsList.Reverse();
		return transformsList.ToArray();
	}
}
