/*
 * On Awake, reads savedVersion from the "sval" table; a missing value stays 0 and triggers a
 * one-off migration of shop-tutorial flags. The current appVersion from Preferences is then saved
 * each time.
 */
using UnityEngine;
using System.Collections;

public class VersionUpdate : Singleton<VersionUpdate>
{
	int savedVersion;

    void Awake()
    {
        CheckVersion();
    }

    void CheckVersion()
    {
        Hashtable saved = gCodec.load("sval");
        if (saved != null)
        {
            if (saved.ContainsKey("savedVersion"))
            {
                savedVersion = (int)saved["savedVersion"];
            }
        }

        Debug.Log("savedVersion: " + savedVersion);
        // 0 means the table held no savedVersion key.
        if (savedVersion == 0)
        {
            
            // update shop button tutorial variables
            Debug.Log("UpdateShopTutorial");
            UpdateShopTutorial();
        }

        // save current Version
        Debug.Log("save version");
        gCodec.createNewTable();
        gCodec.addValue("savedVersion", Singleton<Preferences>.instance.appVersion);
        gCodec.save("sval");
    }

    void UpdateShopTutorial()
    {
        Hashtable saved = gCodec.load("sval");
        if (saved != null)
        {
            // A finished tutorial or a SaveMeSt value of at least 1 marks the shop hint and the
            // real round as done; if both hold, the same values are written twice.
            if (saved.ContainsKey("tutDone") && (int)saved["tutDone"] == 1)
            {
                SaveShopTutorVars();

            }
            if (saved.ContainsKey("SaveMeSt") && (int)saved["SaveMeSt"] >= 1)
            {
                SaveShopTutorVars();
            }
        }
    }

    void SaveShopTutorVars()
    {
        gCodec.createNewTable();
        gCodec.addValue("shopTutorDone", 1);
        gCodec.addValue("realRoundPlayed", 1);
        gCodec.save("sval");
        // Also sets three PlayerPrefs flags to 1 and writes them out with PlayerPrefs.Save.
        PlayerPrefs.SetInt("buttonMissionsBlink", 1);
        PlayerPrefs.SetInt("buttonCareerBlink", 1);
        PlayerPrefs.SetInt("careerHint", 1);
        PlayerPrefs.Save();
    }
}
