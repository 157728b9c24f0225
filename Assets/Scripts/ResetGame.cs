/*
 * Asks for confirmation through a dialog, then deletes the listed P31Prefs keys, clears timers and
 * downloaded prefs data, logs and broadcasts the reset, and reloads the current level.
 */
using UnityEngine;

public class ResetGame : Singleton<ResetGame> {

	public string[] resetTables;
	
	public bool reloadLevelOnReset = true;
	
	public void askForReset()
	{	
		Singleton<dBoxManager>.instance.createDialogBox("askBox", gameObject, "resetGameNow", "reset", "askForReset");
	}
	
	public void resetGameNow(string result)
	{
		
		// Any other dialog result leaves everything unchanged.
		if (result == "accept")
		{
			executeReset();
		}
		
	}
	

	public void executeReset()
	{
		Debug.Log("executeReset");
		foreach(string tableName in resetTables)
		{
			
			if (P31Prefs.hasKey(tableName))
			{
				DebugManager.cBug(this,"Delete tableName"+tableName);
				
				P31Prefs.removeObjectForKey(tableName);
			}
		}
		
		P31Prefs.synchronize();
		
		TimerManager.clearAllTimers ();
		if (Singleton<DownloadManager>.instance != null)
		{
			Singleton<DownloadManager>.instance.clearAllPlayerPrefsData();
		}
		
		EventTracker.LogEvent("Options_GameReseted");
		
		// Broadcast before the reload, so listeners in the current scene still receive it.
		Messenger.Broadcast(EventName.GameReset.GameReseted);
		
		Application.LoadLevel(Application.loadedLevel);
	}
}
