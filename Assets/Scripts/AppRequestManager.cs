/*
 * Keeps a local list of game requests keyed by request id, filled from the request_ids of a launch
 * URL and from a graph query for the user's apprequests. The list is saved as one delimited string
 * in P31Prefs under "AppRequestManager-Data". Init loads that string once, and later changes
 * rewrite the whole list through savePlayerPrefsData. sendNewEvent raises
 * newRequestsAvailableEvent whenever at least one stored request is not done. Sending a request
 * opens the Android apprequests dialog, and the Facebook dialog events pass its outcome to the
 * callback stored by the latest sendAppRequest call.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


/// <summary>
/// Handels app Invites via game requests.
/// </summary>

public class AppRequestManager : Singleton<AppRequestManager> 
{
	/// <summary>
	/// Raised only by sendNewEvent, and only while some stored request is not done.
	/// </summary>
	public static System.Action newRequestsAvailableEvent;
	/// <summary>
	/// OnEnable subscribes getMeRequestsHandler here, and the same delegate is handed to the graph
	/// query, so every subscriber receives the apprequests response.
	/// </summary>
	public static System.Action<string, object> getMeRequestsHandlerEvent;
	/// <summary>
	/// Holds only the callback of the latest sendAppRequest, so a later call replaces it. Dialog
	/// success reports the result URL with true, and failure reports the error message with false.
	/// </summary>
	private System.Action<string, bool>  callBackEvent;
	/// <summary>
	/// When set, meUserLoaded starts the graph query for apprequests as soon as the user is loaded.
	/// </summary>
	public bool checkRequestsOnMeUserLoaded;

	/// <summary>
	/// Keyed by request id. Done requests stay here, flagged, until DelteRequestFromList removes
	/// them.
	/// </summary>
	public Dictionary<string, fbRequest> requests = new Dictionary<string, fbRequest> ();
	public string[] validDataKeys;
		
	private List<string> validDataKeysList = new List<string>();
	public System.Action<string, object> openGraphRequestCompletionHandlerEvent;
	
	/// <summary>
	/// OnDisable removes exactly these handlers, so a disabled instance stops reacting to dialogs
	/// and user loads.
	/// </summary>
	void OnEnable()
	{
		FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrl; 
		FacebookManager.dialogFailedEvent += dialogFailed; 
		SocialNetworkingInterface.meUserLoadedEvent += meUserLoaded;
		getMeRequestsHandlerEvent += getMeRequestsHandler;
	}


	void OnDisable()
	{
        FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent -= dialogFailed;
		SocialNetworkingInterface.meUserLoadedEvent -= meUserLoaded;
		getMeRequestsHandlerEvent -= getMeRequestsHandler;
	}	
	
	void Awake () 
	{
		Init();
	}
	
	public override void Init ()
	{
		// Awake calls Init. This guard keeps a second call from adding the keys again and
		// reloading saved data over the current list.
		if (initialized) 
		{
			return;
		}

		DebugManager.cBug(this, "Init!!"); 
		DontDestroyOnLoad(this);
		initialized = true;
		
		foreach(string key in validDataKeys)
		{
			validDataKeysList.Add(key);
		}
		validDataKeysList.Add("N");
		
		loadPlayerPrefsData();
	}
	
	private void loadPlayerPrefsData()
	{
		if(P31Prefs.hasKey("AppRequestManager-Data"))
		{
			DebugManager.cBug(this, "LoadString: " + P31Prefs.getString("AppRequestManager-Data")); 
			
			// An empty saved string returns before sendNewEvent, so no event is raised for it.
			if(P31Prefs.getString("AppRequestManager-Data").isNullOrEmpty())
			{
				return;
			}
			
			// Records are separated by '|' and fields by ';': id;fromUid;fromName;msg;data;done.
			// Name, message and data are saved escaped, so they may hold either character.
			string[] records = P31Prefs.getString("AppRequestManager-Data").Split('|');
			
			
			foreach(string record in records)
			{
				// Example: "987;123;Friend;Hi;N;0" gives id 987, sender 123, name "Friend",
				// message "Hi", empty data and done false.
				string[] fields = record.Split(';');
				
				string requestId = fields[0];
				string fromUid = string.Empty;
				if(fields[1] != "N")
				{
					fromUid = fields[1];
				}
				string fromName = string.Empty;
				if(fields[2] != "N")
				{
					fromName = System.Uri.UnescapeDataString(fields[2]);
				}
				string msg = string.Empty;
				if(fields[3] != "N")
				{
					msg = System.Uri.UnescapeDataString(fields[3]);
				}
				string dataString = string.Empty;
				if(fields[4] != "N")
				{
					dataString = System.Uri.UnescapeDataString(fields[4]);
				}
				bool done = false;
				if(fields[5] == "1")
				{
					done = true;
				}

				// On a duplicate id the first record wins. A record without a sender rebuilds its
				// request from the id alone.
				if(!requests.ContainsKey(requestId))
				{
					if(fromUid.isNullOrEmpty())
					{
						requests.Add(requestId, new fbRequest(requestId));	
					}
					else
					{
						requests.Add(requestId, new fbRequest(requestId, fromUid, fromName, msg, dataString, done));	
						
					}	
				}
			}			
		}
		DebugManager.cBug(this, "loadP31PrefsData   count: " + requests.Count); 
		// Runs after every load that gets past the empty-string check, so listeners learn about
		// pending requests at startup.
		sendNewEvent();
	}
	
	/// <summary>
	/// An unknown id changes nothing and skips the save.
	/// </summary>
	public void DelteRequestFromList(string requestId)
	{
		if(requests.ContainsKey(requestId))
		{
			requests.Remove(requestId);
			savePlayerPrefsData();
		}
	}
	
	public void savePlayerPrefsData()
	{
		DebugManager.cBug(this, "saveP31PrefsData"); 
		
		// The counter puts '|' only between records, never before the first one.
		int counter = 0;
		string saveString = string.Empty;
		foreach(fbRequest request in requests.Values)
		{
			if(counter != 0)
			{
				saveString += "|";
			}
			
			saveString += request.requestId;
			saveString += ";";
			// "N" marks an empty field, and loadPlayerPrefsData maps it back to an empty string.
			if(request.fromUid.isNullOrEmpty())
			{
				saveString += "N";
			}
			else
			{
				saveString += request.fromUid;
			}
			saveString += ";";			
			// For a done request only the id, the sender and the "1" flag carry content; name,
			// message and data are written as "N".
			if(request.fromName.isNullOrEmpty() || request.done)
			{
				saveString += "N";
			}
			else
			{
				saveString += System.Uri.EscapeDataString(request.fromName);
			}
			saveString += ";";
			if(request.msg.isNullOrEmpty() || request.done)
			{
				saveString += "N";
			}
			else
			{
				saveString += System.Uri.EscapeDataString(request.msg);
			}
			saveString += ";";
			if(request.data.isNullOrEmpty() || request.done)
			{
				saveString += "N";
			}
			else
			{
				saveString += System.Uri.EscapeDataString(request.data);
			}			
			saveString += ";";
			if(request.done)
			{
				saveString += "1";
			}
			else
			{
				saveString += "0";
			}
			
			counter ++;
		}

		DebugManager.cBug(this, "saveString: " + saveString); 	
		P31Prefs.setString("AppRequestManager-Data", saveString);
		P31Prefs.synchronize();	
	}
	
	public void processLaunchUrl(string launchUrl)
	{
		// The URL is unescaped twice, so a doubly encoded "%252C" first becomes "%2C" and then
		// ','.
		launchUrl = WWW.UnEscapeURL(WWW.UnEscapeURL(launchUrl));
		if(launchUrl.Contains("request_ids="))
		{	
			// 12 is the length of "request_ids=". Example: "...request_ids=111,222&ref=notif" is
			// cut to "111,222" and then split into 111 and 222.
			launchUrl = launchUrl.Substring(launchUrl.IndexOf("request_ids=") + 12);
			if(launchUrl.Contains("&ref"))
			{
				launchUrl = launchUrl.Substring(0,launchUrl.IndexOf("&ref"));
			}
			string[] requestIds = launchUrl.Split(',');
			foreach(string requestId in requestIds)
			{
				// Ids already in the list keep their stored sender, message and done flag.
				if(!requests.ContainsKey(requestId))
				{
					requests.Add(requestId, new fbRequest(requestId));
				}
			}
			DebugManager.cBug(this, "Processing launch url....  count: " + requests.Count); 	
			savePlayerPrefsData();
		}			
	}
	

	#region single Methods
	public Dictionary<string, fbRequest> getAllRequests()
	{
		return requests;
	}
	
	/// <summary>
	/// Builds a fresh dictionary of the not-done requests. Adding or removing keys in it leaves the
	/// stored list alone, but its values are the same request objects.
	/// </summary>
	public Dictionary<string, fbRequest> getNewRequests()
	{
		Dictionary<string, fbRequest> newReqs = new Dictionary<string, fbRequest>();
		foreach(fbRequest request in requests.Values)
		{
			if(!request.done && !newReqs.ContainsKey(request.requestId))
			{
				newReqs.Add(request.requestId, request);
			}
		}
		return newReqs;
	}
	
	public fbRequest getRequestById(string requestId)
	{
		if(requests.ContainsKey(requestId))
		{
			return requests[requestId];
		}
		return null;
	}
	
	/// <summary>
	/// DeleteAppRequest runs even for an unknown id and then does nothing beyond its uid check. The
	/// list is saved either way.
	/// </summary>
	public void markRequestAsDoneById(string requestId)
	{
		if(requests.ContainsKey(requestId))
		{
			 requests[requestId].done = true;
		}
		DeleteAppRequest(requestId);
		savePlayerPrefsData();
	}
	
	/// <summary>
	/// Matches on an exact sender id and saves even when no request matched.
	/// </summary>
	public void MarkAllFromUserAsDone(string fromId)
	{
		foreach(fbRequest request in requests.Values)
		{
			if(request.fromUid == fromId)
			{
				request.done = true;
				DeleteAppRequest(request.requestId);
			}
		}
		savePlayerPrefsData();
	}

	/// <summary>
	/// Only calls DeleteAppRequest for each done request. The dictionary and the saved string are
	/// left unchanged.
	/// </summary>
	public void DeleteAllDoneRequests()
	{
		foreach(fbRequest request in requests.Values)
		{
			if(request.done)
			{
				DeleteAppRequest(request.requestId);
			}
		}
	}

	
	#endregion
	
	#region function calls
	public void sendAppRequest(string title, string to, string filters, string msg, string dataString, System.Action<string, bool> _callBackEvent)
	{
		DebugManager.cBug (this, "Sending appRequest to: " + to + " msg: " + msg + " data: " + dataString); 
		callBackEvent = _callBackEvent;
		
		// "to", "filters" and "data" are added only when non-empty, while title, message and
		// app_id are always sent.
		Dictionary<string, string>  dialogOptions = new Dictionary<string, string> ();
		if(to.notNullOrEmpty())
		{
			dialogOptions.Add("to", to);
		}
		if(filters.notNullOrEmpty())
		{
			dialogOptions.Add("filters", filters);
		}
		dialogOptions.Add ("title", title);
		dialogOptions.Add ("message", msg);
		if(dataString.notNullOrEmpty())
		{
			dialogOptions.Add ("data", dataString);
		}
		dialogOptions.Add ("app_id", Singleton<SocialNetworkingInterface>.instance.fbAppId);

		FacebookAndroid.showDialog ("apprequests", dialogOptions);
	}
	#endregion
	
	#region event handlers
	public void dialogCompletedWithUrl(string result)
	{
		// Only URLs containing "success?request" reach the callback. Any other completion URL is
		// dropped silently.
		if(!result.Contains("success?request"))
		{
			return;
		}
		
		DebugManager.cBug (this, "dialogCompletedWithUrl: " + result); 
		
		if(callBackEvent != null)
		{
			callBackEvent(result, true);				
		}
	}
	
	public void dialogFailed(P31Error resultError)
	{
		DebugManager.cBug (this, "dialogFailed: " + resultError.message); 
		if(callBackEvent != null)
		{
			callBackEvent(resultError.message, false);				
		}
	}
	
	/// <summary>
	/// Removes only the stored string. The in-memory requests stay until the next load.
	/// </summary>
	public void clearPlayerPrefs()
	{
		if(P31Prefs.hasKey("AppRequestManager-Data"))
		{
			P31Prefs.removeObjectForKey("AppRequestManager-Data");
		}
	}
	
	public void sendNewEvent()
	{
		if(getNewRequests().Count > 0)
		{
			if(newRequestsAvailableEvent != null)
			{
				newRequestsAvailableEvent();
			}
		}
	}
	
	private void meUserLoaded()
	{
		DebugManager.cBug (this, "meUserLoaded()"); 
		if(checkRequestsOnMeUserLoaded)
		{
			getApprequestsViaOpenGraph();
		}
	}
	
	public void getApprequestsViaOpenGraph()
	{
		// The query is skipped while Facebook is not usable. The response arrives through
		// getMeRequestsHandlerEvent.
		if(Singleton<SocialNetworkingInterface>.instance.isFacebookUseable())
		{
			Facebook.instance.graphRequest("me?fields=apprequests", getMeRequestsHandlerEvent);
		}
	}

	public void DeleteAppRequest(string reqId)
	{
		// With an empty user uid this logs and returns, so no request is deleted.
		if(Singleton<FacebookFriends>.instance.getMeUid() == string.Empty)
		{
			DebugManager.cBug (this, "ME UID EMPTY!"); 
			return;
		}
		if(requests.ContainsKey(reqId))
		{
			requests[reqId].DeleteRequest(Singleton<FacebookFriends>.instance.getMeUid());
		}
	}

	
	private void getMeRequestsHandler(string result, object resultObject)
	{
		DebugManager.cBug (this, "getMeRequestsHandler()"); 
		Dictionary<string, object> responseObject = resultObject as Dictionary<string, object>;

		if(responseObject != null && responseObject.ContainsKey("apprequests"))
		{
			// The response nests as apprequests, then data, then a list of request dictionaries,
			// each with id, from, data and message.
			Dictionary<string, object> apprequests = responseObject["apprequests"] as Dictionary<string, object>;	
			if(apprequests.ContainsKey("data"))
			{
				List<object> requestList = apprequests["data"] as List<object>;
				bool newRequest = true;
				foreach(object requestObject in requestList)
				{
					newRequest = true;
					DebugManager.cBug (this, "--"); 
					Dictionary<string, object> request = requestObject as Dictionary<string, object>;
					
					string id = string.Empty;
					if(request.ContainsKey("id"))
					{
						// An id like "123_456" keeps only "123", the form used as the key
						// everywhere else.
						id = request["id"].ToString().Split('_')[0];			
					}
					
					string fromId = string.Empty;
					string fromName = string.Empty;
					if(request.ContainsKey("from"))
					{
						Dictionary<string, object> sender = request["from"] as Dictionary<string, object>;
						if(sender.ContainsKey("id"))
						{
							fromId = sender["id"].ToString();			
						}
						
						if(sender.ContainsKey("name"))
						{
							fromName = sender["name"].ToString();			
						}
					}
					
					string data = string.Empty;
					if(request.ContainsKey("data"))
					{
						data = request["data"].ToString();			
					}
					
					string message = string.Empty;
					if(request.ContainsKey("message"))
					{
						message = request["message"].ToString();			
					}
	
					// Ids already stored keep their entry. The literal "N" passed as message
					// survives escaping unchanged, so after a save and reload it reads back as an
					// empty message.
					if(!requests.ContainsKey(id) && newRequest)
					{
						DebugManager.cBug (this, "id: " + id + " from: " + fromId + " " + fromName + " data: " + data); 
						requests.Add(id, new fbRequest(id, fromId, fromName, "N", data, false));				
					}
						
				}
				// Saves and raises the event whenever the list is non-empty, even if every id was
				// already known.
				if(requestList.Count > 0)
				{
					savePlayerPrefsData();
					sendNewEvent();					
				}
			}		
			
		}		

	}
	#endregion	
}
