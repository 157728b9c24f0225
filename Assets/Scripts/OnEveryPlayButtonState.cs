/*
 * Looks up two named objects through ObjectManager each time it is enabled and keeps them in
 * fields.
 */
using UnityEngine;

public class OnEveryPlayButtonState : MonoBehaviour {
	GameObject button;
	GameObject checkButton;
	void OnEnable(){
		button = ObjectManager.getGameObject("EveryPlayCheckBoxButton");
		checkButton = ObjectManager.getGameObject("EveryPlayCheckBox");
	}
	public void Fade(){
	}
	
}
