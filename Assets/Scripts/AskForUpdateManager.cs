/*
 * Compares the running app version with a server version read from the global value store and
 * shows an update dialog when the app is older. The server version is read again on init and each
 * time competition data arrives. The done flag limits the automatic prompt and askForUpdate to one
 * dialog per instance. The two "before" methods show the dialog on every call while an update is
 * needed, and otherwise let the requested action go ahead.
 */
using UnityEngine;

public class AskForUpdateManager : Singleton<AskForUpdateManager>
{
	public string appName, valueKeyForServerVersion;
	private bool done = false;
	
	/// <summary>
	/// Holds the last parsed server version; it is set to 0 when the global value store has no
	/// entry for valueKeyForServerVersion.
	/// </summary>
	private SaveInt serverVersion = new SaveInt();
	
	public override void Init ()
	{
		if (initialized) { 
			return;
		}
		
		done = false;
		getServerVersion();
		
		initialized = true;
	}
	
	#region *** Default Methods, Destructor *** ---*---*- -*- -*---*---*--*--
	
	void Awake ()
    {
		Init();
	}
	
	void OnEnable ()
    {
		CompetitionManager.competitionNewDataReceivedEvent += competitionNewDataReceived;
	}
	
	void OnDisable ()
    {
		CompetitionManager.competitionNewDataReceivedEvent -= competitionNewDataReceived;
	}
	
	#endregion
		
	#region *** Main - Methods *** ---*---*- -*- -*---*---*--*--
	
	void getServerVersion ()
	{
		// Only a null or empty value falls back to 0; any other text goes straight to int.Parse,
		// which throws on non-numeric input.
		if (StringExtension.notNullOrEmpty(GlobalValueManager.getStringValue(valueKeyForServerVersion))) {
			serverVersion.eValue = int.Parse(GlobalValueManager.getStringValue(valueKeyForServerVersion) );
		} else { 
			serverVersion.eValue = 0;
		}
	}
	
	void competitionNewDataReceived ()
	{
		getServerVersion();
		
		// Outside the main menu and score screen the new server version is only stored, and the
		// prompt waits for a later call.
		if (Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.MAINMENU || Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.SCORESCREEN) {
			if (needToUpdate() && done == false) {
				done = true;
				Singleton<dBoxManager>.instance.createDialogBox("askForUpdateBox", gameObject, string.Empty, "updateHint");
			}
		}
		
	}
	
	#endregion
	
	#region *** seted - Methods *** ---*---*- -*- -*---*---*--*--
	
	bool needToUpdate ()
	{
		// The comparison is strict, so equal versions need no update: app 12 with server 13 gives
		// true, 13 with 13 gives false.
		if (Singleton<GameGlobals>.instance.getAppVersion() < serverVersion.eValue) {
			return true;
		} else {
			return false;
		}
	}
	
	public bool askForUpdateNecessary ()
	{
		// Reports whether askForUpdate would show the dialog right now, without setting done.
		if (needToUpdate() && done == false) {
			return true;
		} else {
			return false;
		}
	}
	
	public void askForUpdate ()
	{
		if (needToUpdate() && done == false) {
			done = true;
			Singleton<dBoxManager>.instance.createDialogBox("askForUpdateBox", gameObject, string.Empty, "updateHint");
		}
	}
	
	/// <summary>
	/// Unlike askForUpdate, this ignores done and shows the dialog on every call while outdated;
	/// when current it opens the named GUI instead.
	/// </summary>
	public void askForUpdateBeforGui (string showGui)
	{
		if (needToUpdate()) {
			Singleton<dBoxManager>.instance.createDialogBox("askForUpdateBox", gameObject, string.Empty, "updateHint");
		} else {
			GUIManager.instance.showGUI(showGui);
		}	
	}
	
	public void askForUpdateBeforeParticipate ()
	{
		if (needToUpdate()) {
			Singleton<dBoxManager>.instance.createDialogBox("askForUpdateBox", gameObject, string.Empty, "updateHint");
		} else {
			// With DontRequireReceiver, the object tagged jigSawGlobals may lack a participateNow
			// handler without raising an error.
			GameObject.FindGameObjectWithTag("jigSawGlobals").SendMessage("participateNow", SendMessageOptions.DontRequireReceiver);
		}	
	}
	
	#endregion
}
