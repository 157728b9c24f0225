/*
 * Plays one-off sounds for shop purchases and completed achievements, subscribed through Messenger
 * while enabled, and switches music tracks. Hold sounds share three channels claimed per frame:
 * each PlayHoldSound call takes the next channel, and LateUpdate stops the unclaimed ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialSoundManager : Singleton<SpecialSoundManager>
{
    /// <summary>
    /// Needs at least three entries, since LateUpdate indexes channels 0 to 2 every frame.
    /// </summary>
    public SoundManager[] holdSounds;
    public SoundManager redSiren;
    public SoundManager music;

    List<int> holdIds = new List<int>();

    void OnEnable()
    {
        Messenger.AddListener<object, int, int>(EventName.ShopManager.ItemBought, itemBought);
        Messenger.AddListener<object>(EventName.AchievementManager.AchievementCompleted, achSolved);
    }

    void OnDisable()
    {
		Messenger.RemoveListener<object, int, int>(EventName.ShopManager.ItemBought, itemBought);
		Messenger.RemoveListener<object>(EventName.AchievementManager.AchievementCompleted, achSolved);
    }
    
    public void itemBought(object item, int currentItem, int upgradeStatus)
    {
        GlobalSoundManager.instance.playSound("cashRegister");
    }

    public void achSolved(object ach)
    {
        GlobalSoundManager.instance.playSound("cash");
    }

    public void PlayIntroMusic()
    {
        music.playSound("intro");
    }

    public void PlayGameMusic()
    {
        music.playSound("game");
    }

    public void PlayHoldSound(int id)
    {
        // The number of calls so far this frame picks the channel: the first call uses 0, the
        // second 1, the third 2, and later calls are dropped. Ids are only counted, so the same id
        // twice takes two channels.
        int count = holdIds.Count;
        if (count >= 3)
        {
            return;
        }
        // A channel that is already playing is left alone, so the sound is not restarted each
        // frame.
        if (!holdSounds[count].isAudioPlaying())
        {
            holdSounds[count].playSound("hold");
        }
        holdIds.Add(id);
    }

    public void PlayRedSiren()
    {
        redSiren.playSound();
    }

    public void StopRedSiren()
    {
        redSiren.stopSound();
    }

    /// <summary>
    /// Clears this frame's calls once the channels are checked, so holds must call again every
    /// frame (in any Update order) to keep their channel playing.
    /// </summary>
    void LateUpdate()
    {
        // Example: one call this frame leaves channel 0 playing and stops channels 1 and 2.
        for (int i = holdIds.Count; i < 3; i++)
        {
            holdSounds[i].stopSound();
        }
        holdIds.Clear();
    }
}
