/*
 * Sets which score-screen buttons are usable and which blink, based on tutorial state. During the
 * shop tutorial, CheckBlink deactivates every listed button except the shop one and makes the shop
 * button blink with an arrow. Otherwise it activates them all and shows the button panel only once
 * a real round has been played. The missions and career buttons blink until their click handlers
 * store a flag in PlayerPrefs, and RemoveBlink restores the non-tutorial state.
 */
using UnityEngine;
using System.Collections;

public class ScoreScreenButtonBlink : MonoBehaviour
{
    public cButton buttonStart;
    public cButton buttonShop;
    public cButton buttonMissions;
    public cButton buttonCareer;
    public cButton[] backButtons;
    public cButton buttonComp;

    public void CheckBlink()
    {
        StartCoroutine(CheckBlinkRoutine());
    }

    void Start()
    {
        // The shop arrow starts hidden; only the shop-tutorial branch of CheckBlinkRoutine shows
        // it.
        ObjectManager.getGameObject("shopArrow").SetActive(false);
    }

    private IEnumerator CheckBlinkRoutine()
    {
        yield return new WaitForSeconds(0.1f);
        if (!TutorialManager.instance.IsShopButtonTutor() && TutorialManager.instance.IsRealRoundPlayed())
        {
            Debug.Log("CheckBlinkRoutine after RealRound");
            buttonStart.Activate();
            buttonMissions.Activate();
            buttonCareer.Activate();           
            buttonComp.Activate();
            ObjectManager.getGameObject("shopArrow").SetActive(false);
            foreach (cButton button in backButtons)
	        {
               button.Activate();
	        }
            // After a real round the button panel is shown; the next branch does the same but
            // keeps the panel hidden.
            ObjectManager.getGameObject("panelButtons").SetActive(true);
            yield return new WaitForSeconds(1.0f);

            // A stored 0, or no key at all, means the button was never clicked, so it blinks.
            // ClickButtonMissions and ClickButtonCareer store 1, which stops later blinks.
            if (PlayerPrefs.GetInt("buttonMissionsBlink", 0) == 0)
            {
                buttonMissions.addBlink();
            }
            if (PlayerPrefs.GetInt("buttonCareerBlink", 0) == 0)
            {
                buttonCareer.addBlink();
            }
        }
        else if (!TutorialManager.instance.IsShopButtonTutor() && !TutorialManager.instance.IsRealRoundPlayed())
        {
            Debug.Log("CheckBlinkRoutine before RealRound");
            buttonStart.Activate();
            buttonMissions.Activate();
            buttonCareer.Activate();
            buttonComp.Activate();
            ObjectManager.getGameObject("shopArrow").SetActive(false);
            foreach (cButton button in backButtons)
            {
                button.Activate();
            }
            ObjectManager.getGameObject("panelButtons").SetActive(false);
            yield return new WaitForSeconds(1.0f);

            if (PlayerPrefs.GetInt("buttonMissionsBlink",  0) == 0)
            {
                buttonMissions.addBlink();
            }
            if (PlayerPrefs.GetInt("buttonCareerBlink", 0) == 0)
            {
                buttonCareer.addBlink();
            }
        }
        else if (TutorialManager.instance.IsShopButtonTutor())
        {
            Debug.Log("CheckBlinkRoutine");
            // The shop button is the only listed button not deactivated here, so it stays usable
            // while the others are off.
            buttonStart.Deactivate();
            buttonMissions.Deactivate();
            buttonCareer.Deactivate();
            buttonComp.Deactivate();
            foreach (cButton button in backButtons)
            {
                button.Deactivate();
            }
            yield return new WaitForSeconds(0.6f);
            buttonShop.addBlink();
            ObjectManager.getGameObject("shopArrow").SetActive(true);
            ObjectManager.getGameObject("panelButtons").SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
            if (PlayerPrefs.GetInt("buttonMissionsBlink", 0) == 0)
            {
                buttonMissions.addBlink();
            }
            if (PlayerPrefs.GetInt("buttonCareerBlink", 0) == 0)
            {
                buttonCareer.addBlink();
            }
        }
        yield break;
    }

    public void RemoveBlink()
    {
        Debug.Log("RemoveBlink");
        StartCoroutine(RemoveBlinkRoutine());
    }

    private IEnumerator RemoveBlinkRoutine()
    {
        buttonStart.Activate();
        buttonShop.removeBlink();
        buttonMissions.removeBlink();
        buttonCareer.removeBlink();
        buttonCareer.Activate();
        buttonMissions.Activate();
        buttonComp.Activate();
        // As in CheckBlinkRoutine, the panel appears only after a real round; otherwise it is left
        // as it is.
        if (TutorialManager.instance.IsRealRoundPlayed())
        {
            ObjectManager.getGameObject("panelButtons").SetActive(true);
        }
        ObjectManager.getGameObject("shopArrow").SetActive(false);
        foreach (cButton button in backButtons)
        {
            button.Activate();
        }
        yield return new WaitForSeconds(1.0f);
        yield break;
    }

    public void ClickButtonMissions()
    {
        // Stored in PlayerPrefs, so CheckBlinkRoutine no longer makes the missions button blink
        // from then on.
        PlayerPrefs.SetInt("buttonMissionsBlink", 1);
    }

    public void ClickButtonCareer()
    {
        PlayerPrefs.SetInt("buttonCareerBlink", 1);
    }
}
