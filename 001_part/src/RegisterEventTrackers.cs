using UnityEngine;

/// <summary>
/// Registers the Flurry tracker before initialising trackers and keeps this object across scene
/// loads.
/// </summary>
public class RegisterEventTrackers : MonoBehaviour
{
    public RegisterEventTrackers()
    {
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        EventTracker.AddEventTracker(Singleton<FlurryTracker>.instance);
        EventTracker.InitEventTrackers();
    }
}
