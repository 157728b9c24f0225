using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the shield for one second; active is true while it is visible.
/// </summary>
public class Shield : MonoBehaviour
{
    public GameObject shield;
    public AutoFade shieldFader;

    public bool active;

    public void StartShield()
    {
        shield.SetActive(true);
        // The fade is started just as the shield appears, and the coroutine hides it one second
        // after the latest call.
        shieldFader.fadeTo(0.0f);
        StopAllCoroutines();
        StartCoroutine(fadeDelayed());
    }

    IEnumerator fadeDelayed()
    {
        active = true;
        yield return new WaitForSeconds(1.0f);
        shield.SetActive(false);
        active = false;
    }
}
