using UnityEngine;
using System.Collections.Generic;

///
// A class to accomplish mass activate/deactivate
///

public class RW_Activation_Manager : MonoBehaviour
{
	public class TransformSorter : IComparer<RW_Activation_Object>
	{
		public int Compare(RW_Activation_Object x, RW_Activation_Object y)
		{
			if (x == null)
			{
				return -1;
			}
			if (y == null)
			{
				return 1;
			}
			// The x difference is scaled by 1000 before truncation, so objects closer than 0.001
			// apart compare as equal.
			return (int)((x.ActivationPosition.x - y.ActivationPosition.x)* 1000.0f);
		}
	}
	public class TransformSorterBehaviour : IComparer<MonoBehaviour>
	{
		public int Compare(MonoBehaviour xAI, MonoBehaviour yAI)
		{
			if (xAI == null)
			{
				return -1;
			}
			if (yAI == null)
			{
				return 1;
			}
			return (int)((xAI.transform.position.x - yAI.transform.position.x)* 1000.0f);
		}
	}
	
	/// <summary>
	/// Used only as a search key for BinarySearch; it carries a position and has no game object.
	/// </summary>
	private class DummyObject : RW_Activation_Object
	{
		public Vector3 myPosition;
		
		public DummyObject(Vector3 pos)
		{
			myPosition = pos;
		}
		
		public GameObject ActivationObject
		{
			get
			{
				return null;
			}
		}
		public Vector3 ActivationPosition
		{
			get
			{
				return myPosition;
			}
		}
		
		public void OnActivated()
		{
			
		}
		
		public void OnDeactivated()
		{
			
		}
	}
	
	private static bool ListDirty = false;
	
	private static List<RW_Activation_Object> objectList = new List<RW_Activation_Object>();
	
	/// <summary>
	/// Negative infinity makes the first AwakeObjects start from index 0, which sweeps every object
	/// once.
	/// </summary>
	private static float LastCameraX = float.NegativeInfinity;
	
	public void Awake()
	{
		LastCameraX = float.NegativeInfinity;
	}
	
	public void OnDestroy()
	{
		objectList.Clear();	
	}
	
	/// <summary>
	/// Objects start inactive and the list is marked for re-sorting, so they stay hidden until
	/// AwakeObjects finds them inside the camera range.
	/// </summary>
	public static void AddObject(RW_Activation_Object activationObject)
	{
		objectList.Insert(objectList.Count, activationObject);
		(activationObject as MonoBehaviour).gameObject.SetActive(false);
		activationObject.OnDeactivated();
		ListDirty = true;
	}
	
	public static void RemoveObject(RW_Activation_Object activationObject)
	{
		objectList.Remove(activationObject);
	}
	
	public static void Reset()
	{
		objectList.Clear();
	}
	
	public static void AwakeObjects(float minX, float maxX)
	{
		// sort the list if it has changed since the last time we sorted it
		if (ListDirty == true)
		{
			// BinarySearch below only works on a list sorted by ActivationPosition.x, so every
			// insert must set ListDirty before the next search.
			objectList.Sort(new TransformSorter());
		}
		ListDirty = false;
		
		// we always check an buffer past the last position of the camera to avoid objects getting left behind
		float clampOrigin = Mathf.Min(minX, LastCameraX - 50);
		
		// get the index of the AI closest to the camera
		int startIndex = objectList.BinarySearch(new DummyObject(new Vector3(clampOrigin, 0, 0)), new TransformSorter());
		
		// if the object is not found, binary search returns the bitwise complement of the index where
		// the object would have been if it existed
		if (startIndex < 0)
		{
			startIndex = ~startIndex;
		}
		
		LastCameraX = minX;
		
		// get the index of the first object that is past the camera buffer
		int endIndex = objectList.BinarySearch(new DummyObject(new Vector3(maxX, 0, 0)), new TransformSorter());
		if (endIndex < 0)
		{
			endIndex = ~endIndex;
		}
		
		// make sure the end index is not out of bounds
		endIndex = Mathf.Min(endIndex + 1, objectList.Count);
		
		// iterate through all the object in the camera buffer and activate or deactivate them if needed
		for (int i = startIndex; i < endIndex; i++)
		{
		    RW_Activation_Object behaviour = objectList[i];
			MonoBehaviour monoBehaviour = behaviour as MonoBehaviour;
			
			// The buffer range can include objects outside [minX, maxX], so each one is checked
			// again here and turned off if it has left the view.
			if (monoBehaviour.transform.position.x < minX || monoBehaviour.transform.position.x > maxX)
			{
				if (monoBehaviour.gameObject.activeSelf == true)
				{
					monoBehaviour.gameObject.SetActive(false);
					behaviour.OnDeactivated();
				}
			}
			else
			{
				if (monoBehaviour.gameObject.activeSelf == false)
				{
					monoBehaviour.gameObject.SetActive(true);
					behaviour.OnActivated();
				}
			}
		}
	}
	
