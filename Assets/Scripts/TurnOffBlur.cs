/*
 * Removes the assigned component on Awake when render detail is below 3.
 */
using UnityEngine;

public class TurnOffBlur : MonoBehaviour {

    public Component component;

    void Awake() {
        if (lodInfo.getRenderDetail() < 3) {
            if (component != null) {
                Destroy(component);
            }
        }
    }

}
