/*
 * Drops copies of the crumb prefab along this object's path, checking every 0.4 seconds after a
 * 0.5-second delay and dropping only after a move farther than minimumDistance. Crumbs are
 * parented under the "Top Down Camera" object and kept oldest-first so the oldest can be trimmed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreadCrumbs : MonoBehaviour {
	
	public GameObject BreadCrumb;
	/// <summary>
	/// Starts at the zero vector, so the first crumb appears once the object is more than
	/// minimumDistance from the origin.
	/// </summary>
	private Vector3 LastPosition;
	
	/// <summary>
	/// Static, so every instance shares it and each Start overwrites it with the same lookup.
	/// </summary>
	static Transform BreadCrumbParent = null;
	public float minimumDistance = 0.8f;
	public int maxCrumbCount = 200;
	LinkedList<GameObject> CrumbList;
	
	void Start()
	{
		BreadCrumbParent = GameObject.Find("Top Down Camera").transform;
		InvokeRepeating("DropBreadCrumb", 0.5f, 0.4f);
		
		// Created after scheduling; this works because the first call comes 0.5 seconds later.
		CrumbList = new LinkedList<GameObject>(); 
		
	}
	
	void DropBreadCrumb()
	{
		if(BreadCrumbParent != null)
		{
			if(Vector3.Distance(LastPosition, transform.position) > minimumDistance)
			{
				LastPosition = transform.position;
				GameObject instantiatedBreadcrumb = (GameObject) Instantiate(BreadCrumb, transform.position, transform.rotation);
				CrumbList.AddLast(instantiatedBreadcrumb);
				instantiatedBreadcrumb.transform.parent = BreadCrumbParent;
				
				// A cap of zero or less disables trimming; with 200, the 201st crumb causes the
				// first one to be destroyed.
				if(maxCrumbCount > 0 && CrumbList.Count > maxCrumbCount)
				{
					GameObject crumbToDelete = CrumbList.First.Value;
					CrumbList.RemoveFirst();
					Destroy(crumbToDelete);
				}
			}
		}
	}
}
