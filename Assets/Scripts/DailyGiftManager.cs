/*
 * Tracks which keyed daily gifts have been claimed on the current calendar day and grants each
 * gift's linked award at most once per day. Init fills awardKeys from the inspector list, loads
 * saved day stamps, and then checks them against today. That check runs at once with local time,
 * or later in OnServerTimeReceived when useServerTime is set. CheckGifts drops every entry whose
 * stamp differs from today and saves. GiveDailyGift stamps today, calls AwardManager and saves.
 * GivenDailyGifts is the shared state, so IsGiftAlreadyGivenToday is only as current as the last
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyGiftManager : Singleton<DailyGiftManager> {

    /// <summary>
    /// Raised at the end of every CheckGifts run, after pruning and saving, whether local or server
    /// time started the check.
    /// </summary>
    public static System.Action giftsCheckedAfterTimeReceivedEvent;

    [System.Serializable]
    public class DailyGiftAwards{
        public string key;
        public string awardId;
    }

    /// <summary>
    /// Set in the inspector and copied into awardKeys by Init; two entries with the same key make
    /// Dictionary.Add throw there.
    /// </summary>
    public DailyGiftAwards[] InsertDailyGiftAwards;
    public bool useServerTime;
    public Dictionary<string, string> awardKeys = new Dictionary<string,string>();
    /// <summary>
    /// Keyed by gift identifier. An entry exists only for a gift claimed on the day of the last
    /// check or claimed since.
    /// </summary>
    public Dictionary<string, givenDailyGift> GivenDailyGifts = new Dictionary<string,givenDailyGift>();
    long serverTimeOffset; // server time minus local time in ticks, once the server time came, so gifts are stamped with the server's day

    public struct givenDailyGift{
        public string identifier;
        /// <summary>
        /// Day stamp built by MakeDayStamp, e.g. 5032024 for 5 March 2024.
        /// </summary>
        public int lastTimeGiven;
    }

    void Awake() {
        Init();
    }

    /// <summary>
    /// In local-time mode every scene load re-checks, so a date change during play clears claimed
    /// gifts at the next scene load; server-time mode relies on OnServerTimeReceived instead.
    /// </summary>
    void OnLevelWasLoaded() {
        if(!useServerTime){
            CheckGifts(new System.DateTime(Singleton<TimeManager>.instance.GetLocalTime()));
        }
    }

    public override void Init() {
        // Makes repeat calls no-ops; without it a second run would throw in the awardKeys.Add loop
        // because the keys already exist.
        if (initialized)
            return;
        
        DebugManager.cBug(this, "Init!!");
        DontDestroyOnLoad(this);
        initialized = true;

        foreach(DailyGiftAwards entry in InsertDailyGiftAwards){
            awardKeys.Add(entry.key, entry.awardId);
        }
        // Loaded before any check so that saved stamps from earlier days are pruned by it.
        LoadPlayerPrefsData();

        if (useServerTime) {
            //when time recieved over OnServerTimeReceived() check gifts
            Singleton<TimeManager>.instance.GetServerTime();
        } else {
            //fallback localTime check gifts
            CheckGifts(new System.DateTime(Singleton<TimeManager>.instance.GetLocalTime()));
        }
    }

    void OnEnable(){
        Singleton<TimeManager>.instance.OnServerTimeReceived += OnServerTimeReceived;
    }

    void OnDisable(){
        Singleton<TimeManager>.instance.OnServerTimeReceived -= OnServerTimeReceived;
    }

    void LoadPlayerPrefsData(){
        DebugManager.cBug(this, "LoadPlayerPrefsData");

        // Reads the table that SavePlayerPrefsData writes under the same name; a null result is
        // treated as nothing saved.
        System.Collections.Hashtable savedGifts = gCodec.load("dailyGiftVal");
        if (savedGifts != null) {
            foreach (string key in savedGifts.Keys){
                // Keys already in memory keep their entry, so a load after a claim does not
                // overwrite it.
                if(!GivenDailyGifts.ContainsKey(key)){
                    DebugManager.cBug(this, "loading saved Gift: " + key);

                    givenDailyGift gift = new givenDailyGift();
                    gift.identifier = key;
                    // Stamps are saved as ints and parsed back from their string form; a
                    // non-numeric value would throw FormatException.
                    gift.lastTimeGiven = int.Parse(savedGifts[key].ToString());
                    GivenDailyGifts.Add(key, gift);
                }
            }
        }
    }

    void SavePlayerPrefsData(){
        DebugManager.cBug(this, "savePlayerPrefsData");

        // The whole table is rebuilt from GivenDailyGifts on each save, so entries removed by
        // CheckGifts also vanish from storage.
        gCodec.createNewTable();
        foreach (givenDailyGift gift in GivenDailyGifts.Values){
            gCodec.addValue(gift.identifier, gift.lastTimeGiven);
        }
        gCodec.save("dailyGiftVal");
    }

    public void GiveDailyGift(string _identifier) {
        DebugManager.cBug(this, "give Gift! " + _identifier);
        // Unknown identifiers and gifts already claimed today are ignored, but the save below
        // still runs.
        if(awardKeys.ContainsKey(_identifier)){
            DebugManager.cBug(this, "give Gift! awardKey exist!");
            if(!GivenDailyGifts.ContainsKey(_identifier)){
                DebugManager.cBug(this, "give Gift! done...");
                givenDailyGift gift = new givenDailyGift();
                gift.identifier = _identifier;
                // The local clock is shifted by serverTimeOffset, which stays zero until server
                // time arrives. Example: local 23:30 on 4 March with the server one hour ahead
                // gives 00:30 on 5 March and stamp 5032024, matching a server-based check.
                gift.lastTimeGiven = MakeDayStamp(System.DateTime.Now.AddTicks(serverTimeOffset));
                GivenDailyGifts.Add(gift.identifier, gift);
                // The award is granted only after the claim is recorded in the dictionary.
                GiveGift(_identifier);
            }
        }
        SavePlayerPrefsData();
    }


    public bool IsGiftAlreadyGivenToday(string _identifier) {
        DebugManager.cBug(this, "isGiftAlreadyGivenToday(string " + _identifier + ")");
        // Presence alone decides the answer. Entries from earlier days are removed only by
        // CheckGifts, so before a check has run the result can reflect a previous day.
        if(GivenDailyGifts.ContainsKey(_identifier)){
            return true;
        }
        return false;
    }


    /// <summary>
    /// The day stamp joins Day and Month as two digits each, and Year. For example, 5 March 2024
    /// gives "05032024", which becomes 5032024. Stamps are only ever compared for equality.
    /// </summary>
    int MakeDayStamp(System.DateTime time){
        return int.Parse(time.Day.ToString("00") + time.Month.ToString("00") + time.Year.ToString());
    }

    void OnServerTimeReceived (long timeTicks) {
        if (!useServerTime)
            return;
        DebugManager.cBug(this, "OnServerTimeReceived: " + MakeDayStamp(new System.DateTime(timeTicks)));
        // Example: a server one hour ahead gives +36,000,000,000 ticks, because one second is
        // 10,000,000 ticks.
        serverTimeOffset = timeTicks - System.DateTime.Now.Ticks;
        CheckGifts(new System.DateTime(timeTicks));
    }

    void CheckGifts(System.DateTime time){
        int todayStamp = MakeDayStamp(time);

        // Keys are collected first because removing from a Dictionary while enumerating its Values
        // throws InvalidOperationException.
        List<string> removeKeys = new List<string>();
        foreach (givenDailyGift gift in GivenDailyGifts.Values){
            // The test is inequality, not "older than", so any stamp other than today's is
            // cleared.
            if(gift.lastTimeGiven != todayStamp){
                if(!removeKeys.Contains(gift.identifier)){
                   removeKeys.Add(gift.identifier);
                }
            }
        }

        foreach (string key in removeKeys){
            if(GivenDailyGifts.ContainsKey(key)){
                GivenDailyGifts.Remove(key);
            }
        }
        SavePlayerPrefsData();
        if(giftsCheckedAfterTimeReceivedEvent != null){
            giftsCheckedAfterTimeReceivedEvent();
        }
    }

    void GiveGift(string key){
        // GiveGift is reached only from GiveDailyGift after the awardKeys check, so the lookup
        // finds the key on that path.
        string awardId = string.Empty;
        if(awardKeys.ContainsKey(key)){
            awardId = awardKeys[key];
        }
        Singleton<AwardManager>.instance.awardById(awardId);
    }
}
