/*
 * Checks that valueId is set and that ValueManagerIO holds a value object for it, logging a
 * warning otherwise. It does this on enable and whenever ValueChangedEvent reports that id.
 */
using UnityEngine;

public class ValueIOSerializer : MonoBehaviour
{
    public string valueId;

    void OnEnable()
    {
        Check();
        ValueManagerIO.ValueChangedEvent += ValueChanged;
    }

    void OnDisable()
    {
        // Unsubscribing stops the static event from calling this component while disabled.
        ValueManagerIO.ValueChangedEvent -= ValueChanged;
    }

    void ValueChanged(string ident, int value)
    {
        if (ident == valueId)
        {
            Check();
        }
    }

    void Check()
    {
        if (valueId.isNullOrEmpty())
        {
            DebugManager.cBug(this, "warnings", "Empty valueId!");
            return;
        }

        ValueManagerIO.Value vio = Singleton<ValueManagerIO>.instance.GetValueObject(valueId);
        if (vio == null)
        {
            DebugManager.cBug(this, "warnings", "No value found!");
            return;
        }
    }

}
