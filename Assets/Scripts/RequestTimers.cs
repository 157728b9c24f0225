/*
 * Keeps a set of named cooldown timers alive across sessions. Their keys are stored in prefs as a
 * comma-separated list, and the timers themselves are held by TimerManager. On startup, loadData
 * rebuilds each timer, drops finished ones and saves again. Afterwards a coroutine checks every
 * five seconds, but only in the mainMenu and gameMap scenes. A key that is not tracked counts as
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RequestTimers : Singleton<RequestTimers>
{
	public	float	startTime;
	
	/// <summary>
	/// Holds keys that are still running; once a key's timer finishes, the key is removed.
	/// </summary>
	private	List<string>	timerKeys	= new List<string>();
	
	private void Awake(){
	    Init();	
	}
	
	private void Init(){
		if(initialized == true){
			return;
		}
		initialized	= true;
		
		DebugManager.cBug (this, "Init()");
		
		DontDestroyOnLoad(this);	
		
		loadData();
		
		StartCoroutine(timersDelay());
	}
	
	private void loadData(){
		DebugManager.cBug (this, "loadData()");
		if(P31Prefs.hasKey("requestTimers")){
			DebugManager.cBug (this, "loadString: " + P31Prefs.getString("requestTimers"));
			// Splitting "a,,b" gives an empty entry; the isNullOrEmpty check skips it, and the
			// Contains check removes duplicates.
			string[] loadTimerKeys	= P31Prefs.getString("requestTimers").Split(new char[]{','});
			foreach (var key in loadTimerKeys) {
				if(key.isNullOrEmpty()){continue;}
				if(!timerKeys.Contains(key)){
					timerKeys.Add(key);
				}
			}
		}		

		// Removals are collected first, because changing a List while a foreach runs over it
		// throws InvalidOperationException.
		List<string> deleteList	= new List<string>();
		foreach (var key in timerKeys) {
			// Every loaded key is recreated with the same startTime before it is checked.
			TimerManager.createTimer(key, startTime, 0f, true).addOnUpdate = true;
			DebugManager.cBug (this, "hasTimerFinished: " + key);
			if(TimerManager.hasTimerFinished(key)){
				if(!deleteList.Contains(key)){
					deleteList.Add(key);
				}
				TimerManager.clearTimer(key);
				DebugManager.cBug (this, "ja");
			}
		}
		foreach (var key in deleteList) {
			if(timerKeys.Contains(key)){
				timerKeys.Remove(key);
			}
		}
		
		DebugManager.cBug (this, timerKeys.Count + " timers loaded");
		
		// Saving right after pruning stores the shortened key list.
		saveData();
	}

	private void saveData(){
		DebugManager.cBug (this, "saveData");
		
		// Joins the keys with commas and no trailing separator, so [a, b] becomes "a,b".
		string saveString	= string.Empty;
		int written	= 0;
		foreach (var key in timerKeys) {
			if(written != 0){
				saveString	+= ",";
			}
			saveString	+= key;
			written++;
		}
		DebugManager.cBug (this, "saveString: " + saveString);
		P31Prefs.setString("requestTimers", saveString);
		TimerManager.saveTimers();
	}
	
	private void checkTimers(){
		bool deleted					= false;
		List<string>	deleteList		= new List<string>();
		
		foreach (var key in timerKeys) {
			DebugManager.cBug(this, "check timer: " + key + " time: " + TimerManager.getTimer(key).time);
			if(TimerManager.hasTimerFinished(key)){
				if(!deleteList.Contains(key)){
					deleteList.Add(key);
				}
				TimerManager.clearTimer(key);
				deleted	= true;
			}
		}
		foreach (var key in deleteList) {
			if(timerKeys.Contains(key)){
				timerKeys.Remove(key);
			}
		}
		
		if(deleted){
			saveData();
		}
	}
	
	private IEnumerator timersDelay(){
		// Runs the check every five seconds, then starts a fresh copy of itself through
		// startDelay; the loop lasts as long as the component runs its coroutines.
		yield return new WaitForSeconds(5);
		if(Application.loadedLevelName == "mainMenu" || Application.loadedLevelName == "gameMap"){
			checkTimers();
		}
		startDelay();
	}
	
	private void startDelay(){
		StartCoroutine(timersDelay());
	}
	
	public void setTimer(string timerKey){
		DebugManager.cBug(this, "setTimer: " + timerKey);
		// A key already being tracked is ignored, so calling this again does not restart a running
		// timer.
		if(!timerKeys.Contains(timerKey)){
			timerKeys.Add(timerKey);
			TimerManager.createTimer(timerKey, startTime, 0f, true).addOnUpdate = true;
			TimerManager.resetTimer(timerKey);
			saveData();
		}
	}
	
	public bool hasTimerFinished(string timerKey){
		
		DebugManager.cBug(this, "hasTimerFinished(string " + timerKey + ")");
		if(timerKeys.Contains(timerKey)){
			if(TimerManager.hasTimerFinished(timerKey)){
				return true;
			}else
			{
				return false;
			}
		}else
		{
			// Keys that were never set, or were already removed, report true.
			return true;
		}
	}
}
