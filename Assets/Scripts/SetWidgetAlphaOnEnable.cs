/*
 * Each time this object is enabled, sets every listed widget's alpha to the stored value.
 */
using UnityEngine;

public class SetWidgetAlphaOnEnable : MonoBehaviour {
	public float alpha;
	public UIWidget[] widgets;
	void OnEnable(){
		foreach(UIWidget w in widgets){
			w.alpha = alpha;
		}
	}
}
