/*
 * Shows the career ladder of checkpoints. Markers already presented appear at once, and
 * checkpoints earned since the last visit are revealed one by one by a coroutine. The presented
 * count in GameGlobalsInduction is advanced and saved as soon as the reveal starts, and the back
 * buttons stay disabled until the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public class CareerLadder : MonoBehaviour {
	public ActivationAction	activation;
	/// <summary>
	/// There is one marker per checkpoint, indexed from zero, and both loops index it directly by
	/// checkpoint number.
	/// </summary>
	public GameObject[] multiplicatorObjects;
	
	public GameObject newWorld2Folder;
	public GameObject newWorld3Folder;
	public ParticleSystem pSystemWorld2;
	public ParticleSystem pSystemWorld3;
	public GameObject textWorld2;
	public GameObject textWorld3;
	
	public cButton[] buttonBack;

	public GameObject particleSystem;
	private int checkPoints;
	private int newCheckpoints;		

	
	void Awake(){
		newWorld2Folder.SetActive(false);
		newWorld3Folder.SetActive(false);
	}


	/// <summary>
	/// Resets to activation index 0 and hides every marker before the ladder is rebuilt.
	/// </summary>
	private void HideAll() {
		activation.activateByIndex(0);
		foreach(GameObject go in multiplicatorObjects) {
			go.SetActive(false);
		}
	}

	public void ShowCareerLadder() {
		DebugManager.cBug(this,"ShowCareerLadder");
		HideAll();
		int checkPointsTotal = Singleton<GameGlobalsInduction>.instance.checkPoints.eValue;
		int checkpointsPresented = Singleton<GameGlobalsInduction>.instance.checkPointsPresented.eValue;
		DebugManager.cBug(this,"checkPointsTotal: " + checkPointsTotal + "checkpointsPresented: " + checkpointsPresented);
		// The bound reduces to checkpointsPresented. With 12 total and 8 presented, markers 0 to 7
		// appear now and 8 to 11 are left for ShowDelayed. Indices 9 and 19 (the 10th and 20th
		// checkpoints) switch activation to 1 and 2.
		for(int i = 0; i < checkPointsTotal - (checkPointsTotal - checkpointsPresented); i++) {
			multiplicatorObjects[i].SetActive(true);
			if( i == 9 ) activation.activateByIndex(1);
			if( i == 19 ) activation.activateByIndex(2);
			
		}

		if(checkPointsTotal != checkpointsPresented) {
			StartCoroutine(ShowDelayed(checkpointsPresented, checkPointsTotal - checkpointsPresented));
			// Saved before the animation runs, so a later visit shows these checkpoints instantly.
			// ShowDelayed re-enables the back buttons when it finishes.
			Singleton<GameGlobalsInduction>.instance.checkPointsPresented.eValue = Singleton<GameGlobalsInduction>.instance.checkPoints.eValue;
			Singleton<GameGlobalsInduction>.instance.SaveGame();
			foreach (cButton button in 	buttonBack) {		button.MasterDeactivate();	}
		}
	}
	private IEnumerator ShowDelayed(int checkPoints, int newCheckPoints) {
		DebugManager.cBug(this,"ShowDelayed(int " + checkPoints + ",int " + newCheckPoints + ")");
		particleSystem.SetActive(false);
		bool showToolBox = false;
		yield return new WaitForSeconds(2.0f);
		DebugManager.cBug(this,"checkPoints + newCheckPoints: " + ( checkPoints + newCheckPoints ));
		// After a 2 second pause, one marker appears every 0.25 seconds. At index 9 or 19, that
		// world's presentation also plays, with a 2.5 second wait before the activation changes.
		for(int i = checkPoints; i < checkPoints + newCheckPoints; i++) {
			yield return new WaitForSeconds(0.25f);
			multiplicatorObjects[i].SetActive(true);
			if( i == 9 ) {
				PresentNewWorld2();
				yield return new WaitForSeconds(2.5f);
				activation.activateByIndex(1);
				showToolBox = true;
			};
			if( i == 19) {
				PresentNewWorld3();
				yield return new WaitForSeconds(2.5f);
				activation.activateByIndex(2);
				showToolBox = true;
			};
			
		}
		yield return new WaitForSeconds(1f);
		// The thresholds use the total count, so they fire on every visit with new checkpoints
		// once 20 or 30 is reached.
		if ( checkPoints + newCheckPoints >= 20 ) {
			Singleton<AchievementManager>.instance.addCount("reachCheckPoint20");
		}
		if ( checkPoints + newCheckPoints >= 30 ) {
			Singleton<AchievementManager>.instance.addCount("reachCheckPoint30");
			// The flag and the coins are saved together before the coin rain, so the 25000 reward
			// is granted exactly once, even if the screen closes during the rain.
			if(Singleton<GameGlobalsInduction>.instance.careerParticels == 0) {
				Singleton<GameGlobalsInduction>.instance.careerParticels = 1;
				Singleton<ResourceManager>.instance.addResourceValue("coin",25000);
				Singleton<ResourceManager>.instance.saveResources();
				Singleton<GameGlobalsInduction>.instance.SaveGame();
				particleSystem.SetActive(true);
				GlobalSoundManager.instance.playSound("coinRain");
				yield return new WaitForSeconds(4.5f);
				GlobalSoundManager.instance.playSound("cashRegister");
				GlobalSoundManager.instance.playSound("cash");
				particleSystem.SetActive(false);
			}
		}
		// Runs only if this reveal passed index 9 or 19.
		if( showToolBox ) {
			GamePlayController.instance.SpawnLevel();
		}
		
		foreach (cButton button in 	buttonBack) {		button.MasterActivate();	}

	}
	
	public void PresentNewWorld2() {
		StartCoroutine(PresentNewWorld2_Routine());
	}
	
	/// <summary>
	/// After 2.5 seconds, starts the world's particles and hides its text. This runs alongside
	/// ShowDelayed, which waits the same time.
	/// </summary>
	public IEnumerator PresentNewWorld2_Routine() {
		newWorld2Folder.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		pSystemWorld2.gameObject.SetActive(true);
		pSystemWorld2.Play(true);
		textWorld2.SetActive(false);
	}
	
	
	
	public void PresentNewWorld3() {
		StartCoroutine(PresentNewWorld3_Routine());
	}
	
	public IEnumerator PresentNewWorld3_Routine() {
		newWorld3Folder.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		pSystemWorld3.gameObject.SetActive(true);
		pSystemWorld3.Play(true);
		textWorld3.SetActive(false);		
	}
	
}
