/*
 * Component that only stores a level number and a level name.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {
	public int loadedLevel;
	public string loadedLevelName;
}