	/// <summary>
	/// Searches 100 units past each end and then filters to minX &lt;= x &lt; maxX on the live
	/// transform position.
	/// </summary>
	private static List<RW_Activation_Object> GetTypedObjectsInRange<T>(float minX, float maxX) where T :  MonoBehaviour
	{
		float bufferDist = 100.0f;
		
		// the searches below need the list sorted, as in AwakeObjects
		if (ListDirty == true)
		{
			objectList.Sort(new TransformSorter());
		}
		ListDirty = false;
		
		// get the object closest to the beginning camera buffer
		int startIndex = objectList.BinarySearch(new DummyObject(new Vector3(minX - bufferDist, 0, 0)), new TransformSorter());
		if (startIndex < 0)
		{
			startIndex = ~startIndex;
		}
		
		// get the index of the first object that is past the end buffer
		int endIndex = objectList.BinarySearch(new DummyObject(new Vector3(maxX + bufferDist, 0, 0)), new TransformSorter());
		if (endIndex < 0)
		{
			endIndex = ~endIndex;
		}
		
		List<RW_Activation_Object> matchingBehaviours = new List<RW_Activation_Object>();
		
		for (int i = startIndex; i < endIndex; i++)
		{
		    RW_Activation_Object behaviour = objectList[i];
			
			T typedObject = behaviour as T;
			
			if (typedObject == null)
				continue;
				
			if (typedObject.transform.position.x >= minX)
			{
				if (typedObject.transform.position.x < maxX)
				{
					matchingBehaviours.Add(behaviour);
				}
			}
		}
		
		return matchingBehaviours;
	}
	
	public static List<RW_Activation_Object> GetAIInRange(float minX, float maxX)
	{
		return GetTypedObjectsInRange<RW_AI_Base>(minX, maxX);
	}
	
	public static List<RW_Activation_Object> GetObjectsInRange(float minX, float maxX)
	{
		return GetTypedObjectsInRange<MonoBehaviour>(minX, maxX);
	}
	
	public class DistanceSorter : IComparer<RW_Activation_Object>
	{
		private Vector3 sortOrigin;
		
		public DistanceSorter (Vector3 origin)
		{
			sortOrigin = origin;
		}
		
		public int Compare (RW_Activation_Object firstObject, RW_Activation_Object secondObject)
		{
			if (firstObject == null)
			{
				return -1;
			}
			if (secondObject == null)
			{
				return 1;
			}
			MonoBehaviour first = firstObject as MonoBehaviour;
			MonoBehaviour second = secondObject as MonoBehaviour;
			
			float firstDistance = Vector3.Distance(sortOrigin, first.transform.position);
			float secondDistance = Vector3.Distance(sortOrigin, second.transform.position);
			
			// Truncating to int makes distances that differ by less than 1 compare as equal.
			return (int)(firstDistance - secondDistance);
		}
	}
}
