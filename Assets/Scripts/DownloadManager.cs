/*
 * Fetches configured text resources from URLs and caches each result both in PlayerPrefs and in
 * the global value store. On init it indexes the inspector list by name and, after a short delay,
 * checks every entry. Cached values are loaded first. Entries are then fetched again either once
 * per session while online, or when their stored day-of-year stamp differs from today. A finished
 * request stores the text, flags whether it differs from the cached copy, and raises
 * downLoadReadyEvent with the download name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DownloadManager : Singleton<DownloadManager>
{
	/// <summary>
	/// Set in the inspector; names must be unique, since Init adds them to a dictionary and a
	/// duplicate key throws.
	/// </summary>
	public Download[] downloads;
	public enum downloadMode{ UpdateOnStartUp, CacheOneDay };
	public enum replacer{ langKey, langEntity };
	
	public static Action<string> downLoadReadyEvent;
	
	/// <summary>
	/// Holds the same Download objects as the array, keyed by name, so flags changed here are seen
	/// through both.
	/// </summary>
	private Dictionary<string, Download> downloadData = new Dictionary<string, Download>();
	
	/// <summary>
	/// The first updateAllData call is skipped because Init already schedules a full check.
	/// </summary>
	private bool firstSceneLoad = true;
	
	#region *** ClassDatas *** ---*---*- -*- -*---*---*--*--
	
	[Serializable]
	public class Download
	{	
		public string name;
		public string link;
		public replacer replaceWith;
		public downloadMode mode;
		[HideInInspector]
		public bool checkedInSession;
		[HideInInspector]
		public bool somethingNew = false;
	}
	
	#endregion ClassData
	
	#region *** DefaltMethods *** ---*---*- -*- -*---*---*--*--
	 
	void Awake ()
    {
		Init();
	}
	
	public override void Init ()
	{
		if (initialized) {
			return;
		}
		
		initialized = true;

	    DontDestroyOnLoad(this);
		DebugManager.cBug(this, "Awake");
		
		if (downloads == null)
			return;
		
		foreach (Download download in downloads) {
			downloadData.Add(download.name, download);	
		}
		
		StartCoroutine("delay");
		DiagnosticManager.AwakeEnd(this);
	}
	
	#endregion DefaultMethods
	
	#region *** MainMethods *** ---*---*- -*- -*---*---*--*--
	
	/// <summary>
	/// Runs the first full check 0.1 s after Init instead of inside it.
	/// </summary>
	IEnumerator delay ()
	{
		yield return new WaitForSeconds(.1f);
		checkDownloads(null);
	}
	
	void checkDownloads (string name)
	{
		DebugManager.cBug(this, "checkDownloads()");
		
		if (name == null) {
			
			foreach (Download dL in downloadData.Values) {
				
				// The string "null" is used as the default so that a missing key can be told apart
				// from a stored value.
				if (PlayerPrefs.GetString(dL.name, "null") != "null") {
					GlobalValueManager.addStringValue(dL.name, PlayerPrefs.GetString(dL.name));
				}
				
				if (PlayerPrefs.GetString(dL.name + "_new", "null") != "null") {
					if (PlayerPrefs.GetString(dL.name + "_new") == "true") {
						dL.somethingNew = true;	
					} else {
						dL.somethingNew = false;	
					}
				}
				
				//to every new internetconnection - normal mode
				if (dL.mode == downloadMode.UpdateOnStartUp && cGlobals.isInternetReachable() && !dL.checkedInSession) {
					// checkedInSession is set only after a successful response, so a failed or
					// empty fetch is tried again on the next full check.
					prepareRequest(dL);
				}
				
				//cache one day mode
				if (dL.mode == downloadMode.CacheOneDay) {
					// A fetch happens when the value or its stamp is missing, or when the stamp is
					// not today's day of year; for example, stamp "45" on day 46 refetches.
					// Otherwise the cached value is announced at once.
					if (PlayerPrefs.GetString(dL.name, "null") == "null" || 
						PlayerPrefs.GetString(dL.name + "_updateTime", "null") == "null" ||
						getNowTime() != PlayerPrefs.GetString(dL.name + "_updateTime")) {
							
						if (cGlobals.isInternetReachable()) {
							prepareRequest(dL);
						}
					} else {
						if (downLoadReadyEvent != null)
							downLoadReadyEvent(dL.name);	
					}
				}
			}
			
		} else {
			// Unlike the full check, this path ignores checkedInSession and does not load cached
			// values into the global store first.
			Download dL = new Download();
			if (downloadData.ContainsKey(name)) {
				dL = downloadData[name];
			
				//to every new internetconnection - normal mode
				if (dL.mode == downloadMode.UpdateOnStartUp && cGlobals.isInternetReachable()) {
					prepareRequest(dL);
				}
				
				//cache one day mode
				if (dL.mode == downloadMode.CacheOneDay) {
					if (PlayerPrefs.GetString(dL.name, "null") == "null" || 
						PlayerPrefs.GetString(dL.name + "_updateTime", "null") == "null" ||
						getNowTime() != PlayerPrefs.GetString(dL.name + "_updateTime")) {
						
						DebugManager.cBug(this, "nicht aktuell!!!!!!!!");	
						if (cGlobals.isInternetReachable()) {
							prepareRequest(dL);
						}
					} else {
						DebugManager.cBug(this, "aktuell!!!!!!!!");		
						if (downLoadReadyEvent != null)
							downLoadReadyEvent(name);	
					}
				}
					
			}
		}
	}
	
	void prepareRequest (Download dL)
	{
		DebugManager.cBug(this, "prepareRequest()");	
		string tmpLink = dL.link;
		
		// The placeholder "[replacer]" becomes either the language entity or the numeric language
		// ID, as chosen by replaceWith.
		if (tmpLink.Contains("[replacer]")) {
			
			if (dL.replaceWith == replacer.langEntity)
				tmpLink = tmpLink.Replace("[replacer]", Singleton<langManager>.instance.getLangEntity());
			
			if (dL.replaceWith == replacer.langKey)
				tmpLink = tmpLink.Replace("[replacer]", langManager.getLangID().ToString());
		}
		
		DebugManager.cBug(this, dL.name);
		StartCoroutine(serverRequest(dL.name, tmpLink));
	}
	
	IEnumerator serverRequest (string name, string path)
	{
		DebugManager.cBug(this, "serverRequest: '" + name + "' path: '" + path + "'");
		// Yielding the WWW object resumes the coroutine once the request has finished or failed.
		WWW serverData = new WWW(path);
		yield return serverData;
			
		if (serverData.error == null) {
			DebugManager.cBug(this, "'" + name + "' result: " + serverData.text);
			
			// An empty body or the literal "null" is dropped, so the cache keeps its old value and
			// no event fires.
			if (serverData.text.Length != 0 && serverData.text != "null") {
				requestFinishedHandler(name, serverData.text);
			}
				
		} else {
			DebugManager.cBug(this, name + " error: " + serverData.error);
		}
	}
	
	void requestFinishedHandler (string name, string content)
	{
		downloadData[name].checkedInSession = true;
		GlobalValueManager.addStringValue(name, content);
		
		// The new content is compared before the cache is overwritten; the default "nothing" makes
		// a first download count as new.
		if (PlayerPrefs.GetString(name, "nothing") != content) {
			downloadData[name].somethingNew = true;
			PlayerPrefs.SetString(name + "_new", "true");
		} else {
			downloadData[name].somethingNew = false;
			PlayerPrefs.SetString(name + "_new", "false");
		}
		
		PlayerPrefs.SetString(name, content);
		
		if (downloadData[name].mode == downloadMode.CacheOneDay) {
			// Only CacheOneDay entries get a day stamp, which checkDownloads compares with
			// getNowTime.
			PlayerPrefs.SetString(name + "_updateTime", getNowTime());
		}
		
		if (downLoadReadyEvent != null)
			downLoadReadyEvent(name);	
	}
	
	public void updateAllData ()
	{
		if (firstSceneLoad) {
			firstSceneLoad = false;
		} else {
			checkDownloads(null);
		}
	}
	
	public void updateData (string name, GameObject callbackHost, string callbackFunction)
	{
	}
	
	#endregion MainMethods
	
	#region *** PrivatMethods *** ---*---*- -*- -*---*---*--*--
	
	/// <summary>
	/// Returns the day of the year as text, 1 to 366. Because the year is not stored, the same day
	/// one year later still counts as current.
	/// </summary>
	string getNowTime ()
	{
		return DateTime.Now.DayOfYear.ToString();
	}
	
	#endregion
	
	#region *** SetedMethods *** ---*---*- -*- -*---*---*--*--
	
	public bool somethingNew (string name)
	{
		if (downloadData.ContainsKey(name)) {
			if (downloadData[name].somethingNew == true) {
				return true;	
			} else {
				return false;	
			}
		}
		
		return false;
	}
	
	public void markAsNotNew (string name)
	{
		if (downloadData.ContainsKey(name)) {
			downloadData[name].somethingNew = false;
			// The _new key is rewritten only if it already exists, so this never creates it.
			if (PlayerPrefs.GetString(name + "_new", "null") != "null") {
				PlayerPrefs.SetString(name + "_new", "false");
			}
		}
	}
	
	public void clearAllPlayerPrefsData ()
	{
		DebugManager.cBug(this, "Clear all PlayerPrefs Data");
		
		// Removes only the stored keys; in-memory values, flags and the global value store keep
		// their contents.
		foreach (Download dL in downloadData.Values) {
			if (PlayerPrefs.HasKey(dL.name))
				PlayerPrefs.DeleteKey(dL.name);
			
			if (PlayerPrefs.HasKey(dL.name + "_updateTime"))
				PlayerPrefs.DeleteKey(dL.name +  "_updateTime");
			
			if (PlayerPrefs.HasKey(dL.name + "_new"))
				PlayerPrefs.DeleteKey(dL.name + "_new");
		}
	}
	
	#endregion
}
