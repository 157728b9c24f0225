using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;


/// <summary>
/// Singleton that owns the Facebook session flow: login, then read permissions, then publish
/// permissions, then a single "ready" notification through facebookSessionOpenedEvent.
/// </summary>
public class SocialNetworkingInterface : Singleton<SocialNetworkingInterface>{	
#region Private Variables	
	public string fbAppId;
	public static Action StartLoginEvent;
	
	public static Action facebookLogoutEvent;
	public static Action facebookSessionOpenedEvent;   
	public static Action<int> facebookLoginFailedEvent;
	public static Action meUserLoadedEvent;
	public static Action meUserDataLoadedEvent;
	public static Action<string> launchUrlAvailableEvent;

	public string[] readPermissions;
	public string[] writePermissions;
	
	public string fbAction;
	public string fbObject;

	public string[] fbDataKeys;
	
	public bool getObjectPostTime;
	public bool enableFrictionlessRequests;
	private bool facebookActivatedByUser;
	
	private bool readPermissionsGranted;
	private bool writePermissionsGranted;
	private bool sessionOpenedEventFired;
	private bool gotMe;
#endregion

	private bool first = true;
	
#region MonoBehaviour	
     /// <summary>
     /// Subscribes to plugin events only while enabled. OnDisable removes the same four handlers,
     /// so a disabled instance receives no session callbacks.
     /// </summary>
     void OnEnable()
     {
         // Listen to all impoirtant events so you can respond to them
         FacebookManager.sessionOpenedEvent 		+= sessionOpened;
         FacebookManager.loginFailedEvent 			+= loginFailed;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceeded;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailed;
	}
		
	void OnDisable()
     	{
        	 // Remove all the event handlers
        	 FacebookManager.sessionOpenedEvent 	-= sessionOpened;
        	 FacebookManager.loginFailedEvent 		-= loginFailed;
			FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceeded;
			FacebookManager.reauthorizationFailedEvent -= reauthorizationFailed;
     	}		
	
	void Start()
	{
		Init();
	}
	
    /// <summary>
    /// The initialized guard makes repeated calls run the setup only once.
    /// </summary>
    public override void Init() {
        if(initialized) return;
        initialized = true;
        DebugManager.cBug(this, "Init!!");
        // Keeps this object and its event subscriptions alive across scene loads.
        DontDestroyOnLoad(this);
        // this call needs to be made before we can proceed any further in the Unity life cycle
        FacebookAndroid.init(true);
				
        // Must run before the auto-login check below, because it sets facebookActivatedByUser.
        // With no stored key the player counts as deactivated.
        loadPlayerPrefsData();
        DebugManager.cBug(this, "isSessionValid: " + FacebookAndroid.isSessionValid());
		DebugManager.cBug(this, "facebookActivatedByUser: " + facebookActivatedByUser);

		// Automatic login happens only when the player opted in earlier and a connection is
		// present.
		if (facebookActivatedByUser && cGlobals.isInternetReachable())
		{
			login();
		}

		DebugManager.cBug(this, "Application started with launchUrl: " + FacebookAndroid.getAppLaunchUrl());
		if(FacebookAndroid.getAppLaunchUrl().notNullOrEmpty())
		{
			Singleton<AppRequestManager>.instance.processLaunchUrl(FacebookAndroid.getAppLaunchUrl());
		}
	  }

	/// <summary>
	/// Does nothing while offline. StartLoginEvent fires before the plugin login starts.
	/// </summary>
	public void login()
	{
		DebugManager.cBug(this, "login");
		if(!cGlobals.isInternetReachable())
		{
			return;
		}
		// trigger login
		if(StartLoginEvent != null)
		{
			StartLoginEvent();
		}
		FacebookAndroid.login();
	}

	/// <summary>
	/// Both read and publish reauthorizations end here. If publish was already requested, the
	/// session counts as ready. Otherwise the publish request is made now, and ready is signalled
	/// only when none was needed. A second FireSessionOpenedEvent call is ignored.
	/// </summary>
	private void reauthorizationSucceeded(){
		DebugManager.cBug(this, "reauthorizationSucceeded");
		if(writePermissionsGranted){
			DebugManager.cBug(this, "FB Ready To Use! from reauthorizationSucceeded 1 ");
			FireSessionOpenedEvent();
		}
		else if(!getWritePermissions()){
			DebugManager.cBug(this, "FB Ready To Use! reauthorizationSucceeded 2");
			FireSessionOpenedEvent();
		}	
	}
	
