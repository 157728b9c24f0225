/*
 * Opens the Android SMS or email composer with a localized share text followed by the app redirect
 * link from Preferences. The text key gets a random numeric suffix, so several wordings can sit
 * under one base key. The prompt events are subscribed only to write debug logs.
 */
using UnityEngine;

public class FriendsShareManager : Singleton<FriendsShareManager>
{
	public string textKey, title;	
	public Vector2 randomRange;
	
	void Awake ()
    {
		Init();
	}
	
	public override void Init ()
	{
		if (initialized) {
			return;
		}
		
		DiagnosticManager.AwakeBegin(this);
	
		initialized = true;

		DiagnosticManager.AwakeEnd(this);
	}
	
	void OnEnable ()
    {
		EtceteraAndroidManager.promptFinishedWithTextEvent += promptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent += promptCancelled;
	}
	
	void OnDisable ()
    {
		EtceteraAndroidManager.promptFinishedWithTextEvent -= promptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent -= promptCancelled;
	}
	
	public void setTextKey (string key)
	{
		textKey = key;
	}
	
	void promptFinishedWithText (string txt)
	{
		DebugManager.cBug(this, "promptFinishedWithText: " + txt);
	}
	 
	void promptCancelled ()
	{
		DebugManager.cBug(this, "promptCancelled");
	}
	
	public void sendSmsForReward ()
	{
		DebugManager.cBug(this, "sendSmsForReward()");
		if (EtceteraAndroid.isSMSComposerAvailable()) {
			// Integer Random.Range excludes its upper bound, so randomRange (1, 4) picks
			// textKey_1, _2 or _3; fractions in randomRange are cut off by the casts.
			EtceteraAndroid.showSMSComposer(Singleton<langManager>.instance.getText("socialText", textKey + "_" + Random.Range((int)randomRange.x, (int)randomRange.y), string.Empty) + "\n\n" + Singleton<Preferences>.instance.appRedirectLink);
		}
	}

	public void smsComposerFinished (string result)
	{
		
	}
	
	public void sendMailForReward ()
	{
		DebugManager.cBug(this, "sendMailForReward()");
		// Unlike the SMS path this has no availability check; the recipient is empty and title is
		// used as the subject.
		EtceteraAndroid.showEmailComposer(string.Empty, title, Singleton<langManager>.instance.getText("socialText", textKey + "_" + Random.Range((int)randomRange.x, (int)randomRange.y), string.Empty) + "\n\n" + Singleton<Preferences>.instance.appRedirectLink, false);
	}
	
	public void mailComposerFinished (string result)
	{
		
	}
}
