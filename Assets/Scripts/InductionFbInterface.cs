/*
 * Connects the Facebook layer to the induction game. It subscribes to social, friends and request
 * events on enable and removes the same set on disable. An opened session loads the user and
 * friends, loaded friends start a score fetch, and the user's own loaded score can raise the saved
 * high score. SetFriendsListGridView fills the friends grid with a score-sorted table of app-using
 * friends. Open challenges from friends whose score is now below the local high score are marked
 * done and paid out in coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;

public class InductionFbInterface : Singleton<InductionFbInterface> 
{
	public System.Action<string, bool> ChallengeSendEvent;

	
	/// <summary>
	/// Set by MakeScoreDataView from the user's own row. It stays 0 if the user is not among the
	/// loaded friends.
	/// </summary>
	private int userBestScore;
	
	/// <summary>
	/// Stored by ChallengeFriend so that ChallengeSend can look up the challenged friend's name.
	/// </summary>
	private string lastChallangeFriend;
	
	private DataView scores = new DataView();
	
	/// <summary>
	/// Open requests keyed by id. They are refreshed before the table is built and whenever new
	/// requests arrive.
	/// </summary>
	private Dictionary<string, fbRequest> requests = new Dictionary<string, fbRequest>();
	
	//  Init
	void Awake()
	{
		Init();
	}
	
	void Init()
	{			
		if( initialized )
			return;
		
		initialized = true;	

		DebugManager.cBug(this, "Init()");
		
		// Keeps this object across scene loads. The initialized guard makes repeat calls do
		// nothing.
		DontDestroyOnLoad(this);
	}
	
	void OnEnable()
	{
		SocialNetworkingInterface.meUserLoadedEvent			+= MeUserLoaded;
		SocialNetworkingInterface.meUserDataLoadedEvent 	+= MeUserDataLoaded;
		SocialNetworkingInterface.facebookSessionOpenedEvent+= facebookSessionOpened;
		
		FacebookFriends.friendsDataReadyEvent 							+= FriendsDataReadyEvent;
		FacebookFriends.DataAddetToMeEvent 								+= DataAddetToMe;
		FacebookFriends.scoreLoadedEvent 								+= ScoreLoaded;
		
		// Subscribes this object's own ChallengeSend, so invoking ChallengeSendEvent runs it.
		ChallengeSendEvent												+= ChallengeSend;
	 
	 	AppRequestManager.newRequestsAvailableEvent						+= newRequestsAvailable;
		
		FacebookFriends.FriendsLoadedEvent 								+= FriendsLoaded;		
	}	
	
	void OnDisable()
	{
		SocialNetworkingInterface.meUserLoadedEvent			-= MeUserLoaded;
		SocialNetworkingInterface.meUserDataLoadedEvent 	-= MeUserDataLoaded;
		SocialNetworkingInterface.facebookSessionOpenedEvent-= facebookSessionOpened;
		
		FacebookFriends.friendsDataReadyEvent 							-= FriendsDataReadyEvent;
		FacebookFriends.DataAddetToMeEvent 								-= DataAddetToMe;
		FacebookFriends.scoreLoadedEvent 								-= ScoreLoaded;
		
		ChallengeSendEvent												-= ChallengeSend;
		
		AppRequestManager.newRequestsAvailableEvent						-= newRequestsAvailable;
		
		FacebookFriends.FriendsLoadedEvent 								-= FriendsLoaded;		
	}
	
	void ScoreLoaded(bool isMe, int score)
	{
		// Only the user's own score can raise the saved high score, and only upward. The game is
		// saved in every case.
		if(isMe) // set User Highscore 
		{
			if(score > Singleton<GameGlobalsInduction>.instance.highScore.eValue )
			{	
				Singleton<GameGlobalsInduction>.instance.highScore.eValue = score;	
			}
		}
		
		Singleton<GameGlobalsInduction>.instance.SaveGame();
	}
	
	void FriendsLoaded()
	{
		DebugManager.cBug(this, "FriendsLoaded()");
		Singleton<FacebookFriends>.instance.GetUserScores();
	}
	
	
	
	
	
	void facebookSessionOpened()
	{
		if( !Singleton<SocialNetworkingInterface>.instance.isFacebookUseable() )
			return;
				
		// Loading friends leads to FriendsLoaded, which then starts the score fetch.
		Singleton<SocialNetworkingInterface>.instance.getMe();
		
		Singleton<FacebookFriends>.instance.getFriends();
	}

	void MeUserLoaded()
	{
		DebugManager.cBug(this, "MeUserLoaded");
		Singleton<AppRequestManager>.instance.DeleteAllDoneRequests();
	}

	void MeUserDataLoaded()
	{
		DebugManager.cBug(this, "MeUserDataLoaded");
	}

	void FriendsDataReadyEvent()
	{
		DebugManager.cBug(this, "FriendsDataReadyEvent");
		
	}

	void DataAddetToMe()
	{
		
	}
	DataView MakeScoreDataView()
	{
		DataSet scoreData = new DataSet();
		
		scoreData.Tables.Add(new DataTable());
		scoreData.Tables[0].Columns.Add(new DataColumn("uid"));
		scoreData.Tables[0].Columns.Add(new DataColumn("name"));
		scoreData.Tables[0].Columns.Add(new DataColumn("firstName"));
		scoreData.Tables[0].Columns.Add(new DataColumn("lastName"));
		// Score is typed int so that the "score DESC" sort is numeric. The flag columns hold the
		// strings "0" and "1".
		scoreData.Tables[0].Columns.Add(new DataColumn("score",typeof(int)));
		scoreData.Tables[0].Columns.Add(new DataColumn("isMe"));
		scoreData.Tables[0].Columns.Add(new DataColumn("deactChallengeButton"));	
		scoreData.Tables[0].Columns.Add(new DataColumn("challengeRunning"));
			
		DataView view = new DataView(scoreData.Tables[0]);
		
		userBestScore	=	0;
		
		foreach(fbFriend fbF in Singleton<FacebookFriends>.instance.fbFriends.Values)
		{
			if(!fbF.isAppUser)
			{
				continue;
			}

			DataRow row 		= view.Table.NewRow();
			
			Debug.Log( "CEHCKING FRIEND: DATA :" + fbF.name + " score: " + fbF.fbScore );
			
			row["uid"]	=	fbF.uid;
			row["name"]	=	fbF.name;
			row["firstName"]	=	fbF.firstName;
			row["lastName"]	=	fbF.lastName;
			row["score"] =	fbF.fbScore;
			
			if(fbF.isMe)
			{
				row["isMe"] = "1";
				
				userBestScore=fbF.fbScore;
			}
			else
			{
				row["isMe"] = "0";
			}	

			view.Table.Rows.Add(row);
		}
		
		view.RowFilter = string.Empty;
		
		// The user's row and friends scoring above the user get "1". Friends at or below the user
		// get "0". For example, with the user at 500, a friend at 800 gets "1", and friends at 500
		// or 300 get "0".
		foreach(DataRowView row in view)
		{
			row["deactChallengeButton"]=	"1";

			
			if(row["isMe"].ToString()=="0")
			{	
				if( (int)row["score"] > userBestScore )
				{
					DebugManager.cBug(this, "JA!!");
					row["deactChallengeButton"]=	"1";
				}
				else
				{
					DebugManager.cBug(this, "NEIN!!");
					row["deactChallengeButton"]=	"0";	
				}
			}
			
			else
			{
				row["deactChallengeButton"]=	"1";	
			}			
		}	

		//challenge requests	
		foreach(DataRowView row in view)
		{
			row["challengeRunning"]=	"0";
			
			if(row["isMe"].ToString()=="1")
			{
				continue;
			}
			
			// The first challenge from this friend sets the flag and stops the scan. Any
			// non-challenge requests met before it are marked done while the table is built.
			foreach( fbRequest req in requests.Values )
			{
				if( req.fromUid == row["uid"].ToString() )
				{
					if( req.data =="challenge")
					{
						row["challengeRunning"] = "1";
						break;
					}
					else
					{
						Singleton<AppRequestManager>.instance.markRequestAsDoneById(req.requestId);
					}
				}	
			}
		}
		
		DebugManager.cBug(this, "Score DATA VIEW ENTYS: "+view.Count);

		return view;
	}
	
	public void SetFriendsListGridView()
	{
		// Requests must be refreshed first, because MakeScoreDataView reads them to set
		// challengeRunning.
		requests = Singleton<AppRequestManager>.instance.getNewRequests();
		
		scores = MakeScoreDataView();
		
		scores.Sort = "score DESC";
		
		ObjectManager.getGameObject("gridViewFriendsList").GetComponent<GridView>().setDataAndCreate(scores);
	}

		  
	public  void ChallengeFriend( object friendId )
	{
		string fID = friendId.ToString();
		
		DebugManager.cBug(this, "ChallengeFriend(int "+fID+")");
	
		lastChallangeFriend = fID;
		
		Singleton<AppRequestManager>.instance.sendAppRequest("Challenge!",fID,null, Singleton<langManager>.instance.getText("dbox","beatMyScore"), "challenge", ChallengeSend );
	}
	
	public void ChallengeSend(string result, bool success)
	{
		DebugManager.cBug(this, "ChallengeSend(string "+ result +", bool "+success+ ")");
	    
		// On success, shows a notification and registers an Open Graph object named after the
		// challenged friend. If the uid is not found, the name falls back to "Friend".
		if( success )
		{
			// show notification overlay for success
			NotificationManager.showNotification(string.Empty, "socialSendChallenge", 2.0f);
			
			Dictionary<string,object> data = new Dictionary<string,object>();
			
			string name = "Friend";
			
			if( Singleton<FacebookFriends>.instance.getFbFriendByUid(lastChallangeFriend) != null )
				name = Singleton<FacebookFriends>.instance.getFbFriendByUid(lastChallangeFriend).name;
	    	
			Singleton<OpenGraphManager>.instance.registerUserOwnedObject(OpenGraphManager.privacy.everyone,"challengeAFriend",name,data,true,false);
		}
	}	
	
	private void newRequestsAvailable()
	{
		requests = Singleton<AppRequestManager>.instance.getNewRequests();
		   
		DebugManager.cBug(this, "Open Requests: " + requests.Count);

		CheckRequests();
	}
	
	public void CheckRequests()
	{
		List<string> doneIDs	= new List<string>();
		
		List<string> checkedIDs	= new List<string>();
		
		// Requests with no sender name, or whose data is not "challenge", are marked done and
		// skipped. Each remaining sender is collected once.
		foreach( fbRequest req in requests.Values )
		{
			DebugManager.cBug(this, "Checking Challenge: " + req.fromName + "  " + req.data );
			
			if( req.fromName.isNullOrEmpty() )
			{
				Singleton<AppRequestManager>.instance.markRequestAsDoneById(req.requestId);
				
				continue;
			}
			
			if(req.data != "challenge" )
			{
				Singleton<AppRequestManager>.instance.markRequestAsDoneById(req.requestId);
			
				continue;
			}				
			
			if(!checkedIDs.Contains(req.fromUid) )
				checkedIDs.Add(req.fromUid);
		
		}				
		
		foreach(string uid in checkedIDs)
		{			
			if(Singleton<FacebookFriends>.instance.fbFriends.ContainsKey(uid))
			{					
				fbFriend target = Singleton<FacebookFriends>.instance.fbFriends[uid];
								
				int friendScore = target.fbScore;
					
				// A sender counts as beaten only if it is a known friend scoring strictly below
				// the local high score. With a high score of 1200, a friend at 900 qualifies and
				// one at 1200 does not.
				if(friendScore < Singleton<GameGlobalsInduction>.instance.highScore.eValue && !doneIDs.Contains(uid))
				{
					doneIDs.Add(uid);
				}				
			}						
		}

		if(doneIDs.Count != 0)
		{
			StartCoroutine(DoneRequestsDelayed(doneIDs));
		}			
	}
	
	
	/// <summary>
	/// Marks the beaten friends' requests done first, then shows one notification and pays 2500
	/// coins per beaten friend, spaced 3 s apart.
	/// </summary>
	IEnumerator DoneRequestsDelayed(List<string> ids)
	{
		foreach(string user in ids )
		{
			DebugManager.cBug(this,"mark all as done from: "+user);

			Singleton<AppRequestManager>.instance.MarkAllFromUserAsDone(user);
		}	
		
		// Re-reads the open requests after the marking above.
		requests = Singleton<AppRequestManager>.instance.getNewRequests();
		
		foreach(string user in ids )
		{
			
			string userName = "Facebook User";
			
			if(Singleton<FacebookFriends>.instance.fbFriends.ContainsKey(user))
			{
				userName = Singleton<FacebookFriends>.instance.fbFriends[user].name;
			}
			
			// The friend's name is set as the [friend] value before each notification. Three
			// beaten friends pay 7500 coins over about 9 s.
			NotificationManager.textParser.AddKeyValue("[friend]", userName);
		
			NotificationManager.showNotification(string.Empty, "socialChallengeWin", 2.8f);
			
			Singleton<ResourceManager>.instance.addResourceValue("coin", 2500);
			
			
			yield return new WaitForSeconds(3.0f);
		}

		yield return new WaitForEndOfFrame();
	}
	
	public void InviteNonAppUsers()
	{
		
		// Sends an invite with no recipient id and the app_non_users filter. The handler only
		// logs.
		Singleton<AppRequestManager>.instance.sendAppRequest("Infinite Power!",null,"app_non_users", "Infinite Power!", string.Empty, fbFriendsBoxInviteHandlerEvent );	
	
	}
	
	public void fbFriendsBoxInviteHandlerEvent( string result, bool success )
	{
		DebugManager.cBug(this, "fbFriendsBoxInviteHandlerEvent");
		
	
	}
}
