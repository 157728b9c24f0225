using UnityEngine;

public class cStretch : MonoBehaviour {
	public float Percent;
	void Start () {
		Vector3 t = gameObject.transform.localScale;
		// Percent 50 on a 1080x1920 screen gives a scale of 540 by 960; z is kept.
		t.x = Screen.width*Percent/100;
		t.y = Screen.height*Percent/100;
		gameObject.transform.localScale = t;
	}
}
