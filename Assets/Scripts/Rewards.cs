/*
 * Grants a one-time coin reward when a Facebook session opens with the public_profile permission;
 * the component survives scene loads and listens only while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rewards : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(this);
    }

    void OnEnable()
    {
        SocialNetworkingInterface.facebookSessionOpenedEvent += facebookSessionOpened;
    }

    void OnDisable()
    {
        SocialNetworkingInterface.facebookSessionOpenedEvent -= facebookSessionOpened;
    }

    void facebookSessionOpened()
    {
        DebugManager.cBug(this, "facebookSessionOpened");
        // GiveLoginReward runs once for each matching permission entry; the saved flag stops any
        // second grant.
        foreach (object permission in FacebookAndroid.getSessionPermissions())
        {
            DebugManager.cBug(this, "o.ToString(): " + permission.ToString());
            if (permission.ToString() == "public_profile")
            {
                DebugManager.cBug(this, "GiveLoginReward");
                GiveLoginReward();
            }
        }
    }

    /// <summary>
    /// The reward button and text are hidden on every call, even after the reward was given. The
    /// 5000 coins are saved before the fbLoginReward flag is set to 1 and saved, and that flag
    /// makes later calls return early.
    /// </summary>
    void GiveLoginReward()
    {
        GameObject rewardObject = ObjectManager.getGameObject("fbLoginReward");
        GameObject textObject = ObjectManager.getGameObject("fbLoginText");
        if (rewardObject != null)
            rewardObject.SetActive(false);
        if (textObject != null)
            textObject.transform.setY(-1);

        int alreadyRewarded = Singleton<ValueManagerIO>.instance.GetValue("fbLoginReward");
                
        DebugManager.cBug(this, "GiveLoginReward 1");
                
        if (alreadyRewarded == 1)
            return;

        DebugManager.cBug(this, "GiveLoginReward 2");

        NotificationManager.showNotification("coin", "loginReward", 4f);
        Singleton<ResourceManager>.instance.addResourceValue("coin", 5000);
        Singleton<ResourceManager>.instance.saveResources();

        Singleton<ValueManagerIO>.instance.SetValue("fbLoginReward", 1);
        Singleton<ValueManagerIO>.instance.SaveValues();
    }
}
