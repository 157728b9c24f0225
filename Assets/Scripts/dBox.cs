using UnityEngine;

/// <summary>
/// Holds inspector references to its parts; its only logic frees its image material.
/// </summary>
public class dBox : MonoBehaviour
{
	public Transform panelObject;
	public Transform headlineObject;
	public Transform textObject;
	public Transform backgroundObject;
	public Transform imageObject;
	// The box's own copy of the image material, set by dBoxManager; it goes with the box.
	[HideInInspector]
	public Material imageMaterial;
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnDestroy ()
	{
		if(imageMaterial != null)
			Destroy(imageMaterial);
	}
}
