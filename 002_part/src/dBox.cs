using UnityEngine;

/// <summary>
/// Holds only inspector references to its parts and runs no logic of its own.
/// </summary>
public class dBox : MonoBehaviour
{
	public Transform panelObject;
	public Transform headlineObject;
	public Transform textObject;
	public Transform backgroundObject;
	public Transform imageObject;
	
	
	// Use this for initialization
	void Start ()
	{
	}
}
