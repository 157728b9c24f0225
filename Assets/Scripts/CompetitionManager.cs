/*
 * Fetches competition data for the detected country and keeps it across scene loads.
 * CountryDetection's event calls countryLoaded, which starts loadData. loadData either reuses text
 * cached in PlayerPrefs, when the stored hour, day and month match now, or requests url with a
 * country query. The answer is parsed into serverAnswer, optionally copied into
 * GlobalValueManager, and announced through the static events. Resuming from pause and most scene
 * loads ask CountryDetection to locate again. Every entry point returns early when Preferences has
 * competitions deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CompetitionManager : Singleton<CompetitionManager> {
	public bool debugResult;
	public bool intoGlobalValues = false;
	public string url;
	private string countryCode;
	
	private Dictionary<string,string> serverAnswer;
	private bool competitionAvailable;
	
	private string lastLevelName = string.Empty;

	/// <summary>
	/// competitionAvailableEvent fires for both fresh and cached data.
	/// competitionNewDataReceivedEvent fires only after a server response.
	/// </summary>
	public static Action competitionAvailableEvent;
	public static Action competitionNewDataReceivedEvent;
	
	
	void OnApplicationPause(bool pause){
		// disable all code
		if(!Singleton<Preferences>.instance.isCompetitionActivated){
			return;
		}
		
		if(pause == false){
			Singleton<CountryDetection>.instance.LocateNow();
		}

	}
	
	void OnLevelWasLoaded(){
		// disable all code
		if(!Singleton<Preferences>.instance.isCompetitionActivated){
			return;
		}
		// lastLevelName still holds the previous scene here. The load straight after "FirstInit"
		// and any load of "emptyLevel" skip locating.
		if(lastLevelName != "FirstInit" && Application.loadedLevelName != "emptyLevel"){
			Debug.Log("LevelWasLoaded! - CountryDetection.instance.Locate()");
			Singleton<CountryDetection>.instance.LocateNow();
		}
		Debug.Log("lastLevelName: " + lastLevelName);
		lastLevelName = Application.loadedLevelName;	

	}
	void OnEnable(){
		CountryDetection.countryLoadedEvent += countryLoaded;
	}
	void OnDisable(){
		CountryDetection.countryLoadedEvent -= countryLoaded;		
	}
    void Awake () {
		Init();
	}
	/// <summary>
	/// When competitions are deactivated, initialized stays false and DontDestroyOnLoad is not
	/// applied.
	/// </summary>
	public override void Init(){
		if(initialized)
			return;
		// disable all code
		if(!Singleton<Preferences>.instance.isCompetitionActivated){
			return;
		}
		DiagnosticManager.AwakeBegin(this);
		DontDestroyOnLoad(this);
		lastLevelName = Application.loadedLevelName;
		
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}
				

	void countryLoaded(string countryCode){
		// disable all code
		if(!Singleton<Preferences>.instance.isCompetitionActivated){
			return;
		}
		
		// Stored so getCachedData can start a fresh request when the cache text is empty.
		this.countryCode = countryCode;
		StartCoroutine(loadData(countryCode));
	}
	
	IEnumerator loadData(string countryCode){
		// disable all code
		if(!Singleton<Preferences>.instance.isCompetitionActivated){
			yield break;
		}
		
		if(!cGlobals.isInternetReachable())
			yield break;
		
			
		int dataRequestedOnHour = PlayerPrefs.GetInt("compHour",-1);
		int dataRequestedOnDay = PlayerPrefs.GetInt("compDay",-1);
		int dataRequestedOnMonth = PlayerPrefs.GetInt("compMonth",-1);
		
		if(Singleton<Preferences>.instance.cacheServerData){
			if(dataRequestedOnHour == DateTime.Now.Hour){
				if(dataRequestedOnDay == DateTime.Now.Day){
					if(dataRequestedOnMonth == DateTime.Now.Month){
		        		getCachedData();
						yield break;
					}
				}
			}
		}
		string postUrl = url +"?country="+ countryCode;
		Debug.Log("Comp Manager - url: " +postUrl);
		WWW www = new WWW(postUrl);		
		
		yield return www;
		if (www.error == null) {
			if(www.text.Length > 0){
		    	serverAnswer = hlpManager.list.createDictionaryFromString(www.text);
				
				Debug.Log("CompetitionManager setCopetitionData 1");
				setCopetitionData();
				
				// The time stamp is written even when caching is off. In that case loadData never
				// reads it.
				PlayerPrefs.SetInt("compHour",DateTime.Now.Hour);
				PlayerPrefs.SetInt("compDay",DateTime.Now.Day);
				PlayerPrefs.SetInt("compMonth",DateTime.Now.Month);


				if(Singleton<Preferences>.instance.cacheServerData){
		    	cacheData(www.text);
				}
		    	competitionAvailable = true;
				
				if(competitionAvailableEvent != null){
		    		
					competitionAvailableEvent();
				}	
				if(competitionNewDataReceivedEvent != null){
		    		
					competitionNewDataReceivedEvent();
				}	
				Debug.Log("CompetitionManager competitionAvailableEvent");
			}else{
				Debug.Log("CompetitionManager empty answer!!");
				competitionAvailable = false;
			}
		}else{
			competitionAvailable = false;
	        Debug.Log("ERROR: "+ www.error);
	    }	
	}
	
	void setCopetitionData(){
		Debug.Log("CompetitionManager setCopetitionData start");
		// Add Month Prefix	
		if(serverAnswer.ContainsKey("serverMonth")){
			// Example: a serverMonth of "5" becomes "month5".
			serverAnswer["serverMonth"] = "month" +serverAnswer["serverMonth"];
		}
		foreach(KeyValuePair<string,string> entry in serverAnswer) {
			if(debugResult){
				Debug.Log("CompetitionManager_Answer: '"+entry.Key+"' : '"+entry.Value+"'");
			}
			if(intoGlobalValues){
				GlobalValueManager.addStringValue(entry.Key,entry.Value);
			}

		}
		Debug.Log("CompetitionManager setCopetitionData end");
	}
	
	

    void cacheData(string text){

		PlayerPrefs.SetString("compData", text);


	}

	/// <summary>
	/// Only the stamps are reset, so the next loadData goes to the server. The cached text remains.
	/// </summary>
	public void clearCachedData(){
		PlayerPrefs.SetInt("compHour",-1);
		PlayerPrefs.SetInt("compDay",-1);
		PlayerPrefs.SetInt("compMonth",-1);
	}

	void getCachedData(){
		string cachedText = PlayerPrefs.GetString("compData",string.Empty);
		if(StringExtension.notNullOrEmpty(cachedText)){
			Debug.Log("getCachedData");
        	serverAnswer = hlpManager.list.createDictionaryFromString(cachedText);		
   			setCopetitionData();
			competitionAvailable = true;
			if(competitionAvailableEvent != null){
				competitionAvailableEvent();
        	}								
		}else{
			Debug.Log("compDay empty");
			PlayerPrefs.SetInt("compHour",-1);
			PlayerPrefs.SetInt("compDay",-1);
			PlayerPrefs.SetInt("compMonth",-1);		
			StartCoroutine(loadData(countryCode));
		}

	}
	
	public bool isCompetitionAvailable(){
		return competitionAvailable;
	}
	public string getCompData(string key){
		// Call only after data has arrived and with a key present in the answer, since the
		// dictionary indexer needs both. An empty value returns the string "null".
		if(!StringExtension.isNullOrEmpty(serverAnswer[key])){
			return serverAnswer[key];
		}
		return "null";
		
	}
	

}
