/*
 * On Start, deactivates two objects fetched by name through ObjectManager, then places the top and
 * bottom option containers at local y -28 and 28.
 */
using UnityEngine;

public class AndroidOptions : MonoBehaviour {
	// Use this for initialization
	private void Start () {
		ObjectManager.getGameObject("options_record_game_bg").SetActive(false);
		ObjectManager.getGameObject("options_button_recording").SetActive(false);

		// X and Z stay zero, so each container's local position is reset to only its Y offset.
		Vector3 pos = Vector3.zero;
		pos.y = -28f;
		ObjectManager.getGameObject("optionsContainerTop").transform.localPosition = pos;
		pos.y = 28f;
		ObjectManager.getGameObject("optionsContainerBot").transform.localPosition = pos;
	}
}
