/*
 * Switches a UIInput on or off through MasterActivate and MasterDeactivate, using the UIInput on
 * this object when none is assigned; both do nothing without one.
 */
using UnityEngine;

public class InputActivation : MonoBehaviour {

    public UIInput input;

	// Use this for initialization
    void Awake()
    {
        if (!input)
        {
            input = gameObject.GetComponent<UIInput>();
        }
	
    }

    public void MasterActivate()
    {
        if (input)
        {
            input.enabled = true;
        }
    }

    public void MasterDeactivate()
    {
        if (input)
        {
            input.enabled = false;
        }
    }
}
