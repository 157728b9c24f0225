/*
 * On Start, sets the assigned widgetFade's maxAlpha to 1.0, full opacity.
 */
using UnityEngine;

public class AlphaFadeOs : MonoBehaviour {

	public widgetFade wFade;

	private void Start(){
		wFade.maxAlpha = 1.0f;
	}
}
