/*
 * Replays the tutorial by driving the GUI state machine from options to the main menu and into a
 * game start. ReplayTutorial sets the flag and switches the tutorial on. While the flag is set,
 * OptionsOpen moves on to the main menu instead of showing options, and MainOpen clears the flag
 * and starts the game instead of showing the menu.
 */
using UnityEngine;

public class ReplayTutorialScript : MonoBehaviour
{
    bool replayTut = false;

    public void ReplayTutorial()
    {
        Debug.Log("ReplayTutorial()");
        replayTut = true;
        Singleton<TutorialManager>.instance.switchTutorialOn();
        GamePlayController.instance.guiStateMachine.SendEvent("optionsEvent");

    }

    public void OptionsOpen()
    {
        if (replayTut)
        {
            GamePlayController.instance.guiStateMachine.SendEvent("mainMenuEvent");
            GUIManager.instance.BroadcastMsgToGui("options", "MasterDeactivate");
        }
        else
        {
            GUIManager.instance.BroadcastMsgToGui("options", "MasterActivate");
        }
    }

    public void MainOpen()
    {
        if (replayTut)
        {
            replayTut = false;
            GamePlayController.instance.guiStateMachine.SendEvent("startGameEvent");
            GUIManager.instance.BroadcastMsgToGui("mainMenu", "MasterDeactivate");
        }
        else
        {
            GUIManager.instance.BroadcastMsgToGui("mainMenu", "MasterActivate");
        }

    }
}