	#region read/writePermissions
	/// <summary>
	/// Returns true when a publish reauthorization was started, and false when every
	/// writePermissions entry is already in the session. Duplicates are skipped.
	/// writePermissionsGranted becomes true in both branches before any reply arrives; a failed
	/// reauthorization clears it again.
	/// </summary>
	bool getWritePermissions()
	{
		List<string> sessionPerms = new List<string>();
		foreach(object perm in FacebookAndroid.getSessionPermissions ())
		{
			if(!sessionPerms.Contains(perm.ToString()))
				sessionPerms.Add(perm.ToString());
		}
		
		List<string> missingPerms = new List<string>();
		foreach(string fbPerm in writePermissions)
		{
			if(!sessionPerms.Contains(fbPerm) && !missingPerms.Contains(fbPerm))
			{
			missingPerms.Add(fbPerm);
			}
		}
		string[] targetArray = new string[missingPerms.Count];
		missingPerms.CopyTo(targetArray);
		
		foreach(string perm in targetArray)
		{
			DebugManager.cBug(this, "WritePerm Needed: " + perm);
		}
		DebugManager.cBug(this, "getWritePermissions() - 1");
		
		// Nothing missing, e.g. writePermissions {"publish_actions"} already granted, so the ready
		// event fires here.
		if(targetArray.Length == 0)
		{
			//	publish_stream allready opened ->upload for getMe() call
			writePermissionsGranted=true;
			FireSessionOpenedEvent();
			DebugManager.cBug(this, "getWritePermissions() - 2");
		}
		else
		{
			DebugManager.cBug(this, "getWritePermission: reauthorizeWithPublishPermissions");
			writePermissionsGranted=true;
			FacebookAndroid.reauthorizeWithPublishPermissions(targetArray, FacebookSessionDefaultAudience.Friends);
			DebugManager.cBug(this, "getWritePermissions() - 3");
			return true;
		}
		DebugManager.cBug(this, "getWritePermissions() - 4");
		return false;
	}
	
	
	/// <summary>
	/// A declined read or publish request is a failed login: both permission steps are asked again
	/// at the next session open, and the listeners get the error code.
	/// </summary>
	private void reauthorizationFailed(P31Error error)
     {
		DebugManager.cBug(this, "reauthorizationFailed error: " + error.message);
		readPermissionsGranted = false;
		writePermissionsGranted = false;
		if(facebookLoginFailedEvent != null)
			facebookLoginFailedEvent(error.code);
	}
	
	/// <summary>
	/// Read permissions are requested first, then publish. Each request answers through
	/// reauthorizationSucceeded, so this method returns early whenever one is in flight.
	/// </summary>
	void sessionOpened()
     {
        DebugManager.cBug(this, "sessionOpened");
		DebugManager.cBug(this, "sessionOpened() - 1");
		
		if(!readPermissionsGranted)
		{
			DebugManager.cBug(this, "sessionOpened() - 2");
			if(!GetReadPermissions())
			{
				DebugManager.cBug(this, "sessionOpened() - 3");
				if(!writePermissionsGranted && !getWritePermissions()){
					DebugManager.cBug(this, "FB Ready To Use! from session Open 1 ");
					FireSessionOpenedEvent();
				}
				else
				{
					DebugManager.cBug(this, "sessionOpened() - 4");
					return;
				}
			}
			else
			{
				DebugManager.cBug(this, "sessionOpened() - 5");
				return;
			}
		}
		else
		{
			if(!writePermissionsGranted && !getWritePermissions()){
				DebugManager.cBug(this, "FB Ready To Use! from session Open 3 ");
				FireSessionOpenedEvent();
			}

		}
		// Covers a reopened session where both requests were already made.
		if(readPermissionsGranted && writePermissionsGranted){
			DebugManager.cBug(this, "FB Ready To Use! from session Open 2");
			FireSessionOpenedEvent();
		}
     }
	
	/// <summary>
	/// Fires at most once per session. sessionOpenedEventFired is set here and cleared by logout,
	/// so a new login fires it again.
	/// </summary>
	void FireSessionOpenedEvent() {
		if (!sessionOpenedEventFired) 
		{
			sessionOpenedEventFired = true;
			if(facebookSessionOpenedEvent != null)
			{
				DebugManager.cBug(this, "SessionOpenEvent");
				facebookSessionOpenedEvent();
			}
		}
	}
	
