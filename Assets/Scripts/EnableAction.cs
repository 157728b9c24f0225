/*
 * Switches a list of behaviours on or off, skipping null entries; EnableByIndex leaves exactly one
 * enabled.
 */
using UnityEngine;

public class EnableAction : MonoBehaviour {

	public MonoBehaviour[] behaviours;

	public void EnableAll() {
		foreach(MonoBehaviour behaviour in behaviours) {
			if(behaviour != null) {
				behaviour.enabled = true;
			}
		}
	}



	public void DisableAll() {
		foreach(MonoBehaviour behaviour in behaviours) {
			if(behaviour != null) {
				behaviour.enabled = false;
			}
		}
	}
	

	public void EnableByIndex(int index)
	{
		DisableAll();
		// An index at or past Length leaves everything disabled; a negative index throws.
		if(index < behaviours.Length && behaviours[index] != null) {
			behaviours[index].enabled = true;
		}
	}
}
