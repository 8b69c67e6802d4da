/*
 * Spawns numbered ring copies named prs_1, prs_2 and so on as siblings of this object. childCount
 * holds the highest number, so the last ring can be found by name and removed.
 */
using UnityEngine;

public class MainPointerRing : MonoBehaviour
{

	public GameObject ring_Model;

	[HideInInspector]
	public int childCount;


	public void e_genrateRings (Vector3 localPosition, Quaternion localRotation)
	{
		childCount++;
		GameObject prs_Instance = Instantiate (ring_Model, localPosition, localRotation) as GameObject;
		prs_Instance.name = "prs_" + childCount;
		prs_Instance.transform.parent = transform.parent.transform;

	}

	public int e_childCount {
		get { return childCount; }
	}

	public int e_resetPrimaryIdentifier {
		set { childCount = value; }
	}

	public void e_removeLastRing ()
	{
		// If no object has that name, nothing is destroyed and the count is kept.
		GameObject prs_gameObject = GameObject.Find ("prs_" + childCount);
		if (prs_gameObject != null) {
			DestroyImmediate (prs_gameObject);
			childCount--;
		}
	}

	public void e_destroyPointerRing ()
	{
		DestroyImmediate (gameObject);
	}
}
