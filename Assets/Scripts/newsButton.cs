/*
 * Shows the news button only when the global value "news" is non-empty. On every enable or Check
 * call, it shows the unread-count badge with the count from NewsManager and hides the badge at
 * zero. Nothing changes while button is unassigned. countBg and countLabel must be set, and
 * countLabel must carry a UILabel.
 */
using UnityEngine;

public class newsButton : MonoBehaviour
{

    int unreadNewsCount;
    public GameObject button;
    public GameObject countBg;
    public GameObject countLabel;
    
    void OnEnable()
    {
        Check();
    }

    public void Check()
    {
        if (button != null)
        {
            unreadNewsCount = Singleton<NewsManager>.instance.getUnreadNewsCount();

            if (GlobalValueManager.getStringValue("news").isNullOrEmpty())
                button.SetActive(false);
            else
                button.SetActive(true);

            DebugManager.cBug(this, "Unread News Count: " + unreadNewsCount);

            if (unreadNewsCount == 0)
            {
                countBg.SetActive(false);
                countLabel.SetActive(false);     
            }
            else
            {
                countBg.SetActive(true);
                countLabel.SetActive(true);
                countLabel.GetComponent<UILabel>().text = unreadNewsCount.ToString();
            }
        }
    }

    public void hideNewsButton()
    {
        button.SetActive(false);
    }
        
}
