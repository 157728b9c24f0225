using UnityEngine;

/// <summary>
/// One difficulty bundle of level parts: the templates ProcLevelManager picks from and
/// instantiates. LevelDataManager fills it from the level layouts.
/// </summary>
public class ProcPart : MonoBehaviour
{
	public GameObject[] procParts;
}
