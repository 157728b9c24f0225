/*
 * Sends a Facebook app notification to a given uid through a Graph API POST, and only while
 * SocialNetworkingInterface reports Facebook usable. The path is the target uid, "/notifications",
 * and a query whose template mentions the current user's uid from FacebookFriends.
 * NotificationHandler only logs the reply.
 */
using UnityEngine;
using Prime31;

public class FbNotificationManager : Singleton<FbNotificationManager> {

	// Use this for initialization
	void Awake() {
		Init();
	}

	private void Init(){
		if(this.initialized)
			return;
		
		this.initialized = true;
		DebugManager.cBug(this, "Init()");
		DontDestroyOnLoad(this);
	}
	
	public void SendAppNotificatoin(string to){
        if (!Singleton<SocialNetworkingInterface>.instance.isFacebookUseable()) return;
		string postString = string.Empty;
		postString += to + "/";
		postString += "notifications?href=&template=@["+ FacebookFriends.instance.getMeUid() +"] Hat mir dir eine CHallenge am laufen!";
		DebugManager.cBug(this, "postString: " + postString);
		Facebook.instance.graphRequest(postString, HTTPVerb.POST, NotificationHandler);
	}
	
	public void NotificationHandler(string resultString, object resultObject){
		DebugManager.cBug(this, "NotificationHandler(string " + resultString + ", object resultObject)");
	}

}
