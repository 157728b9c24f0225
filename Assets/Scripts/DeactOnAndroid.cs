/*
 * Deactivates its own GameObject, with no condition checked, once the component starts.
 */
using UnityEngine;

public class DeactOnAndroid : MonoBehaviour {

	void Start () {
   		// Children of this object also become inactive in the hierarchy.
   		gameObject.SetActive(false);
 	}
}
