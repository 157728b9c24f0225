using UnityEngine;

/// <summary>
/// Awake runs before any Start and does nothing yet.
/// </summary>
public class InitPlayerPrefs : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {

	}
}
