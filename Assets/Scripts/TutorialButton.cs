/*
 * A button that toggles the tutorial on and off, with a check widget whose alpha shows the current
 * state.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {

    public GameObject tutorialCheckWidget;

    bool check;

    /// <summary>
    /// Reads the manager's flag on each enable and sets the alpha at once, without a fade.
    /// </summary>
    void OnEnable() {
        check = Singleton<TutorialManager>.instance.tutorialOn;
        if (check) {
            tutorialCheckWidget.SendMessage("setAlpha", 1f);
        }
        else {
            tutorialCheckWidget.SendMessage("setAlpha", (object)0f);
        }
    }

    /// <summary>
    /// Flips the local flag and the manager's state together, fading the check over 0.4 seconds.
    /// </summary>
    public void SwitchTutorialState() {
        if (check) {
            check = false;
            GuiAction.FadeOut(tutorialCheckWidget, 0.4f);
            Singleton<TutorialManager>.instance.switchTutorialOff();
        }
        else {
            check = true;
            GuiAction.FadeIn(tutorialCheckWidget, 0.4f);
            Singleton<TutorialManager>.instance.switchTutorialOn();
        }
    }

}
