/*
 * Relays a button's disableAll request as disableBtn to every descendant, pausing their OnSelect.
 * A zero duration keeps the stored one, which resets to 0.325 s unless useUserInput is set.
 */
using UnityEngine;

public class forwardDisable : MonoBehaviour {
	
    public bool useUserInput;
    public float duration;

    void Start()
    {
        if (!useUserInput)
            duration = 0.325f;        
    }

    public void disableAll(float duration)
    {
        if (duration != 0)
            this.duration = duration;

        gameObject.BroadcastMessage("disableBtn", this.duration, SendMessageOptions.DontRequireReceiver);
        
        if (!useUserInput)
            this.duration = 0.325f;
    }
    
}//end of forwardDisable
