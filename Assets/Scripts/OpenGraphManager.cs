/*
 * Sends Facebook Open Graph requests for objects configured in the inspector. Init indexes
 * insertObjects by name, so registerUserOwnedObject can check a request against its entry before
 * building the object JSON. Data values are serialized with LitJson. Most request methods return
 * silently when Facebook or the internet is unavailable, and the handler is then never called.
 */
using System;
using System.Collections.Generic;
using Prime31;
using LitJson;
using UnityEngine;

public class OpenGraphManager : Singleton<OpenGraphManager>
{
	public enum privacy
	{
		SELF,
		FRIENDS,
		everyone
	}
	public string fbGameName;
	public UserOwnedObjectRegistrationAndPosting[] insertObjects;
	/// <summary>
	/// Keyed by each configured object's name. It is filled once in Init.
	/// </summary>
	private Dictionary<string, UserOwnedObjectRegistrationAndPosting>	userOwnedObjects	= new Dictionary<string, UserOwnedObjectRegistrationAndPosting>();	
	private void Awake(){
		Init();
	}

	private void Init(){
		if(initialized == true){
			return;
		}
		DebugManager.cBug(this, "Init()");
		initialized	= true;

		// Keeps the component alive across scene loads.
		DontDestroyOnLoad(this);	
		
		foreach (var configuredObject in insertObjects) {
			// Dictionary.Add throws ArgumentException if two configured objects share a name.
			userOwnedObjects.Add(configuredObject.name, configuredObject);
		}
		DebugManager.cBug(this, "Init() ENDE");
	}

	/// <summary>
	/// The call is dropped with an error log unless name is configured and dataObject's keys match
	/// the configured values exactly.
	/// </summary>
	public void registerUserOwnedObject(privacy privacySetting, string name, string title, Dictionary<string, object> dataObject, bool postStory, bool addDataToMe){
		DebugManager.cBug(this, "registerUserOwnedObject");
		if(!Singleton<SocialNetworkingInterface>.instance.isFacebookUseable()){
			return;
		}

		if(userOwnedObjects.ContainsKey(name)){

			// An equal count together with every configured key being present means the key sets
			// are identical. For example, values [count, level] accept {count, level} but reject
			// {count, score} at "level".
			if(userOwnedObjects[name].values.Length == dataObject.Count){
				foreach(string key in userOwnedObjects[name].values){
					if(!dataObject.ContainsKey(key))
					{
						DebugManager.cBugError(this, "OBJECT ENTRY KEY FAIL!!");
						return;
					}
				}

				if(dataObject.Count != 0 && addDataToMe){
					Singleton<FacebookFriends>.instance.addDataToMe(dataObject);
				}
				
				// The flag is stored on the configured object, and that object's handler is what
				// receives the response.
				userOwnedObjects[name].postStory	= postStory;

				string shownTitle	= userOwnedObjects[name].title;
				// Only null keeps the configured title; an empty string still replaces it.
				if(title != null){
					shownTitle	= title;
				}

				doRegisterUserOwnedObject(privacySetting, userOwnedObjects[name].fbObject, shownTitle, userOwnedObjects[name].url, userOwnedObjects[name].imgUrl, dataObject, userOwnedObjects[name].registerUserOwnedObjectHandlerEvent);
			}else
			{
				DebugManager.cBugError(this, "OBJECT ENTRY LENGHT FAIL!!");
			}
		}else
		{
			DebugManager.cBugError(this, "OBJECT NOT EXISTING!!");
		}

		return;
	}

	/// <summary>
	/// Same JSON layout as the manual builder, but values go through toJson, so strings are quoted
	/// and escaped and numbers or bools stay bare.
	/// </summary>
	private void doRegisterUserOwnedObject(privacy privacySetting, string fbObject, string title, string url, string imgUrl, Dictionary<string, object> dataEntrys, Action<string, object> handler)
	{
		DebugManager.cBug(this, "doRegisterUserOwnedObject");
		bool firstEntry			= true;
		string dataString		= String.Empty;
		Dictionary<string, object> postParameters;

		if(dataEntrys.Count	!= 0){
			dataString	= ",\"data\":{";
		}

		foreach(KeyValuePair<string, object> entry in dataEntrys) {
			if(firstEntry){
				firstEntry	= false;	
			}
			else{
				dataString	+= ",";
			}
			dataString	+=	"\"" + entry.Key + "\":";
			dataString	+=	toJson(entry.Value);
		}

		if(dataEntrys.Count	!= 0){
			dataString	+= "}";
		}
		
		Dictionary<string,object> dict = new Dictionary<string, object>();
		// The title also goes through toJson, so quotes inside it are escaped.
		dict.Add("object","{\"title\":" + toJson(title) + ",\"image\":\"" + imgUrl + "\",\"url\":\"" + url + "\"" + dataString + "}");
		postParameters = dict;
		Facebook.instance.graphRequest("me/objects/" + fbGameName + ":" + fbObject, HTTPVerb.POST, postParameters, handler);
	} 
	
	// LitJson's own writer takes a value only inside an object or an array; one without that check writes it alone.
	private static string toJson(object value)
	{
		JsonWriter writer	= new JsonWriter();
		writer.Validate		= false;
		JsonMapper.ToJson(value, writer);
		return writer.ToString();
	}
	
	public void postStory(string actionName, string objectName, string objectId, Action<string, object> handler){
		Facebook.instance.graphRequest("me/" + fbGameName + ":" + actionName + "?" + objectName + "=" + objectId, HTTPVerb.POST, handler);
	}
			
	public void fqlRequest(string fql, Action<string, object> callbackHandler, bool validSessionNeeded){
		// Session-bound queries need a usable Facebook session; the others only need a reachable
		// network. When the check fails, no request is made.
		if(validSessionNeeded){
			if(!Singleton<SocialNetworkingInterface>.instance.isFacebookUseable()){
				return;
			}
		}else
		{
			if(!cGlobals.isInternetReachable()){
				return;
			}
		}
		
		Dictionary<string, object> dict;
		dict	= new Dictionary<string,object>(){{"q", fql}};
		Facebook.instance.graphRequest("fql", HTTPVerb.GET, dict, callbackHandler);
	}

	public void GetFriends(){
		// The friend list, with its picture fields, is returned to FacebookFriends' handler.
		Facebook.instance.graphRequest("me/friends?fields=id,name,last_name,first_name,picture", Singleton<FacebookFriends>.instance.getFriendsHandler);
	}
	
	public void getUserData(string userId, string fbAction, string fbObject, Action<string, object> callbackHandler){
		if(!Singleton<SocialNetworkingInterface>.instance.isFacebookUseable()){
			return;
		}
		Facebook.instance.graphRequest(userId + "/" + fbGameName + ":" + fbAction + "/" + fbObject, HTTPVerb.GET, callbackHandler);
	}
}