	void loginFailed( P31Error error )
	{
		DebugManager.cBug(this, "loginFailed");
		DebugManager.cBug(this, error.code + " - " + error.message + " - " + error.domain + " - " + error.userInfo);
		
		// Listeners receive only the numeric error code.
		if(facebookLoginFailedEvent != null)
			facebookLoginFailedEvent(error.code);
	}
	#endregion    
#endregion
	
#region Local Functions	
	/// <summary>
	/// A missing key is treated like 0, and deactivateFacebook writes that 0 back to PlayerPrefs.
	/// </summary>
	private void loadPlayerPrefsData()
	{
		DebugManager.cBug(this, "loadPlayerPrefsData()");
		if(PlayerPrefs.HasKey("facebookActivatedByUser"))
		{
			if(PlayerPrefs.GetInt("facebookActivatedByUser") == 0)
			{
				deactivateFacebook();
			}
			else{
				activateFacebook();
			}
		}
		else{
			deactivateFacebook();
		}
	}
	
	/// <summary>
	/// Saved immediately so the choice survives the app being killed.
	/// </summary>
	public void activateFacebook()
	{
		facebookActivatedByUser = true;
		
		PlayerPrefs.SetInt("facebookActivatedByUser", 1);
		PlayerPrefs.Save();
	}
	
	public void deactivateFacebook()
	{
		facebookActivatedByUser = false;
		
		PlayerPrefs.SetInt("facebookActivatedByUser", 0);
		PlayerPrefs.Save();
	}
	
	IEnumerator getMeDelayed()
	{
		yield return new WaitForSeconds(0.4f);
		getMe();
	}
#endregion	
#region Public Functions
	
	public void logout()
	{
		DebugManager.cBug(this, "logout");
        FacebookAndroid.logout();
		// The next login asks for the permissions, loads the profile and signals ready again.
		readPermissionsGranted = false;
		writePermissionsGranted = false;
		sessionOpenedEventFired = false;
		gotMe = false;
		if(facebookLogoutEvent != null)
		{
			facebookLogoutEvent();
		}
	}
	
	/// <summary>
	/// status false means the app is resuming. The launch URL is processed only with a valid
	/// session, but launchUrlAvailableEvent fires on both pause and resume, even when the URL is
	/// empty.
	/// </summary>
	private void OnApplicationPause(bool status)
	{
		DebugManager.cBug(this, "OnApplicationPause: " + status);
		if(!status && FacebookAndroid.getAppLaunchUrl().notNullOrEmpty() && isSessionValid())
		{
			Singleton<AppRequestManager>.instance.processLaunchUrl(FacebookAndroid.getAppLaunchUrl());
		}
		if(launchUrlAvailableEvent != null)
		{
			launchUrlAvailableEvent(FacebookAndroid.getAppLaunchUrl());
		}
	}
	
#region Exists

		public bool isSessionValid()
	{
			return FacebookAndroid.isSessionValid();
	}
	
	public bool isSessionValidAndFacebookActivatedByUser()
	{
		if(FacebookAndroid.isSessionValid() && facebookActivatedByUser)
			return true;
		return false;
	}
	/// <summary>
	/// All three must hold: valid session, player opt-in and internet.
	/// </summary>
	public bool isFacebookUseable()
	{ //headhook für zukunft
		//exist method if we ask isFacebookactivedByuser and issessionvalid

		if(FacebookAndroid.isSessionValid() && facebookActivatedByUser && cGlobals.isInternetReachable())
			return true;
		return false;
	}
	
	public bool isFacebookActivatedByUser()
	{
		return facebookActivatedByUser;
	}
	
#endregion	
#region GetMe
	//ohne valid token nichts davon ausführen..
	/// <summary>
	/// // http://developers.facebook.com/docs/reference/api/user/
    ///name, first_name, last_name, link, username, birthday, work, education, email, timezone, locale, verified, picture, cover
	/// </summary>
	public void getMe()
	{
		// gotMe is set before the request is sent, so the profile is requested at most once per
		// login, even if that request fails.
		if(!isFacebookUseable())
			return;
		
		if(gotMe)
			return;
		gotMe = true;
		Facebook.instance.graphRequest("me?fields=name,first_name,last_name,id,picture", getMeHandler);
	}
	
