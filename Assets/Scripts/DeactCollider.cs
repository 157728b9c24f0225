/*
 * Turns the assigned collider on or off; coll must be set beforehand.
 */
using UnityEngine;

public class DeactCollider : MonoBehaviour {

	public Collider coll;

	public void Activate() {
		coll.enabled = true;
	}

	public void Deactivate() {
		coll.enabled = false;
	}
}
