/*
 * Start looks for a UILabel on this object when none is assigned, and calls doSet only if it finds
 * one.
 */
using UnityEngine;

public class GetParameter : MonoBehaviour {

	public UILabel label;
	public string prefix;
	public string parameter;
	public string suffix;

	void Start() {
		if(label == null) {
			label = gameObject.GetComponent<UILabel>();
			if(label == null)
				return;
		}
		doSet();
	}

	public void doSet() {

	}

}
