/*
 * Fires once when its object's z falls to a threshold. It sends UndoTutorialLock to the object's
 * own components, reports the object and its type to GamePlayController, and then stays idle until
 * ResetTutorialPositionCheck.
 */
using UnityEngine;

public class TutorialPositionCheck : MonoBehaviour {

    private bool done;

    private GamePlayController.actionElementType type;

    public void SetType(GamePlayController.actionElementType type) {
        this.type = type;
    }

    void Update() {
        if (done) {
            return;
        }
        // With the tutorial on the trigger is -2.45 instead of -3.5, which an object with falling
        // z reaches first.
        float threshold = -3.5f;
        if (GamePlayController.instance.IsTutorialOn()) {
            threshold = -2.45f;
        }

        if (gameObject.transform.position.z <= threshold) {
            gameObject.SendMessage("UndoTutorialLock");
            done = true;
            GamePlayController.instance.SymbolArrivedAtTappingPosition(gameObject, type);
        }
    }

    public void ResetTutorialPositionCheck() {
        Debug.Log("ResetTutorialPositionCheck");
        done = false;
    }
}
