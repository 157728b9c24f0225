/*
 * Removes its whole game object after the inspector-set number of seconds, timed from Awake.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterSeconds : MonoBehaviour {
	public float seconds = 0;

	void Awake() {
		StartCoroutine(DestroyDelay());
	}
	
	IEnumerator DestroyDelay() {
		yield return new WaitForSeconds(seconds);
		Component.Destroy(this.gameObject);
	}
}
