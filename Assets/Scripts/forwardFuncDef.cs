using UnityEngine;

/// <summary>
/// A call a button makes: the method name sent to the targets (or to the objects with the tags in
/// fillTargetsByTag), with itself as the argument carrying the parameters.
/// </summary>
[System.Serializable]
public class forwardFuncDef
{
	public string name;
	public GameObject[] targets = new GameObject[0];
	public string[] fillTargetsByTag = new string[0];
	public int[] paramInt = new int[0];
	public string[] paramString = new string[0];
	public GameObject[] paramGameObj = new GameObject[0];
}
