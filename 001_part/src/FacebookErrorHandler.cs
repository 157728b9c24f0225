using UnityEngine;

/// <summary>
/// Shows a notification when social login fails; error code 2 shows the no-connection notice for
/// eight seconds and other codes show nothing.
/// </summary>
public class FacebookErrorHandler : MonoBehaviour
{
    /// <summary>
    /// The handler is added here but never removed when disabled, so each enable adds another.
    /// </summary>
    void OnEnable()
    {
        SocialNetworkingInterface.facebookLoginFailedEvent += facebookLoginFailed;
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
