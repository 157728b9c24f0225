/*
 * On Start, deactivates four scene objects fetched by name through ObjectManager.getGameObject,
 * hiding them from view.
 */
using UnityEngine;

public class AndroidSettings : MonoBehaviour {
	// Use this for initialization
	private void Start () {
		ObjectManager.getGameObject("EveryPlayCheckBox").SetActive(false);
		ObjectManager.getGameObject("EveryPlayCheckBoxButton").SetActive(false);
		ObjectManager.getGameObject("sttings_bot_bg").SetActive(false);
		ObjectManager.getGameObject("checkBgSettings").SetActive(false);
	}
}
