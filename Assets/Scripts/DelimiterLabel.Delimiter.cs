/*
 * Rewrites the label's text through hlpManager's delimiter, preferring this object's own UILabel
 * when present.
 */
using UnityEngine;

public partial class DelimiterLabel : MonoBehaviour {
	
	
	public void Delimiter() {
		if(gameObject.GetComponent<UILabel>() != null) {
			label = gameObject.GetComponent<UILabel>();
		}
		
		label.text = hlpManager.nummeric.delimiter(label.text);
	}
}
