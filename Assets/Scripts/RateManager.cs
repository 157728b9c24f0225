/*
 * Decides when to ask the player for an app rating and stores the outcome in the "sval" gCodec
 * table. levelEnd counts finished levels. Once at least five levels are played and the player has
 * neither rated nor declined, showRateBox shows either the native Android review dialog from
 * EtceteraAndroid or an in-game dBoxManager box. Native answers arrive through
 * EtceteraAndroidManager events, mapped to localized button labels and handled by OsRateBoxResult;
 * in-game answers arrive by index in rateBoxResult. "Later" resets the level counter, while "rate"
 * and "never" set rated to 1 so the box is not offered again.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

public class RateManager : Singleton<RateManager> {
	public bool dontDestroyOnLoad;
	public bool useOsAlartBox;

	/// <summary>
	/// host and callWhenFinished are set only on the in-game box path; rateBoxResult uses them to
	/// notify the caller.
	/// </summary>
	GameObject host = null;
	string callWhenFinished = null;
	/// <summary>
	/// Levels finished since the last "later" answer, saved under "lPlayed".
	/// </summary>
	int lPlayed = 0;
	/// <summary>
	/// 1 once the player rated or declined, otherwise 0; saved under "rated".
	/// </summary>
	int rated = 0;

	public string osRateBoxTitle;
	public string osRateBoxMsg;
	public string AppleID;

	void OnEnable(){
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += askForReviewDontAskAgain;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent += askForReviewRemindMeLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarket;
	}
	
	void OnDisable(){
		EtceteraAndroidManager.askForReviewDontAskAgainEvent -= askForReviewDontAskAgain;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= askForReviewRemindMeLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarket;
	}

	void askForReviewDontAskAgain()
	{
		DebugManager.cBug(this, "askForReviewDontAskAgain");
		// Translating each native event into its localized label lets one string-comparing handler
		// serve all three buttons.
		OsRateBoxResult(Singleton<langManager>.instance.getText("button", "label_never"));
	}

	void askForReviewRemindMeLater()
	{
		DebugManager.cBug(this, "askForReviewDontAskAgain");
		OsRateBoxResult(Singleton<langManager>.instance.getText("button", "label_later"));
	}

	void askForReviewWillOpenMarket()
	{
		DebugManager.cBug(this, "askForReviewWillOpenMarket");
		OsRateBoxResult(Singleton<langManager>.instance.getText("button", "label_rate"));
	}
	
	void Start () {
		if(dontDestroyOnLoad) DontDestroyOnLoad(this);
		// Saved counters are loaded only when ratings are enabled; showRateBox checks the same
		// flag again.
		if(!Singleton<Preferences>.instance.isRatingActivated) return;
		loadSavedValues();
	}

	void loadSavedValues()
	{
		Hashtable savedTable = gCodec.load("sval");
		if(savedTable != null)
		{
			if(savedTable.Contains("lPlayed")) lPlayed = (int)savedTable["lPlayed"];
			if(savedTable.Contains("rated")) rated = (int)savedTable["rated"];
		}
	}

	public void levelEnd()
	{
		lPlayed++;
		// Builds a new gCodec table holding just lPlayed and saves it under "sval".
		gCodec.createNewTable();
		gCodec.addValue("lPlayed", lPlayed);
		gCodec.save("sval");
		Debug.Log("rateManager: LevelEnd");
	}

	public bool showRateBox()
	{
		return showRateBox(null, string.Empty);
	}

	/// <summary>
	/// Returns true when a box was shown, false when ratings are off, rated is 1, or fewer than
	/// five levels were played; e.g. lPlayed 4 returns false and 5 shows the box.
	/// </summary>
	public bool showRateBox(GameObject host, string callWhenFinished)
	{
		if(!Singleton<Preferences>.instance.isRatingActivated) return false;
			if(rated == 1) return false;
				if(lPlayed < 5) return false;

					if(useOsAlartBox)
					{
						string[] btnTitles = new string[3];
						btnTitles[0] = Singleton<langManager>.instance.getText("button", "label_rate");
						btnTitles[1] = Singleton<langManager>.instance.getText("button", "label_later");
						btnTitles[2] = Singleton<langManager>.instance.getText("button", "label_never");

						EtceteraAndroid.askForReviewSetButtonTitles(Singleton<langManager>.instance.getText("button", "label_later"),
						                                            Singleton<langManager>.instance.getText("button", "label_never"),
						                                            Singleton<langManager>.instance.getText("button", "label_rate"));

						EtceteraAndroid.askForReviewNow("Infinite Power!", 
						                                Singleton<langManager>.instance.getText("dbox", "rateText"),
						                                false);
					} else
					{
						// The answer comes back to this object's rateBoxResult by method name.
						Singleton<dBoxManager>.instance.createDialogBox("rateBox", this.gameObject, "rateBoxResult");
						this.host = host;
						this.callWhenFinished = callWhenFinished;
						EventTracker.LogEvent("RateBox_Show");
					}
		return true;
	}

	/// <summary>
	/// Matches result against the current localized labels, so it must receive text in the same
	/// language; an unmatched string changes nothing.
	/// </summary>
	public void OsRateBoxResult(string result)
	{
		DebugManager.cBug(this, "result: " + result);
		
		if(result == Singleton<langManager>.instance.getText("button", "label_later"))
		{
			// Counter back to 0, so five more levels must pass before asking again.
			lPlayed = 0;
			gCodec.createNewTable();
			gCodec.addValue("rated", 0);
			gCodec.addValue("lPlayed", lPlayed);
			gCodec.save("sval");
			EventTracker.LogEvent("RateBox_Later");
			Debug.Log("rateManager: rateBoxResult 'later'");	
		}
		
		if(result == Singleton<langManager>.instance.getText("button", "label_never"))
		{
			gCodec.createNewTable();
			gCodec.addValue("rated", 1);
			gCodec.save("sval");
			rated = 1;
			EventTracker.LogEvent("RateBox_Cancel");
			Debug.Log("rateManager: rateBoxResult 'cancel'");
		}

		if(result == Singleton<langManager>.instance.getText("button", "label_rate"))
		{	
			gCodec.createNewTable();
			gCodec.addValue("rated", 1);
			gCodec.save("sval");
			rated = 1;
			EventTracker.LogEvent("RateBox_Rate");
			Debug.Log("rateManager: rateBoxResult 'rate'");
		}
	}

	/// <summary>
	/// Index mapping of the in-game box: 0 is never, 1 is rate, 2 is later; any other index only
	/// notifies the host.
	/// </summary>
	public void rateBoxResult(forwardFuncDef param)
	{
		switch (param.paramInt[0])
		{
			case 0:
			{
				gCodec.createNewTable();
				gCodec.addValue("rated", 1);
				gCodec.save("sval");
				rated = 1;
				EventTracker.LogEvent("RateBox_Cancel");
				Debug.Log("rateManager: rateBoxResult 'cancel'");
			} break;
			case 1:
			{
				gCodec.createNewTable();
				gCodec.addValue("rated", 1);
				gCodec.save("sval");
				rated = 1;
				EventTracker.LogEvent("RateBox_Rate");
				Debug.Log("rateManager: rateBoxResult 'rate'");
			} break;
			case 2:
			{
				lPlayed = 0;
				gCodec.createNewTable();
				gCodec.addValue("rated", 0);
				gCodec.addValue("lPlayed", lPlayed);
				gCodec.save("sval");
				EventTracker.LogEvent("RateBox_Later");
				Debug.Log("rateManager: rateBoxResult 'later'");	
			} break;
		}

		// Unity's bool check skips a null or destroyed host; DontRequireReceiver avoids an error
		// when the host has no such method.
		if(host)
			host.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
	
}
