/*
 * Shows a container object, plays five UITweener tweens forward from their start, then after three
 * seconds plays them all in reverse and hides the container 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class NewWorldReachedAnim : MonoBehaviour {
	public GameObject folder;
	public UITweener textScale;
	public UITweener lensFlareGroup;
	public UITweener lensFlareScale1;
	public UITweener lensFlareScale2;
	public UITweener whiteLayer;
	
	private void Awake(){
		// Starts hidden so nothing shows until Execute is called.
		folder.SetActive(false);
	}

	public void Execute(){
		folder.SetActive(true);
		
		// Each tween is reset first, so a replay begins from its start pose.
		textScale.ResetToBeginning();
		textScale.PlayForward();

		lensFlareGroup.ResetToBeginning();
		lensFlareGroup.PlayForward();

		lensFlareScale1.ResetToBeginning();
		lensFlareScale1.PlayForward();

		lensFlareScale2.ResetToBeginning();
		lensFlareScale2.PlayForward();

		whiteLayer.ResetToBeginning();
		whiteLayer.PlayForward();
		
		StartCoroutine(Hide());
	}

	private IEnumerator Hide(){
		yield return new WaitForSeconds(3.0f);

		textScale.PlayReverse();
		lensFlareGroup.PlayReverse();
		lensFlareScale1.PlayReverse();
		lensFlareScale2.PlayReverse();
		whiteLayer.PlayReverse();
		
		yield return new WaitForSeconds(2.5f);
		
		// Runs 5.5 seconds after Execute (3.0 + 2.5).
		folder.SetActive(false);
	}
}
