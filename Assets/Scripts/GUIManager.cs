/*
 * Maps named screen actions, set up in the Inspector, to objects to switch on, prefabs and
 * resources to spawn, and messages to send. Awake indexes the configured array into a dictionary
 * by actionName and publishes the component through the static instance. showGUI hides each other
 * action, except objects listed through excludeFromDeactivation, then activates the named one,
 * refreshes its UIPanels, spawns its instances and records it in a two-slot history. Hiding sends
 * the deactivation message through the inherited dispatchMessage and destroys the instances
 * spawned earlier.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MessageDispatcher
{
	
    public bool useStateMachine;
    public GUIManager.GuiAction[] guiActions;
    /// <summary>
    /// Assigned in Awake, so with several managers the one whose Awake runs last is kept.
    /// </summary>
    public static GUIManager instance;

    private bool refresh;
    /// <summary>
    /// Fetched only when useStateMachine is set.
    /// </summary>
    private PlayMakerFSM stateMachine;
    public bool refreshPanels = true;
    /// <summary>
    /// Prepended to each resource name, so prefix "UI/" with name "Menu" loads "UI/Menu".
    /// </summary>
    public string resourcePrefix = string.Empty;

    public Dictionary<string, GUIManager.GuiAction> guiActionList = new Dictionary<string, GUIManager.GuiAction>();
    /// <summary>
    /// Slot 0 holds the action shown last and slot 1 the one before it.
    /// </summary>
    string[] historyBack = new string[2];

    protected override void Awake()
    {
        base.Awake();
        instance = this;

        // list erzeugen
        foreach (GUIManager.GuiAction action in guiActions)
        {
            // Dictionary.Add throws if two configured actions share an actionName.
            guiActionList.Add(action.actionName, action);
        }
        if (useStateMachine)
        {
            stateMachine = GetComponent<PlayMakerFSM>();
        }

        DebugManager.cBug(this, "Start finish");
    }

	// Use this for initialization
    void Start()
    {
	
    }

    void hideGUIElement(GUIManager.GuiAction action, List<GameObject> exclude)
    {

        // Sent even when the action is not visible, so hideAllGUI sends every deactivation
        // message.
        dispatchMessage(action.messageOnDeactivation);

        // GameObject für Aktivierung vorhanden?
        foreach (GameObject g in action.activateObjects)
        {
            // Objects used by the action about to be shown stay active instead of being switched
            // off and on again.
            if (!exclude.Contains(g))
            {
                g.SetActive(false);
            }
        }
        foreach (GameObject g in action.instObjectsList)
        {
            // Instances already destroyed elsewhere compare as false in Unity and are skipped.
            if (g)
            {
                MonoBehaviour.Destroy(g);
            }
        }
        // Emptied so the list only tracks instances from the next activation.
        action.instObjectsList.Clear();
    }

    public void hideAllGUI()
    {
        foreach (GuiAction action in guiActionList.Values)
        {
            hideGUIElement(action, new List<GameObject>());
        }
    }

    public void hideGUI(string actionName)
    {
       
        if (guiActionList.ContainsKey(actionName))
        {
            GUIManager.GuiAction action = guiActionList[actionName];
            hideGUIElement(action, new List<GameObject>());
        }
    }

    public void setHistoryBack(string actionName)
    {
        // Filling both slots lets "[historyBack]" return here after one more screen: set A gives
        // [A, A], showing B gives [B, A], and going back resolves to A.
        historyBack[0] = actionName;
        historyBack[1] = actionName;
    }

    public void setFsmState(string state)
    {
        stateMachine.SendEvent(state);
    }

    public void showGUI(string actionName)
    {
        DebugManager.cBug(this, "ShowGUI: " + actionName);
        if (actionName == "[historyBack]")
        {
            // With only one screen shown so far there is no earlier one, so that screen stays.
            actionName = historyBack[1] ?? historyBack[0];
        }
        List<GameObject> excludeList = new List<GameObject>();
        // Each name here refers to another action whose objects are kept active.
        foreach(string excludedName in guiActionList[actionName].excludeFromDeactivation){
            foreach(GameObject go in guiActionList[excludedName].activateObjects)
            {
                excludeList.Add(go);
            }
        }

        // erst mal alle aus
        foreach (GUIManager.GuiAction action in guiActionList.Values)
        {
            if (actionName != action.actionName)
            {
                hideGUIElement(action, excludeList);
            }
        }

        if (guiActionList.ContainsKey(actionName))
        {
            GUIManager.GuiAction action = guiActionList[actionName];
            // NONE leaves the global game status unchanged.
            if (action.setGameStatus != GameGlobals.GameStatus.NONE)
            {
                GameGlobals.instance.setGameStatus(action.setGameStatus);
            }

            // GameObject für Aktivierung vorhanden?
            foreach (GameObject g in action.activateObjects)
            {
                // The object is enabled before its panels are looked up, because
                // GetComponentsInChildren by default skips inactive objects.
                g.SetActive(true);

                UIPanel panel = g.GetComponent(typeof(UIPanel)) as UIPanel;
                if (panel!= null)
                {
                    panel.Refresh();
                }

                UIPanel[] panels = g.GetComponentsInChildren<UIPanel>();
                if (panels != null)
                {
                    foreach (UIPanel childPanel in panels)
                    {
                        if (childPanel != null)
                        {
                            childPanel.Refresh();
                        }
                    }
                }
            }
            foreach (GameObject g in action.instantiateObjectsByReference)
            {
                GameObject go = MonoBehaviour.Instantiate(g) as GameObject;
                action.instObjectsList.Add(go);
            }

            foreach (string resourceName  in action.instantiateObjectsFromResource)
            {
                Object reference = Resources.Load(resourcePrefix + resourceName);
                GameObject go = MonoBehaviour.Instantiate(reference) as GameObject;
                action.instObjectsList.Add(go);
            }
            dispatchMessage(action.messageOnActivation);
        }

        // Shift the history: with [A, x], showing B leaves [B, A].
        historyBack[1] = historyBack[0];
        historyBack[0] = actionName;

    }

    public GameObject[] getActivateObjects (string gui)
    {
        if (guiActionList.ContainsKey(gui))
        {
            // Returns the configured array itself, so changes made by the caller affect this
            // action.
            return guiActionList[gui].activateObjects;
        }

        return null;
    }

    public void BroadcastMsgToGui(string gui, string msg)
    {
        if (guiActionList.ContainsKey(gui))
        {
            GUIManager.GuiAction action = guiActionList[gui];

            foreach (GameObject go in action.activateObjects)
            {
                // Reaches the object and all its children; DontRequireReceiver avoids an error
                // when no component handles msg.
                go.BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Serializable so the actions can be edited in the Inspector as part of guiActions.
    /// </summary>
    [System.Serializable]
    public class GuiAction
    {
        public string actionName;
        public GameGlobals.GameStatus setGameStatus;
        public GameObject[] activateObjects;
        public string[] excludeFromDeactivation; 
        public GameObject[] instantiateObjectsByReference;
        public string[] instantiateObjectsFromResource;
        public string messageOnActivation;
        public string messageOnDeactivation;
        /// <summary>
        /// Filled at runtime with the instances showGUI spawns.
        /// </summary>
        [HideInInspector]
        public List<GameObject> instObjectsList = new List<GameObject>();
    }
}
