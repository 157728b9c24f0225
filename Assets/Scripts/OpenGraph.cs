/*
 * Builds and sends Facebook Open Graph requests for a gem object and a "collect" story, and logs
 * what comes back. registrationGemObject sets nowSet and posts a user-owned gem object. The
 * response arrives in graphCompleteRegistration, which stores the returned "id" in fbObjectId and
 * then calls postGem to post the story with that id. The two static delegate fields carry the
 * response handlers; they hold them only while the component is enabled. The story response's "id"
 * lands in fbObjectPostId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class OpenGraph : Singleton<OpenGraph>
{
/// <summary>
/// COLLECT_GEM is the only member, so nowSet already equals it before registrationGemObject runs;
/// any registration response with an "id" therefore triggers postGem.
/// </summary>
public enum sets
{
	COLLECT_GEM
}
public enum privacy
{
	SELF,
	FRIENDS
}
public string fbGameName;
private string fbObjectId;
private string fbObjectPostId;
/// <summary>
/// Static, so every instance shares them. The value is read when a request is sent, so the callback
/// handed to graphRequest is whatever is subscribed at that moment.
/// </summary>
static private Action<string, object> graphHandlerEventRegistration;
static private Action<string, object> graphHandlerEventPostStory;
private sets nowSet;
void Awake()
{
	Init();
}

void OnEnable()
{
	// Subscribing here and removing in OnDisable ties the callbacks to the enabled state. With no
	// subscriber the field is null, and a request sent then passes null as its callback.
	OpenGraph.graphHandlerEventRegistration += graphCompleteRegistration;
	OpenGraph.graphHandlerEventPostStory += graphCompletePostStory;
}

//Remove the methods from the Facebook delegates on disable
void OnDisable()
{
	OpenGraph.graphHandlerEventRegistration -= graphCompleteRegistration;
	OpenGraph.graphHandlerEventPostStory -= graphCompletePostStory;
}
	
public override void Init(){
	// The initialized flag from the base class turns repeated calls into no-ops.
	if(initialized == true){
		return;
	}
	
	DebugManager.cBug(this, "Init()");
	
    initialized	= true;
}

/// <summary>
/// Walks a Hashtable response and keeps only the "id" entry. For example, a result {"id":"123"}
/// sets fbObjectId to "123" and then posts the gem story with it. Any other result type is only
/// logged.
/// </summary>
private void graphCompleteRegistration(string resultString, object resultObject){
	DebugManager.cBug(this, "graphCompleteRegistration()");
	
	if(resultString != null){
		DebugManager.cBug(this, resultString);
	}else{
		DebugManager.cBug(this, "resultString == null");
	}
	
	if(resultObject != null){
		DebugManager.cBug(this, "resultObject.typeof(): " + resultObject.GetType());
	}else{
		DebugManager.cBug(this, "ResultObject == null");
	}
	
	// The exact-type check means a subclass of Hashtable is logged but not read.
	if(resultObject != null && resultObject.GetType() == typeof(Hashtable)){
		Hashtable table = resultObject as Hashtable;
		
		foreach(string key in table.Keys){
			DebugManager.cBug(this, "Resultobject key: '" + key + "' value: '" + table[key].ToString() + "'");
			if(key == "id"){
				fbObjectId	= table[key].ToString();
				if(nowSet == sets.COLLECT_GEM){
					postGem();
				}
			}
				
		}
		
	}
}

/// <summary>
/// Same walk as the registration handler, but it only stores the posted story's "id" in
/// fbObjectPostId and starts nothing further.
/// </summary>
private void graphCompletePostStory(string resultString, object resultObject){
	DebugManager.cBug(this, "graphCompletePostStory()");
	
	if(resultString != null){
		DebugManager.cBug(this, resultString);
	}else{
		DebugManager.cBug(this, "resultString == null");
	}
	
	if(resultObject != null){
		DebugManager.cBug(this, "resultObject.typeof(): " + resultObject.GetType());
	}else{
		DebugManager.cBug(this, "ResultObject == null");
	}
	
	if(resultObject != null && resultObject.GetType() == typeof(Hashtable)){
		Hashtable table = resultObject as Hashtable;
		
		foreach(string key in table.Keys){
			DebugManager.cBug(this, "Resultobject key: '" + key + "' value: '" + table[key].ToString() + "'");
			if(key == "id"){
				fbObjectPostId	= table[key].ToString();
			}
				
		}
		
	}
}

private void fqlRequestHandler(string resultString, object resultObject){
	DebugManager.cBug(this, "fqlRequestHandler()");
	
	if(resultString != null){
		DebugManager.cBug(this, resultString);
	}else{
		DebugManager.cBug(this, "resultString == null");
	}
	
	if(resultObject != null){
		DebugManager.cBug(this, "resultObject.typeof(): " + resultObject.GetType());
	}else{
		DebugManager.cBug(this, "ResultObject == null");
	}
		
	// Prints the result two levels deep: each ArrayList value is treated as a list of row
	// Hashtables, and every row's key/value pairs are logged.
	if(resultObject != null && resultObject.GetType() == typeof(Hashtable)){
		Hashtable table = resultObject as Hashtable;
		
		DebugManager.cBug(this, "--------------------HashTable--------------------");
		foreach(string key in table.Keys){
			DebugManager.cBug(this, "Resultobject key: '" + key + "' value: '" + table[key].ToString() + "'");
			if(table[key].GetType() == typeof(ArrayList)){
				ArrayList arrayList	= table[key] as ArrayList;
				for(int i = 0; i < arrayList.Count; i++){
					
					DebugManager.cBug(this, "--- arrayList [" + i + "] - " + arrayList[i]);
					
					Hashtable arrayHashTable = arrayList[i] as Hashtable;
					
					foreach(string rowKey in arrayHashTable.Keys){
						DebugManager.cBug(this, "----------- key: " + rowKey.ToString() + " value: " + arrayHashTable[rowKey].ToString());
					}
					
				}
				
			}
		}
		DebugManager.cBug(this, "-------------------------------------------------");
	}
}


/// <summary>
/// Sends the same registration as registrationGemObject but with random values: Random.Range on
/// ints excludes the maximum, so count falls in 0..123122 and level in 0..34.
/// </summary>
public void fireRgistration(){
	Dictionary<string, object> dataObject	= new Dictionary<string, object>();
	dataObject.Add("count",UnityEngine.Random.Range(0, 123123));
	dataObject.Add("level",UnityEngine.Random.Range(0, 35));
	registerUserOwnedObject(privacy.FRIENDS, "Gems", "http://game.example/", "http://game.example/fb/fbActionGem.png", dataObject);
}

/// <summary>
/// Setting nowSet before the request makes the registration callback go on to post the gem story
/// once the object id returns.
/// </summary>
public void registrationGemObject(int count, int level){
	nowSet	= sets.COLLECT_GEM;
	Dictionary<string, object> dataObject	= new Dictionary<string, object>();
	dataObject.Add("count",count);
	dataObject.Add("level",level);
	registerUserOwnedObject(privacy.FRIENDS, "Gems", "http://game.example/", "http://game.example/fb/fbActionGem.png", dataObject);
}

public void firePosting(){
	// Same request as postGem. fbObjectId is null until a registration response has delivered an
	// id.
	postStory("collect", "gem", fbObjectId);
}

public void postGem(){
	postStory("collect", "gem", fbObjectId);
}

/// <summary>
/// Hand-builds the JSON object string for the Graph API. With entries count=5 and level=2,
/// dataString becomes ,"data":{"count":5,"level":2}. With no entries the "data" member is left out
/// entirely.
/// </summary>
public void registerUserOwnedObject(privacy privacySetting, string title, string url, string imgUrl, Dictionary<string, object> dataEntrys)
{
	bool firstEntry			= true;
	string dataString		= String.Empty;
	Dictionary<string, object> postParameters;

	if(dataEntrys.Count	!= 0){
		dataString	= ",\"data\":{";
	}

	foreach(KeyValuePair<string, object> entry in dataEntrys) {
		// Commas go only between entries, never before the first.
		if(firstEntry){
			firstEntry	= false;	
		}
		else{
			dataString	+= ",";
		}
		dataString	+=	"\"" + entry.Key + "\":";
		// Only string values get quotes; all other values are written through ToString, so 5
		// becomes 5 and "x" becomes "x".
		if(entry.Value.GetType() == typeof(string)){
			dataString	+=	"\"" + entry.Value + "\"";
		}
		else{
			dataString	+=	entry.Value.ToString();
		}
	}

	if(dataEntrys.Count	!= 0){
		dataString	+= "}";
	}

	var dict = new Dictionary<string,object>();
	// The object is sent as one JSON string under the "object" parameter, for example
	// {"title":"Gems","image":"…","url":"…","data":{…}}.
	dict.Add("object", "{\"title\":\"" + title + "\",\"image\":\"" + imgUrl + "\",\"url\":\"" + url + "\"" + dataString + "}");
	postParameters = dict;
	// The object type in the path is always ":gem", whatever the title.
	Facebook.instance.graphRequest("me/objects/" + fbGameName + ":gem", HTTPVerb.POST, postParameters, graphHandlerEventRegistration);
	DebugManager.cBug(this, "registerUserOwnedObject()");
} 

public void postStory(string actionName, string objectName, string objectId){
	DebugManager.cBug(this, "postStory(), actionName: '" + actionName + "' objectName: '" + objectName + "' fbObjectId: '" + objectId + "'");
	// With fbGameName "game", the path reads me/game:collect?gem=<objectId>.
	Facebook.instance.graphRequest("me/" + fbGameName + ":" + actionName + "?" + objectName + "=" + objectId, HTTPVerb.POST, graphHandlerEventPostStory);
}

public void fqlRequest(string fql, Action<string, object> callbackHandler){
	DebugManager.cBug(this, "fqlRequest: " + fql);
	Dictionary<string, object> dict;
	dict	= new Dictionary<string,object>(){{"q", fql}};
	// FQL goes out as a GET to the "fql" endpoint, with the query in parameter "q".
	Facebook.instance.graphRequest("fql", HTTPVerb.GET, dict, callbackHandler);
}

public void getFriendsUserData(string userId, string fbAction, string fbObject, Action<string, object> callbackHandler){
	DebugManager.cBug(this, "openGraphGetFriendsUserData");
	// For example, with userId "me", the path is me/<fbGameName>:<fbAction>/<fbObject>.
	Facebook.instance.graphRequest(userId + "/" + fbGameName + ":" + fbAction + "/" + fbObject, HTTPVerb.GET, callbackHandler);
}

}