	/// <summary>
	/// Missing fields leave empty strings. The player is added to FacebookFriends only when both
	/// name and id are present. meUserLoadedEvent still fires in that case, but not on error.
	/// </summary>
	void getMeHandler(string error, object result)
	{
		if(error.notNullOrEmpty()) {
			DebugManager.cBug(this, "errors", "Facebook - completionHandler Error:" + error);
			return;
		} 
		var dic = result as Dictionary<string,object>;
		
		
		string name = String.Empty;
		string firstName = String.Empty;
		string lastName = String.Empty;
		string id = String.Empty;
		if(dic.ContainsKey("name") && dic.ContainsKey("id")){
			name = dic["name"].ToString();
            id = dic["id"].ToString();
		}
		if(dic.ContainsKey("first_name") && dic.ContainsKey("last_name") ){
			firstName = dic["first_name"].ToString();
			lastName = dic["last_name"].ToString();
		}
		string picture = String.Empty;
		
		if(dic.ContainsKey("picture"))
		{
			var picDic = dic["picture"] as Dictionary<string, object>;
			if(picDic.ContainsKey("data"))
			{
				var picDataDic = picDic["data"] as Dictionary<string, object>;
				if(picDataDic.ContainsKey("url"))
				{
					picture = picDataDic["url"].ToString();
				}
			}
		}
		
		//Add me as User to our playerview
		if(name.notNullOrEmpty() && id.notNullOrEmpty())
			Singleton<FacebookFriends>.instance.addMeUserToFriends(id, name, firstName, lastName, picture);
		
		if(meUserLoadedEvent != null)
			meUserLoadedEvent();		
	}	
#endregion get me
	
	/// <summary>
	/// Offline, it returns without calling handler. The handler and the conversion flag live in
	/// fields, so a second call before the reply replaces the first caller's handler.
	/// </summary>
	public void getFacebookServerTime(bool convertToLocalTimeGMT, Action<DateTime> handler)
	{
		DebugManager.cBug(this, "getFacebookServerTime");
		if(!cGlobals.isInternetReachable())
		{
			return;
		}
		convertToLocalTime = convertToLocalTimeGMT;
		timeHandler = handler;
		Singleton<OpenGraphManager>.instance.fqlRequest("SELECT now() FROM link_stat WHERE url = '1.1'", serverTimeHandler, true);
	}
	public Action<DateTime> timeHandler;
	private bool convertToLocalTime;
	/// <summary>
	/// Expects data[0]["anon"] holding Unix seconds. If that value is absent the handler gets
	/// default(DateTime). If resultObject is null the handler is not called.
	/// </summary>
	public void serverTimeHandler(string resultString, object resultObject)
	{
		DebugManager.cBug(this, "serverTimeHandler(string "+resultString+",object " + resultObject + ")");
		if(resultObject != null)
		{
			DebugManager.cBug(this, "object: "+resultObject.GetType());
			string fbTime = string.Empty;
			var dic = resultObject as Dictionary<string, object>; 
			if(dic != null && dic.ContainsKey("data"))
			{
				DebugManager.cBug(this, "type2: "+dic["data"].GetType());
				var dataList = dic["data"] as List<object>;
				if(dataList.Count != 0 && dataList[0] != null)
				{
					var timeDic = dataList[0] as Dictionary<string, object>;
					if(timeDic.ContainsKey("anon"))
					{
						fbTime = timeDic["anon"].ToString();
					}
				}
			}
			DateTime time = new DateTime();
			if(fbTime.notNullOrEmpty())
			{
				time = hlpManager.time.TimeFromUnixTimestamp(int.Parse(fbTime));
			}
			
			if(convertToLocalTime)
			{
				// Uses the device's time zone.
				time = time.ToLocalTime(); //no need to add omor than 2 hours due to zeitgültigkeit bei serverzeit
			}
			
			if(timeHandler != null)
				timeHandler(time);
		}		
	}
	
	// We need to request manually the Permissions - otherwise FB doesnt allow us to post scores :D!
	
	bool GetReadPermissions()
	{
		// Collects readPermissions entries missing from the session and returns true if a
		// reauthorization was started. readPermissionsGranted becomes true either way, so read
		// permissions are asked for at most once per login, unless the request fails.
		List<string> missingPerms = new List<string>();
	
		foreach(string fbPerm in readPermissions)
		{
			if(!FacebookAndroid.getSessionPermissions().Contains(fbPerm))
			{				missingPerms.Add(fbPerm);
			}
		}
		string[] targetArray = new string[missingPerms.Count];
		int index = 0;
		foreach(string perm in missingPerms)
		{
			targetArray[index] = perm;
			DebugManager.cBug(this, "Needet Read Permission: " + perm);
			index++;
		}
		if(targetArray.Length != 0)
		{
			FacebookAndroid.reauthorizeWithReadPermissions(targetArray);
			readPermissionsGranted = true;
			return true;
		}
		
		readPermissionsGranted = true;
		return false;		
	}	
#endregion
	#region Score
	/// <summary>
	/// Skipped without notice unless isFacebookUseable() is true.
	/// </summary>
	public void PostScore(int score)
	{
		if(isFacebookUseable())
		{
			Facebook.instance.postScore(score, PostScoreHandler);
		}
	}
	private void PostScoreHandler(bool success)
	{
		DebugManager.cBug(this, "PostScoreHandler(bool "+success+")");
	}	
#endregion
}
