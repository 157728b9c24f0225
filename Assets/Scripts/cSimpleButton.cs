/*
 * Minimal NGUI button that sends a message to a target object on press, release or select. Start
 * looks the target up by ObjectManager name when one is given and otherwise uses this object. Each
 * handler picks the matching message name, and action sends it, with this GameObject as the
 * argument, by the chosen SendMessage mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cSimpleButton : MonoBehaviour
{

    public GameObject target;
    public string targetFromObjectManager;
    
    public string actionOnSelect;
    public string actionOnPress;
    public string actionOnRelease;

    public CustomDataType.SendMessageType messageType;

    /// <summary>
    /// Separate from cButton.ignoreButtonActions; while true, both handlers return at once.
    /// </summary>
    public static bool ignoreButtonActions;
        
    void Start()
    {
        if (targetFromObjectManager.notNullOrEmpty())
            target = ObjectManager.getGameObject(targetFromObjectManager);
        
        if (target == null)
            target = this.gameObject;
    }
           
    IEnumerator OnPress(bool isDown)
    {
        if (ignoreButtonActions)
            yield break;
        
        if (isDown)
            action(actionOnPress);
        else
            action(actionOnRelease);
    }
    
    IEnumerator OnSelect(bool clicked)
    {
        if (ignoreButtonActions)
            yield break;
        
        if (clicked)
            action(actionOnSelect);
    }

    /// <summary>
    /// An empty name sends nothing, and so does a messageType outside the three modes checked.
    /// </summary>
    void action(string actionMessage)
    {
        if (actionMessage.notNullOrEmpty())
        {
            if (messageType == CustomDataType.SendMessageType.SendMessage)
                target.SendMessage(actionMessage, gameObject, SendMessageOptions.DontRequireReceiver);
 
            if (messageType == CustomDataType.SendMessageType.SendMessageUpwards)
                target.SendMessageUpwards(actionMessage, gameObject, SendMessageOptions.DontRequireReceiver);
            
            if (messageType == CustomDataType.SendMessageType.BroadcastMessage)
                target.BroadcastMessage(actionMessage, gameObject, SendMessageOptions.DontRequireReceiver);            
        }
    }
       
}
