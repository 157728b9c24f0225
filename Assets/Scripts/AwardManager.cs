/*
 * Grants awards set up in the inspector and runs two timed in-game offers. An award is found by
 * its awardName and applied by saveAward, which expands bundles recursively into ResourceManager
 * or ValueManagerIO writes, then announced through awardReceivedEvent. The mega offer state
 * (currentMegaOffer, megaOfferReceived) is stored under the "aval" key by saveData and read back
 * by initValues on Init and on resume. checkOffers starts an offer when its timer has finished,
 * and FixedUpdate ends a shown mega offer when its button timer finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AwardManager : Singleton<AwardManager> {
	
	/// <summary>
	/// Raised after the award has been saved, so handlers see the updated resources and values.
	/// </summary>
	public static event Action<Award> awardReceivedEvent;
	
	[System.Serializable]
	public class Award {
		public string awardName;
		public string[] awardIds;
		public string awardKey;
		public int awardValue;
		/// <summary>
		/// Chooses where awardValue goes: ResourceManager.addResourceValue for IsResource,
		/// ValueManagerIO.SetValue for IsValue; any other type applies nothing.
		/// </summary>
		public CustomDataType.AwardType awardType;
		public bool showMessage = true;
	}
	
	[System.Serializable]
	public class Offer {
		public string offerName;
		public string awardId;
	}
	
	public Award[] awardEntry;
	public Offer[] offerEntry;

/// <summary>
/// Filled in Init from awardEntry, keyed by awardName; the ids passed to awardById and listed in
/// awardIds refer to these names.
/// </summary>
Dictionary<string, Award> awards = new Dictionary<string, Award>();

public GameObject megaOfferButtonType;
GameObject megaOfferButton;

int currentOffer;
/// <summary>
/// -1 means no mega offer is running; 0 or 1 picks which of the two mega offers is shown.
/// </summary>
int currentMegaOffer = -1;
/// <summary>
/// Set to 1 once a megapack award has been applied; while it is 1, checkOffers starts no new mega
/// offer and checkMegaOfferButton creates no button.
/// </summary>
int megaOfferReceived = 0;
int hideAds = 0;

GameObject resourceObject = null;	
	
	void Awake() {
		Init();
	}
	
	public override void Init()
	{		
		if (initialized == true) return;
		
		DiagnosticManager.AwakeBegin(this);
		DontDestroyOnLoad(this);
		
		awards.Clear();
		// A repeated awardName makes Dictionary.Add throw, which stops Init before initialized is
		// set.
		foreach (Award award in awardEntry ) {
			awards.Add(award.awardName, award);
		}
		
		initValues();
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}
	
	void OnApplicationPause(bool pause)
	{
		if (initialized == false) return;
		// State is reloaded only on resume (pause false), so values saved during the session are
		// read back.
		if (pause == false)
		{
			initValues();
		}
	}
	
	public void initValues()
	{		
		Debug.Log("AwardManager: initValues");
		// Counters are reset first so any key missing from the saved table falls back to these
		// defaults.
		currentOffer = 0;
		currentMegaOffer = -1;
		megaOfferReceived = 0;
		hideAds = 0;

		if (Preferences.instance.isOfferActivated) TimerManager.createTimer("offerTimer", 0f, 1800f ).addOnUpdate = true;
		if (Preferences.instance.isMegaOfferActivated) TimerManager.createTimer("megaOfferTimer", 0f, 3600f ).addOnUpdate = true;

		Debug.Log("AwardManager: gCodec.load('aval')");
		// Same "aval" key that saveData writes; null when nothing has been saved yet, which leaves
		// the defaults.
		Hashtable hTable = gCodec.load("aval");
		if (hTable != null) { 
			Debug.Log("AwardManager.cs: hTable!");
			setData(hTable);
		}

		Debug.Log("AwardManager: initValues Ok");
	}
	
	public void OnEnable()
	{
	}
	
	public void OnDisable()
	{
	}
	
	/// <summary>
	/// Recreates the button for a mega offer that is still running but has no button, for example
	/// after its state was restored by initValues.
	/// </summary>
	public void checkMegaOfferButton()
	{
		if (Preferences.instance.isMegaOfferActivated) {
		if (currentMegaOffer != -1) {	
		if (megaOfferReceived == 0) {
			if (megaOfferButton == null) {
			createMegaOfferButton();
			}
		}
		}
		}
	}

	void createMegaOfferButton()
	{		
		GameObject megaOfferButtonTransform = ObjectManager.getGameObject("megaOfferButtonTransform");
		// Without a "megaOfferButtonTransform" object no button is made, and megaOfferButton keeps
		// its previous value.
		if(megaOfferButtonTransform != null) {
			// Create new instances of our game objects
			megaOfferButton = Instantiate(megaOfferButtonType) as GameObject;
			megaOfferButton.transform.parent = megaOfferButtonTransform.transform;
			// Setting transform.parent keeps the world position, so local position and scale are
			// reset to put the button exactly on the anchor at unit scale.
			megaOfferButton.transform.localPosition = Vector3.zero;
			megaOfferButton.transform.localScale = Vector3.one;	
		}
		}

	public void destroyMegaOfferButton()
	{
		// Unity's bool conversion is false for a destroyed object as well, so a second call does
		// nothing.
		if (megaOfferButton) {
			Destroy(megaOfferButton);
		}
	}

	public void checkOffers()
	{	
		Debug.Log ("------checkForSpecialOffers");
		Debug.Log ("currentMegaOffer: " + currentMegaOffer);
		Debug.Log ("megaOfferReceived: " + megaOfferReceived);
		Debug.Log ("ShopManager.instance.isIapDone(): " + ShopManager.instance.isIapDone());
		
		if (Preferences.instance.isMegaOfferActivated) {
		Debug.Log ("megaOfferReceived: " + currentMegaOffer);
		// A new mega offer starts only when none is running and none has been bought.
		if (currentMegaOffer == -1 && megaOfferReceived == 0)
		{
			Debug.Log ("megaOfferReceived: " + megaOfferReceived);
			if (TimerManager.hasTimerFinished ("megaOfferTimer")) {
				Debug.Log("megaOfferTimer: hasTimerFinished");
				Debug.Log ("ShopManager.instance.isIapDone() " + ShopManager.instance.isIapDone().ToString());
				if (ShopManager.instance.isIapDone() == false) {
				Debug.Log ("ShopManager.instance.isIapDone()");
				// Random.value lies in [0, 1], so each offer is picked about half the time: 0.7
				// gives offer 0, 0.3 gives offer 1.
				if (UnityEngine.Random.value > 0.5) {
					currentMegaOffer = 0;
				} else {
					currentMegaOffer = 1;
				}
				
				// FixedUpdate advances this timer while the button exists; when it finishes, the
				// offer expires.
				TimerManager.createTimer("megaOfferButtonTimer", 1500f, 0f );
								
				saveData();
				createMegaOfferButton();
				showMegaOffer();
				// Returning here skips the regular offer check, so one call shows at most one
				// offer.
				return;
			}
			}
		}	
		}
		
		if (Preferences.instance.isOfferActivated) {
		if (TimerManager.hasTimerFinished("offerTimer"))
		{
			// Reset and saved before showing, so the next regular offer waits a full timer period
			// again.
			TimerManager.resetTimer("offerTimer");
			TimerManager.saveTimers();
			showOffers();
			return;
		}			
		}
	}

	public void showMegaOfferTouch()
	{
		Debug.Log("currentMegaOffer: showMegaOfferTouch");

		showMegaOffer();
	}

	public void showMegaOffer() {
		Debug.Log("currentMegaOffer: showMegaOffer()");
		Debug.Log("currentMegaOffer: " + currentMegaOffer);
	}
	
	public void showOffers()
	{
		saveData();
		// Cycles through offerEntry: with three offers currentOffer goes 0, 1, 2, 0. saveData runs
		// before the change and does not store currentOffer.
		currentOffer ++;
		if (currentOffer >= instance.offerEntry.Length) {
			currentOffer = 0;
		}
	}
	
	public void buyMegaOfferResult(forwardFuncDef data)
	{
		// Button number 1 accepts and starts the purchase; any other value is logged as declined.
		int buttonNumber = data.paramInt[0];
		
		if (buttonNumber == 1) {
			// track event
			EventTracker.LogEvent("IAP_megapack_Accepted");
			ShopManager.instance.buyInAppProduct("megapack_01");
		}
		else {
			// track event
			EventTracker.LogEvent("IAP_megapack_Declined");
		}
	}
	
	public void buyMegaOfferAltResult(forwardFuncDef data)
	{
		int buttonNumber = data.paramInt[0];
		
		if (buttonNumber == 1) {
			// track event
			EventTracker.LogEvent("IAP_megapack02_Accepted");
			ShopManager.instance.buyInAppProduct("megapack_02");
		}
		else {
			// track event
			EventTracker.LogEvent("IAP_megapack02_Declined");
		}
	}
	
	public void watchVideoForCoinResult(forwardFuncDef data)
	{
	}
	
	public void watchVideoForGemsResult(forwardFuncDef data)
	{
	}
	
	
	public void setResourceObject(GameObject gObject) {
		resourceObject = gObject;
	}
	
	public Award getAward(string key)
	{
		// Unlike awardById, an unknown key throws KeyNotFoundException here.
		return awards[key];
	}
		
	
	// =========== SAVE/LOAD ==============//
	
	public void saveData()
	{
		// The fresh table holds only the two mega offer fields; currentOffer and hideAds are not
		// stored.
		gCodec.createNewTable();
		
		gCodec.addValue ("currentMegaOffer", currentMegaOffer);
		gCodec.addValue ("megaOfferReceived", megaOfferReceived);
		
		gCodec.save("aval");
	}
	
	void setData(Hashtable hTable)
	{
		if (hTable.ContainsKey("currentMegaOffer")) {
			// Stored values are unboxed with (int), so a value saved as another type throws
			// InvalidCastException.
			currentMegaOffer = (int)hTable["currentMegaOffer"];
		}
		if (hTable.ContainsKey("megaOfferReceived")) {
			megaOfferReceived = (int)hTable["megaOfferReceived"];
		}
	}
	
	//================ AWARDMANAGER =================//
	/// <summary>
	/// Awards the player by the Id
	/// </summary>
	/// <param name="id">The identifier of the award</param>
	public void sm_AwardById(string id)
	{
		// Unknown ids are ignored without a log line and without raising the event.
		if (!awards.ContainsKey(id)) return;
		
		saveAward(awards[id]);
		
		if (awardReceivedEvent != null) awardReceivedEvent(awards[id]);	
	}
	
	/// <summary>
	/// Awards the player by the identifier. Must be called by EZ-GUI
	/// </summary>
	/// <param name="id">The identifier of the award</param> 
	public void awardById(string id)
	{
		if (!awards.ContainsKey(id)) return;
		
		saveAward(awards[id]);
		
		if (awardReceivedEvent != null) awardReceivedEvent(awards[id]);	
	}
	
	/// <summary>
	/// Awards the player by the award object
	/// </summary>
	/// <param name="aw">The award object</param>
	public void awardByObject(Award aw)
	{
		if (aw == null) return;
		
		saveAward(aw);
		
		if (awardReceivedEvent != null) awardReceivedEvent(aw);
	}

	public void flurryVideoFinished(string param)
	{
		
	}
	
	
	/// <summary>
	/// private method to save the award in the current gameslot
	/// </summary>
	/// <param name="aw">The award object which should be saved.</param>
	private void saveAward(Award aw)
	{
		if (aw == null) return;
		
		// Receiving either megapack ends the mega offer: the button is removed and
		// megaOfferReceived is saved as 1.
		if (aw.awardName == "megapack_01" || aw.awardName == "megapack_02") {
			destroyMegaOfferButton();
			megaOfferReceived = 1;
			saveData();
		}
		
		// Each listed award goes through this same method, so nested bundles expand fully; an id
		// missing from awards throws KeyNotFoundException.
		if (aw.awardIds != null && aw.awardIds.Length > 0) {
			foreach(string id in aw.awardIds) {
				saveAward(awards[id]);
			}
		} else {
			if (aw.awardType == CustomDataType.AwardType.IsResource) {

				ResourceManager.instance.addResourceValue(aw.awardKey, aw.awardValue);
				// Each award is saved right away, so a bundle of three resources triggers three
				// saves.
				ResourceManager.instance.saveResources();
			}
			if (aw.awardType == CustomDataType.AwardType.IsValue) {
				ValueManagerIO.instance.SetValue(aw.awardKey, aw.awardValue);
				ValueManagerIO.instance.SaveValues();		
			}	
		}
	}
	
	public void FixedUpdate()
	{
		// The button timer advances only while the button exists, so an offer whose button was
		// removed by a purchase never expires here.
		if (megaOfferButton) {
		TimerManager.addFixedDeltaTime("megaOfferButtonTimer");
		if ( TimerManager.hasTimerFinished("megaOfferButtonTimer") ) {
			// MEGAOFFER has finished. we can set the button/event false and decrease the value
			int elapsedMegaOffer = currentMegaOffer;
			destroyMegaOfferButton();
			megaOfferReceived = 0;
			currentMegaOffer = -1;
			
			// megaOfferTimer is restarted so checkOffers waits a full period before offering
			// again.
			TimerManager.resetTimer("megaOfferTimer");
			TimerManager.resetTimer("megaOfferButtonTimer");
			TimerManager.saveTimers();

			saveData();
			
			EventTracker.LogEvent("IAP_MegaOffer_elapsed_" + elapsedMegaOffer);
		}
		}
	}
}
