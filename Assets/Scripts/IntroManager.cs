/*
 * Runs the intro scene; most public methods are called as animation events that play sounds, swap
 * materials, move the camera focus, step through labels and fire particles. On the very first
 * launch, Start records a flag in PlayerPrefs, which IntroRedirect reads, and shows showSkipButton
 * instead of the skip button until ShowSkipButton swaps them. IntroFinished can be reached from
 * the animation or the skip button but runs at most once: it fades the cinematic layer in and
 * loads the induction game scene 1.25 s later.
 */
using UnityEngine;
using System.Collections;

public class IntroManager : MonoBehaviour 
{
	public GameObject line1;
	public GameObject line2;
	public GameObject line3;
	public GameObject line4;
	public Material wcMaterial;
	public GameObject emptyAkkuGroup;
	public CinematicLayer cLayer;
	public Animation introAnim;

	
	private bool checkFinished;
	
	public GameObject[] labels;
	public GameObject inductionParticle;
	public GameObject inductionParticle_L;
	public GameObject shockWaveParticle;
	
	public Transform camFocus;
	public Transform[] camFocusPositions;
	
	private int currentLabel;
	
	public float timer;
	
	public GameObject showSkipButton;
	public GameObject skipButton;

	void Start()
	{
		cGlobals.hideActivityView();
		
		currentLabel = 0;
		// currentLabel is 0 here, so HideLabel returns at once.
		HideLabel();
		
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on during the intro.
		Screen.sleepTimeout = -1;
		
		if( PlayerPrefs.GetInt("veryFirstStart",0) == 0)
		{
			PlayerPrefs.SetInt("veryFirstStart",1);
			PlayerPrefs.Save();
			
			showSkipButton.SetActive(true);
			skipButton.SetActive(false);
		}
		else
		{
			showSkipButton.SetActive(false);
			skipButton.SetActive(true);
		}
		
		HideEmptyAkku();
	}
	
	// animation event method
	public void MakeWooshSound()
	{
		ObjectManager.getGameObject("introSoundManager").GetComponent<SoundManager>().playSound("woosh");	
	}
	
	// animation event method
	public void MakeWaveSound()
	{
		ObjectManager.getGameObject("introSoundManager").GetComponent<SoundManager>().playSound("wave");	
	}
	
	
	// animation event method
	public void MakeClickSound()
	{
		ObjectManager.getGameObject("introSoundManager").GetComponent<SoundManager>().playSound("click");	
	}
		
	// animation event method
	public void HideHoldLines1()
	{
		line1.SetActive(false);
		line2.SetActive(false);
	}
	
	// animation event method
	public void HideHoldLines2()
	{
		line3.SetActive(false);
		line4.SetActive(false);
	}
	
	// animation event method
	public void ChangeAkkuMaterial()
	{
		// Switches every ChangeAkkuToWC in the scene to wcMaterial.
		ChangeAkkuToWC[] cAkkus = FindObjectsOfType(typeof(ChangeAkkuToWC)) as ChangeAkkuToWC[];
	
		foreach(ChangeAkkuToWC akku in cAkkus)
		{
			akku.Change(wcMaterial);	
		}
	}
	
	// animation event method
	public void ShowEmptyAkku()
	{
		emptyAkkuGroup.SetActive(true);
	}
	
	// animation event method
	public void HideEmptyAkku()
	{
		emptyAkkuGroup.SetActive(false);
	}
	
	// animation event method
	public void IntroFinished()
	{
		if(checkFinished)
			return;
		
		checkFinished = true;
		
		cLayer.fadeIn(1.0f);
	
		StartCoroutine(LoadGame());		
	}
	
	IEnumerator LoadGame()
	{
		yield return new WaitForSeconds(1.25f);
			
		cGlobals.showActivityView();
		
		Application.LoadLevel("inductionGame");			
	}
	
	public void LayerFadeInOut()
	{
		// Skipped after IntroFinished, so no later fade-out follows the final fade-in.
		if(checkFinished)
			return;
		
		cLayer.fadeIn(0.2f);
		
		StartCoroutine(LayerFadeOut());
	}
	
	IEnumerator LayerFadeOut()
	{
		yield return new WaitForSeconds(0.5f);
		
		cLayer.fadeOut(0.2f);
	}
	
	public void ShowNextLabel()
	{
		foreach(GameObject go in labels)
		{
			// Labels destroyed by HideLabel compare equal to null in Unity and are skipped here.
			if(go != null)
			{
				go.SetActive(false);
			}
		}
		
		// Clamping keeps the index in range. With 3 labels, successive calls show indices 0, 1, 2,
		// then 2 again.
		currentLabel = Mathf.Clamp(currentLabel,0,labels.Length-1);
		
		labels[currentLabel].SetActive(true);
		
		currentLabel++;
	}
	
	public void HideLabel()
	{
		if( currentLabel <= 0 )
			return;
		
		// Fades the label shown last over 0.15 s and destroys it 1 s later.
		GameObject lastLabel = labels[currentLabel-1];
		
		TweenAlpha.Begin(lastLabel, 0.15f, 0);
		
		Destroy(lastLabel,1.0f);
	}
	
	public void ShowShockwaveParticle()
	{
		shockWaveParticle.SetActive(true);
	}
	
	public void ShowInductionParticle()
	{
		inductionParticle.SetActive(true);
		
		inductionParticle_L.SetActive(true);
	}
	
	public void SetFocus1()
	{
		TweenPosition.Begin(camFocus.gameObject, 0.5f, camFocusPositions[0].position );
	}
	
	public void SetFocus2()
	{
		// Jumps at once, while the other focus methods tween over 0.5 s. SetFocus5 tweens back to
		// this same point.
		camFocus.position = camFocusPositions[1].position;
	}
	
	public void SetFocus3()
	{
		TweenPosition.Begin(camFocus.gameObject, 0.5f, camFocusPositions[2].position );
	}
	
	public void SetFocus4()
	{
		TweenPosition.Begin(camFocus.gameObject, 0.5f, camFocusPositions[3].position );
	}
	
	public void SetFocus5()
	{
		TweenPosition.Begin(camFocus.gameObject, 0.5f, camFocusPositions[1].position );
	}
	
	public void ShowSkipButton()
	{
		showSkipButton.SetActive(false);
		skipButton.SetActive(true);
	}
	
	public void TouchSkipButton()
	{
		IntroFinished();
	}
}
