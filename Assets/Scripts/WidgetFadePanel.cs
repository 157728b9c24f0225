/*
 * widgetFadeFinIn calls DeactWorld and widgetFadeStartOut calls ActWorld on the
 * GameGlobalsInduction singleton.
 */
using UnityEngine;

public class WidgetFadePanel : MonoBehaviour {

    public void widgetFadeFinIn() {
        Singleton<GameGlobalsInduction>.instance.DeactWorld();
    }
    public void widgetFadeStartOut() {
        Singleton<GameGlobalsInduction>.instance.ActWorld();
    }
}
