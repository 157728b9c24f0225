using UnityEngine;

/// <summary>
/// Registers the Flurry tracker (and the Adjust tracker where the scene has one) before initialising
/// trackers and keeps this object across scene loads.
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
        // The Adjust tracker only where the scene has one; instance runs its Init, which maps its ids.
        if (FindObjectOfType(typeof(AdjustIoTracker)) != null)
            EventTracker.AddEventTracker(Singleton<AdjustIoTracker>.instance);
        EventTracker.InitEventTrackers();
    }
}
