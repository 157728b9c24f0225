/*
 * Each time it is enabled, activates the action entry indexed by the current language ID.
 */
using UnityEngine;

public class SetActivationIndexByLangId : MonoBehaviour
{
    public ActivationAction activationAction;

    void OnEnable()
    {
        activationAction.activateByIndex(langManager.getLangID());
    }
}
