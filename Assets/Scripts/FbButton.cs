/*
 * Shows either the login or the logout button, depending on whether SocialNetworkingInterface
 * reports a valid Facebook session that the user activated, and checks again every quarter second
 * while the object is active.
 */
using UnityEngine;
using System.Collections;

public class FbButton : MonoBehaviour {

	public GameObject loginButton;
	public GameObject logoutButton;

	void OnEnable() {
		// Stops any earlier polling loop, so that re-enabling never runs two loops side by side.
		StopAllCoroutines();
		check();
	}

	private void check() {
		if(SocialNetworkingInterface.instance.isSessionValidAndFacebookActivatedByUser()) {
			setButtonAct();
		}
		else {
			setButtonDeact();
		}
		StartCoroutine(waitForCheck());
	}

	private IEnumerator waitForCheck() {
		yield return new WaitForSeconds(0.25f);
		check();
	}

	private void setButtonAct() {
		loginButton.SetActive(false);
		logoutButton.SetActive(true);
	}

	private void setButtonDeact() {
		loginButton.SetActive(true);
		logoutButton.SetActive(false);
	}

	private void hideButtons() {
		loginButton.SetActive(false);
		logoutButton.SetActive(false);
	}

	public void clickLogin() {
		// Hides both buttons; the next poll, within 0.25 s, shows one again according to the
		// session state.
		hideButtons();
		SocialNetworkingInterface.instance.activateFacebook();
		SocialNetworkingInterface.instance.login();
	}

	public void clickLogout() {
		setButtonDeact();
		SocialNetworkingInterface.instance.deactivateFacebook();
		SocialNetworkingInterface.instance.logout();
	}

}
