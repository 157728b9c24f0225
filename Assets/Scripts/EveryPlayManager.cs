/*
 * Records gameplay videos with Everyplay in response to GameGlobals events. A recording starts at
 * game start, pauses and resumes with the game pause, and stops at game end. Recording needs both
 * the build switch from Preferences, which is cleared when the device does not support Everyplay,
 * and the user switch stored in PlayerPrefs. Only a normal game end marks the last video as ready
 * for playback.
 */
using UnityEngine;

public class EveryPlayManager : Singleton<EveryPlayManager>
{
	#region *** VariablesAndOtherData *** ---*---*- -*- -*---*---*--*--
	
	[HideInInspector]
	public bool activatedInBuild = false;
	[HideInInspector]
	public bool activatedByUser = false;
	
	#endregion
	
	#region *** DefaultMethods *** ---*---*- -*- -*---*---*--*--
	
	void OnEnable ()
    {
		GameGlobals.gameStartEvent += gameStart;
		GameGlobals.gameEndEvent += gameEnd;
		GameGlobals.gameEndByUserEvent += gameEndByUser;
		GameGlobals.pauseOnEvent += gamePauseOn;
		GameGlobals.pauseOffEvent += gamePauseOff;
	}
	
	void OnDisable ()
    {
		GameGlobals.gameStartEvent -= gameStart;
		GameGlobals.gameEndEvent -= gameEnd;
		GameGlobals.gameEndByUserEvent -= gameEndByUser;
		GameGlobals.pauseOnEvent -= gamePauseOn;
		GameGlobals.pauseOffEvent -= gamePauseOff;
	}
	
	void Awake ()
    {
		Init();
	}
	
	public void Init ()
	{
		if (initialized) {
			return;
		}
		
		initialized = true;
		
		DontDestroyOnLoad(this);
		
		activatedInBuild = Singleton<Preferences>.instance.isEveryPlayActivated;
		DebugManager.cBug(this, "activatedInBuild: " + activatedInBuild);
		
		if (!activatedInBuild) {
			return;	
		}
		
		DebugManager.cBug(this, "Everyplay.IsSupported(): " + Everyplay.IsSupported());
		
		if (Everyplay.IsSupported() == false) {
			activatedInBuild = false;
		}

		// -1 means the user has never chosen; switchUserActivation stores 0 for off and 1 for on.
		int storedChoice = PlayerPrefs.GetInt("everyPlayActivatedByUser", -1);
		DebugManager.cBug(this, "tmpFromPrefs: " + storedChoice);
		
		if (storedChoice != -1) {
			if (storedChoice == 0) {
				activatedByUser = false;
			} else {
				activatedByUser = true;	
			}
		} else {
			// With no stored choice, recording defaults to on unless lodInfo reports a render
			// detail of 2 or lower.
			activatedByUser = true;
			if (lodInfo.getRenderDetail() <= 2) {
				DebugManager.cBug(this, "Render Dateil <= 2");
				activatedByUser = false;
			}
		}
		
		VariablesConsole.instance.AddVariable("Everyplay.IsSupported(): ", Everyplay.IsSupported().ToString());
		
		DebugManager.cBug(this, "Awake materAct: '" + activatedInBuild + "' userAct: '" + activatedByUser + "'");
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	#endregion
	
	#region *** MainMethods *** ---*---*- -*- -*---*---*--*--
	
	public bool activated ()
	{
		if (activatedInBuild && activatedByUser) {
			return true;	
		} else {
			return false;	
		}
	}

	void gameStart ()
	{
		DebugManager.cBug(this, "gameStart()");
		
		if (activated()) {
			VariablesConsole.instance.AddVariable("StartRecording: ", "true");
			Everyplay.StartRecording();
			// Cleared at each start so that an older video is not offered while a new recording
			// runs.
			lastVideoAvailable = false;
			DebugManager.cBug(this, "gameStart() started");
		}
	}
	
	/// <summary>
	/// Stops a running or paused recording at a normal game end and offers its playback.
	/// </summary>
	void gameEnd ()
	{
		DebugManager.cBug(this, "gameEnd() " + Everyplay.IsRecording());
		// A paused recording is stopped as well, which covers a game that ends while paused.
		if (Everyplay.IsRecording() || Everyplay.IsPaused()) {
			VariablesConsole.instance.AddVariable("StopRecording: ", "true");
			Everyplay.StopRecording();
			lastVideoAvailable = true;
		}
		DebugManager.cBug(this, "gameEnd() end");
	} 
	
	void gameEndByUser ()
	{
		DebugManager.cBug(this, "gameEndByUser()");
		if (Everyplay.IsRecording() || Everyplay.IsPaused()) {
			DebugManager.cBug(this, "gameEndByUser() - 1");
			if (Everyplay.IsRecording() || Everyplay.IsPaused()) {
				DebugManager.cBug(this, "gameEndByUser() - 2");
				VariablesConsole.instance.AddVariable("gameEndByUser StopRecording: ", "true");
				Everyplay.StopRecording();
				// A game ended by the user leaves no video offered for playback.
				lastVideoAvailable = false;
			}
		}
	}
	
	void gamePauseOn ()
	{
		DebugManager.cBug(this, "gamePauseOn()");
		// Only an active recording is paused, and gamePauseOff resumes only a paused one, so both
		// do nothing when no recording exists.
		if (Everyplay.IsRecording()) {
			VariablesConsole.instance.AddVariable("PauseRecording: ", "true");
			Everyplay.PauseRecording();
		}
	}
	
	void gamePauseOff ()
	{
		DebugManager.cBug(this, "gamePauseOff()");
		if (Everyplay.IsPaused()) {
			Everyplay.ResumeRecording();
		}
	}
	
	/// <summary>
	/// Set by gameStart, gameEnd and gameEndByUser, and read by playBackAviable.
	/// </summary>
	bool lastVideoAvailable = false;
	
	public bool playBackAviable ()
	{
		return lastVideoAvailable;	
	}
	
	public void setScore (int score)
	{
		Everyplay.SetMetadata("score", score);
	}
	
	public void startPlayBack ()
	{
		VariablesConsole.instance.AddVariable("startPlayBack: ", "true");
		Everyplay.PlayLastRecording();
	}
	
	/// <summary>
	/// Flips the user switch and stores it as 0 or 1 for the next Init; a recording already running
	/// is not stopped.
	/// </summary>
	public void switchUserActivation ()
	{
		if (activatedByUser) {
			activatedByUser = false;
			PlayerPrefs.SetInt("everyPlayActivatedByUser", 0);
			DebugManager.cBug(this, "Everyplay turned off");
		} else {
			activatedByUser = true;
			PlayerPrefs.SetInt("everyPlayActivatedByUser", 1);
			DebugManager.cBug(this, "Everyplay turned on");
		}
	}
	
	public bool isEveryPlayActivatedByUser ()
	{
		return activatedByUser;	
	}
	
	public void showService ()
	{
		Everyplay.ShowWithPath("/feed/game");
	}
	
	#endregion
}
