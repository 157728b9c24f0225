/*
 * Represents one Facebook app request and fetches its details from the Graph API by request id.
 * The one-argument constructor fetches at once when the session is valid, otherwise it waits for
 * FacebookManager.sessionOpenedEvent; the six-argument constructor rebuilds an already loaded
 * request and fetches nothing. downloadHandler fills sender, message and data, then has
 * AppRequestManager save and notify. DeleteRequest deletes the request for a given user and, on
 * success, removes it from AppRequestManager's list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class fbRequest{
		
	public string requestId;
	public string fromUid;
	public string fromName;
	public string msg;
	public string data;
	public bool done;
	
	/// <summary>
	/// The reply is routed through this delegate, which the one-argument constructor sets to
	/// downloadHandler.
	/// </summary>
	public Action<string, object> downloadHandlerEvent;
	
	private bool waitForEvent;
	private bool dataLoadet;
	
	public fbRequest(string _requestId)
	{
		downloadHandlerEvent += downloadHandler;
		FacebookManager.sessionOpenedEvent += sessionOpened;
		
		requestId = _requestId;
		
		fromUid = string.Empty;
		fromName = string.Empty;
		msg = string.Empty;
		data = string.Empty;
		done = false;
		
		if(Singleton<SocialNetworkingInterface>.instance.isSessionValid())
		{
		downloadRequestData();
		}
		else{
			// The download then starts on the next session open; downloadHandler unsubscribes
			// after its first accepted reply, so later session opens do not fetch again.
			waitForEvent = true;
		}
	}
	
	public fbRequest(string _requestId, string _fromUid, string _fromName, string _msg, string _data, bool _done)
	{
		requestId = _requestId;
		fromUid = _fromUid;
		fromName = _fromName;
		msg = _msg;
		data = _data;
		done = _done;
		// Marked loaded, so downloadHandler would return at once for this instance.
		dataLoadet = true;
	}
	
	~fbRequest()
	{
		downloadHandlerEvent -= downloadHandler;
		FacebookManager.sessionOpenedEvent -= sessionOpened;
	}
	
	void sessionOpened()
	{
		if(waitForEvent)
		{
			downloadRequestData();
		}
	}


	public void downloadRequestData()
	{
		var parameters = new Dictionary<string, object>();
		Facebook.instance.graphRequest(requestId, HTTPVerb.GET, parameters, downloadHandlerEvent);
	}
	
	/// <summary>
	/// Only the first reply with a result is processed; a failed one leaves the request unloaded.
	/// A request without a "data" payload is marked done at once. AppRequestManager then saves its
	/// list and is notified.
	/// </summary>
	void downloadHandler(string resultString, object resultObject)
	{
		DebugManager.cBug(this, "resultString: "+resultString+" resultObject: "+(resultObject == null ? "null" : resultObject.GetType().ToString())+ "" );
		if(dataLoadet || resultObject == null)
			return;
		dataLoadet = true;
		FacebookManager.sessionOpenedEvent -= sessionOpened;
		
		var reply = resultObject as Dictionary<string, object>;
		
		//FROM
		if(reply.ContainsKey("from"))
		{
			var fromDic = reply["from"] as Dictionary<string, object>;
			if(fromDic.ContainsKey("id"))
			{
				fromUid = fromDic["id"].ToString();
			}
			if(fromDic.ContainsKey("name"))
			{
				fromName = fromDic["name"].ToString();
			}
		}
		
		//MSG
		if(reply.ContainsKey("message"))
		{
			 msg = reply["message"].ToString();
		}
		
		//DATA
		if(reply.ContainsKey("data"))
		{
			 data = reply["data"].ToString();
		}
		
		if(data.isNullOrEmpty())
		{
			done = true;
		}
		
		DebugManager.cBug(this, "DOWNLOAD COMPLETED id: "+requestId+" from: "+fromUid +" msg: "+msg+ " data: "+data);
		
		Singleton<AppRequestManager>.instance.savePlayerPrefsData();
		Singleton<AppRequestManager>.instance.sendNewEvent();
	}
	
	public void DeleteRequest(string meUid)
	{
		if(requestId.isNullOrEmpty())
			return;
		// The Graph object id joins request and user, e.g. requestId "123" and meUid "456" give
		// "123_456".
		Facebook.instance.graphRequest(requestId+"_"+meUid, HTTPVerb.DELETE, DeleteRequestHandler);
	}
	
	public void DeleteRequestHandler(string resultString, object resultObject)
	{
		// Success is judged from the text: a reply containing "error" or "bad" leaves the request
		// in the list.
		if(resultString != null)
		{
			if(!resultString.Contains("error") && !resultString.Contains("bad"))
			{
				Singleton<AppRequestManager>.instance.DelteRequestFromList(requestId);
			}
		}
		else{
			DebugManager.cBug(this, "ResultString is null!");
		}
	} 
	//{method}/{request-id}_{user-id} 
	
}
