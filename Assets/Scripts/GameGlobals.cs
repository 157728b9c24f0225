/*
 * Holds the central static game state: the status, three separate pause flags, a fake marker and
 * the app version, with static events for listeners. The back key turns master pause on and shows
 * a quit alert. Either closing of the alert clears master pause, and the app quits only on the
 * first button. The app version is stored twice, and getAppVersion gives -1 and logs an event when
 * the two copies differ.
 */
using UnityEngine;
using System;

public class GameGlobals : Singleton<GameGlobals>
{
	public enum GameStatus {NONE, MAINMENU, RUNNING, OPTIONS, ACHIEVEMENTS, SHOP, COMPETITION, SCORESCREEN, Intro, Pause, PlayerControl, End};
	/// <summary>
	/// Only gamePause raises pauseOnEvent and pauseOffEvent; masterPause and movePause just set
	/// their flags.
	/// </summary>
	private static bool gamePause = false;
	private static bool movePause = false;
	private static bool masterPause = false;
	public static Camera mainCamera;
	
	public static Action gameStartEvent;
	public static Action gameEndEvent;
	public static Action gameEndByUserEvent;
	public static Action pauseOnEvent;
	public static Action pauseOffEvent;
	
	protected static FakedSaveFloat playTime = new FakedSaveFloat();
	protected static int progressLevel = 0;
	
	private static GameStatus gameStatus;

	private static bool audioWasPlaying = false;

	private static bool gameFaked = false;
	
	/// <summary>
	/// "0" means not faked; isGameFaked also checks the flag, so setGameFake(0) still counts as
	/// faked.
	/// </summary>
	private static string fakeCode = "0";
	
	private static EncodedInt appVersion = new EncodedInt();
	private static SaveInt appVersionCheck = new SaveInt();
	
	void OnEnable ()
    {
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent += alertCancelled;
	}
	
	void OnDisable ()
    {
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent -= alertCancelled;
	}
	
	void Awake ()
    {
		Init();
	}

	public override void Init ()
	{
		DiagnosticManager.AwakeBegin(this);
		
		// AwakeBegin runs before the guard, so a repeated Init logs a begin line with no matching
		// end line.
		if (initialized) {
			return;
		}
		
		initialized = true;

		appVersion.eValue = Singleton<Preferences>.instance.appVersion;
		if (StringExtension.isNullOrEmpty(Singleton<Preferences>.instance.appVersionCheck)) {
			DebugManager.cBugError(this, "Please enter a valid value for appVersionCheck in Preferences!");
		} else {
			// An empty appVersionCheck logs an error and leaves appVersionCheck unset, which
			// getAppVersion then compares against appVersion.
			appVersionCheck.eValue = int.Parse(Singleton<Preferences>.instance.appVersionCheck);
		}
		
		lodInfo.init();
		
		Shader.WarmupAllShaders();
	
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;

		cGlobals.hideActivityView();

		// Keeps the screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		DiagnosticManager.AwakeEnd(this);
	}

	public void fireGameStartEvent ()
	{
		if (gameStartEvent != null) {
			gameStartEvent();
		}
	}
	
	public void fireGameEndEvent ()
	{
		if (gameEndEvent != null) {
			gameEndEvent();
		}
	}

	void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			masterGamePauseOn();
			EtceteraAndroid.showAlert(Singleton<langManager>.instance.getText("button", "quitAlart", "title"),
				Singleton<langManager>.instance.getText("button", "quitAlart", "msg"), Singleton<langManager>.instance.getText("button", "quitAlart", "button1"), Singleton<langManager>.instance.getText("button", "quitAlart", "button2"));
		}
	}
	
	void alertButtonClicked (string buttonText)
	{
		masterGamePauseOff();
		// The clicked text is matched against the localized label, so it only matches when the
		// same language text is returned as was shown.
		if (buttonText == Singleton<langManager>.instance.getText("button", "quitAlart", "button1")) {
			Application.Quit();	
		}
	}

	void alertCancelled ()
	{
		masterGamePauseOff();
	}

	#region *** Sets & Gets *** ---*---*- -*- -*---*---*--*--
	
	public int getProgressLevel()
	{
		return progressLevel;
	}
	
	public GameStatus getGameStatus()
	{
		return gameStatus;
	}

	public void setGameStatus(GameStatus gStatus)
	{
		gameStatus = gStatus;
	}

	public int getAppVersion ()
	{
		// Both copies 12 returns 12; 12 against 13 logs Version_Manipulation and returns -1, which
		// AskForUpdateManager counts as older than any non-negative server version.
		if (appVersion.eValue == appVersionCheck.eValue) {
			return appVersion.eValue;
		} else {
			EventTracker.LogEvent("Version_Manipulation");
			return -1;
		}
	}
	
	public void setGameFake (int index)
	{
		gameFaked = true;
		fakeCode = index.ToString();
	}
	
	public bool isGameFaked ()
	{
		if (gameFaked || fakeCode != "0") {
			return true;	
		} else {
			return false;	
		}
	}
	
	public string getFakeCode ()
	{
		return fakeCode;	
	}

	public bool isGamePause ()
	{
		return gamePause;
	}
	
	public bool isMasterGamePause ()
	{
		return masterPause;
	}

	public void gamePauseOn ()
	{
		gamePause = true;
		
		if (pauseOnEvent != null)
			pauseOnEvent();
	}

	public void gamePauseOff ()
	{
		gamePause = false;
		
		if (pauseOffEvent != null)
			pauseOffEvent();
	}
	
	public void masterGamePauseOn ()
	{
		masterPause = true;
	}
	
	public void masterGamePauseOff ()
	{
		masterPause = false;
	}

	public bool isMovePause ()
	{
		return movePause;
	}

	public void movePauseOn ()
	{
		movePause = true;
	}
	
	public void movePauseOff ()
	{
		movePause = false;
	}

	public float getPlayTime ()
	{
		return playTime.eValue;
	}
	
	#endregion
}
