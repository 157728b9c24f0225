/*
 * At start, sets x and y scale to Percent percent of the screen's pixel width and height.
 */
using UnityEngine;

public class cStretch : MonoBehaviour {
	public float Percent;
	void Start () {
		Vector3 scale = gameObject.transform.localScale;
		scale.x = Screen.width*Percent/100;
		scale.y = Screen.height*Percent/100;
		gameObject.transform.localScale = scale;
	}
}
