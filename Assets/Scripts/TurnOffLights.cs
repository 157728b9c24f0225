/*
 * At Start, deactivates the object of every Light under this one, including inactive lights.
 */
using UnityEngine;

public class TurnOffLights : MonoBehaviour {

    void Start() {

        Light[] lights = gameObject.GetComponentsInChildren<Light>(true);

        foreach (Light light in lights) {
            light.gameObject.SetActive(false);
        }
    }

}
