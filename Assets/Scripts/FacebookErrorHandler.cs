using UnityEngine;

/// <summary>
/// Shows a notification when social login fails; error code 2 shows the no-connection notice for
/// eight seconds and other codes show nothing.
/// </summary>
public class FacebookErrorHandler : MonoBehaviour
{
    /// <summary>
    /// The handler is added here and removed again in OnDisable, so it is registered once while
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        SocialNetworkingInterface.facebookLoginFailedEvent += facebookLoginFailed;
    }

    void OnDisable()
    {
        SocialNetworkingInterface.facebookLoginFailedEvent -= facebookLoginFailed;
    }

    void facebookLoginFailed(int errorCode)
    {

        if (errorCode == 2)
        {
            NotificationManager.showNotification("inetIcon", "noFacebook", 8.0f);
            return;
        }


    }
}
