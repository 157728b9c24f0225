/*
 * Configurable NGUI button that turns press, select, hover and drop events into a chain of game
 * actions. Start sets it up once: it finds the GUIManager, sets the active look, resolves tagged
 * forwarding targets, adds a click sound, records the rest scale, finds a child sprite and label,
 * and may hide itself by feature flags. Each input handler first checks the static and per-button
 * gates. Then preAction gives scale, tint and sound feedback and pauses the buttons under a parent
 * forwardDisable, and after actionDelay the action method runs its steps in a fixed order. The
 * act, masterAct and wasAct flags together decide whether input triggers actions, and touchPause
 * blocks OnSelect during the start pause and during pauses from disableBtn.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class cButton : MessageDispatcher
{
	/// <summary>
	/// Shared by every cButton: while true, all input handlers below return at once. cSimpleButton
	/// has its own separate flag.
	/// </summary>
	public static bool ignoreButtonActions;
	
	//SpaceAttribute
	[SerializeField]
	[Space("Quick Action")]
	private bool space0;
	
    public enum ActionType { OnSelect, OnPress, OnHover, OnDrag, OnDrop };
    public enum ButtonType { NORMAL, SHOP, ACHIEVEMENTS, COMPETITION, FACEBOOK };

    public string fsmEvent;
    public string dialogBoxResult;
    public string showGUI;
    public string loadLevel;
    public string loadWebPage;

    //SpaceAttribute
    [SerializeField]
    [Space("Parameter")]
    private bool space1;

    /// <summary>
    /// Only the handler matching actionType acts; OnDrag only measures movement and never triggers
    /// an action itself.
    /// </summary>
    public ActionType actionType;
    public ButtonType buttonType;

    public string actionOnPress;
    public string actionOnRelease;

    public string actionOnHover_Over;
    public string actionOnHover_Out;

    public string actionOnDrop;

    public bool useGuiManager = true;
    public bool useButtonType = true;
    public bool useObjectLock = true;
    public bool setChildObjects = true;
    public bool startTouchPauseEnabled = true;
    public float startTouchPauseDuration = 0.25f;
    /// <summary>
    /// Seconds between the preAction feedback and action; with 0 the handlers don't yield, and the
    /// action runs in the same frame.
    /// </summary>
    public float actionDelay = 0.085f;
    public bool disable = true;
    public bool scale = true;
    public bool playSound = true;

    public bool internetRequired;
    public bool lockButtonAfterAction;
    public bool disableOnStart;
    public bool deactivateSelfAfterAction;
    public bool deactivateFunctionAfterAction;
    public bool deactivateColliderAfterAction;
    public bool destroyButtonAfterAction;
    
    /// <summary>
    /// scaleTo is an absolute local scale that intFeedback tweens to, not a factor of initScale.
    /// initScale is overwritten by setInitScale in Start.
    /// </summary>
    Vector3 scaleTo = new Vector3(0.95f, 0.95f, 0.95f);
    Vector3 initScale = new Vector3(1f, 1f, 1f);
    Color colorTo = new Color(0.85f, 0.85f, 0.85f, 1f);

    /// <summary>
    /// act gates whether input triggers actions. masterAct is false only between MasterDeactivate
    /// and MasterActivate, and during that time LateUpdate stops forcing the dimmed alpha.
    /// </summary>
    bool act = true;
    bool masterAct = true;

    //SpaceAttribute
    [SerializeField]
    [Space("Advanced")]
    private bool space2;

    /// <summary>
    /// Accumulated drag length at which the next action call is cancelled; 0 turns the check off.
    /// </summary>
    public float onDragDeactivationThreshold;

    public UnityEngine.AudioClip aClip;

    public string sendEventToFlurry;

    /// <summary>
    /// Scratch array that action reuses for each forwardFuncDef's recipients.
    /// </summary>
    GameObject[] targets;
    public List<forwardFuncDef> uiFunctions;

    /// <summary>
    /// Passed to disableAll in preAction; with 0 the receiving forwardDisable falls back to its own
    /// duration.
    /// </summary>
    public float touchPauseDuration;
    public int btnID;
    public bool allowMultiTouch;

    public UIWidget bgImage;
    public UILabel label;

    private GUIManager guiManager;
    private bool touchPause;
    private bool wasAct;
    private bool blinking;

    private bool dragDeact;
    private Vector2 lastDragDelta;
    private GameObject dBoxObject;
    private GameObject targetObject;
    private string methodName;

    /// <summary>
    /// Each time the object is enabled, the touch pause is dropped and NGUI's selection is cleared,
    /// so a later tap on this button counts as a new selection.
    /// </summary>
    void OnEnable()
    {
        touchPause = false;
        UICamera.selectedObject = null;
    }

    /// <summary>
    /// Runs as a coroutine so the start pause can wait; the steps before that wait all run in
    /// Start's first frame, in the order shown.
    /// </summary>
    IEnumerator Start()
    {
        if (useGuiManager)
            guiManager = FindObjectOfType(typeof(GUIManager)) as GUIManager;

        setActiveStatus();
        fillTargets();

        if (playSound)
            setSound();

        setInitScale();

        if (setChildObjects)
            setChildren();

        if (useButtonType)
            checkButtonType();

        // OnSelect is ignored until startTouchPauseDuration has passed; OnPress and OnHover don't
        // read touchPause.
        if (startTouchPauseEnabled)
        {
            touchPause = true;
            yield return new WaitForSeconds(startTouchPauseDuration);
            touchPause = false;
            UICamera.selectedObject = null;
        }
        else
        {
            touchPause = false;
            UICamera.selectedObject = null;
        }
    }

    /// <summary>
    /// Only has effect if called before Start runs, because setActiveStatus reads the flag once
    /// there.
    /// </summary>
    public void DisableOnStart()
    {
        disableOnStart = true;
    }

    /// <summary>
    /// With useObjectLock and an ObjectLock component present, neither Activate nor Deactivate
    /// runs, so act stays at its default true and the alpha and collider are left as they are.
    /// </summary>
    void setActiveStatus()
    {
        if (disableOnStart)
            Deactivate();
        else if (useObjectLock)
        {
            if (gameObject.GetComponent<ObjectLock>() == null)
                Activate();
        }
        else
            Activate();
    }

    /// <summary>
    /// Hides the whole GameObject when the Preferences flag for its feature is off; NORMAL buttons
    /// are never hidden here.
    /// </summary>
    void checkButtonType()
    {
        if (buttonType == ButtonType.SHOP)
        {
            if (!Singleton<Preferences>.instance.isShopActivated)
                gameObject.SetActive(false);
        }

        if (buttonType == ButtonType.ACHIEVEMENTS)
        {
            if (!Singleton<Preferences>.instance.isAchievementsActivated)
                gameObject.SetActive(false);
        }

        if (buttonType == ButtonType.COMPETITION)
        {
            if (!Singleton<Preferences>.instance.isCompetitionActivated)
                gameObject.SetActive(false);
        }

        if (buttonType == ButtonType.FACEBOOK)
        {
            if (!Singleton<Preferences>.instance.isFacebookActivated)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// These three setters prepare the dialogBoxResult step of action: targetObject receives the
    /// result through methodName, then dBoxObject is broadcast for destruction.
    /// </summary>
    public void SetDialogBoxObject(GameObject dialogBox)
    {
        this.dBoxObject = dialogBox;
    }

    public void SetTargetObject(GameObject target)
    {
        this.targetObject = target;
    }

    public void SetCallbackMethod(string name)
    {
        this.methodName = name;
    }

    public void Activate()
    {
        this.act = true;
        GuiAction.SetAlpha(gameObject, 1f);
        activateCollider();
    }

    /// <summary>
    /// Unlike MasterDeactivate, this keeps the collider on, so the dimmed button still gets taps
    /// and answers them with showUserHint.
    /// </summary>
    public void Deactivate()
    {
        this.act = false;
        GuiAction.SetAlpha(gameObject, 0.4f);
    }
    
    /// <summary>
    /// While act is false, reapplies the 0.4 alpha every frame so that other alpha changes don't
    /// brighten a plain-deactivated button; a master-deactivated one is left alone.
    /// </summary>
    void LateUpdate()
    {
        if (this.act)
            return;
        else
        {
            if(!this.masterAct)
                return;
            else
                GuiAction.SetAlpha(gameObject, 0.4f);
        }      
    }

    /// <summary>
    /// act comes back only if the button was active when a MasterDeactivate since the last
    /// MasterActivate ran.
    /// </summary>
    public void MasterActivate()
    {
        DebugManager.cBug(this, "MasterActivate() " + gameObject.name); 
        if (this.wasAct)
            this.act = true;
        this.wasAct = false;
        this.masterAct = true;
        // The collider is enabled even when act stays false, so a plain-deactivated button can
        // again show its hint.
        activateCollider();
    }

    /// <summary>
    /// Takes away input by turning the collider off and records in wasAct whether the button was
    /// active. Repeated calls keep wasAct true once it is set.
    /// </summary>
    public void MasterDeactivate()
    {
        DebugManager.cBug(this, "MasterDeactivate() " + gameObject.name);
        if (this.act)
            this.wasAct = true;
        this.act = false;
        this.masterAct = false;
        deactivateCollider();
    }

    void deactivateCollider()
    {
        BoxCollider boxCol = gameObject.GetComponent<BoxCollider>();

        if (boxCol != null)
            boxCol.enabled = false;
    }

    void activateCollider()
    {
        BoxCollider boxCol = gameObject.GetComponent<BoxCollider>();

        if (boxCol != null)
            boxCol.enabled = true;
    }
    
    /// <summary>
    /// For each function whose fillTargetsByTag has entries, targets is rebuilt with one object per
    /// tag, in the same order. FindGameObjectWithTag gives null for a tag that no active object
    /// carries, and action skips such null targets. Functions without tags keep their inspector
    /// targets.
    /// </summary>
    void fillTargets()
    {
        foreach (forwardFuncDef func in uiFunctions)
        {
            if (func != null)
            {
                if (func.fillTargetsByTag != null)
                {
                    if (func.fillTargetsByTag.Length > 0)
                    {
                        func.targets = new GameObject[func.fillTargetsByTag.Length];
                        int i = 0;
                        foreach (string tag in func.fillTargetsByTag)
                        {
                            func.targets[i] = GameObject.FindGameObjectWithTag(tag);
                            i++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds a new AudioSource on each call, and preAction plays it through gameObject.audio. The
    /// clip falls back to the Resources asset when none is assigned.
    /// </summary>
    void setSound()
    {
        if (aClip == null)
            aClip = Resources.Load("sounds/buttonTouch") as AudioClip;

        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = aClip;
        audioSource.playOnAwake = false;
    }

    /// <summary>
    /// Records the rest scale that intBack tweens back to. It must run again after the button is
    /// resized elsewhere, or the press feedback returns the button to the old scale.
    /// </summary>
    public void setInitScale()
    {
        initScale = this.transform.localScale;
    }

    /// <summary>
    /// Looks only at direct children. Each child is tried for a UISprite and then a UITexture
    /// before the next child, and fields already set in the inspector are kept.
    /// </summary>
    void setChildren()
    {
        if (bgImage == null)
        {
            foreach (Transform childItem in transform)
            {
                bgImage = childItem.gameObject.GetComponent<UISprite>();
                if (bgImage)
                    break;
                
                bgImage = childItem.gameObject.GetComponent<UITexture>();
                if (bgImage)
                    break;
            }
        }

        if (label == null)
        {
            foreach (Transform childItem in transform)
            {
                label = childItem.gameObject.GetComponent<UILabel>();
                if (label)
                    break;
            }
        }
    }
    
    /// <summary>
    /// Passes the dropped object as the argument of the inherited dispatchMessage; ignores
    /// touchPause and drag state.
    /// </summary>
    void OnDrop(GameObject droppedObject)
    {
        if (ignoreButtonActions)
            return;

        if (actionType == ActionType.OnDrop && act)
        {
            dispatchMessage(droppedObject);
        }
    }

    /// <summary>
    /// Sums the drag deltas over a press. For example, threshold 20 with deltas (8,0), (8,0) and
    /// (6,0) gives magnitude 22, so dragDeact is set and the next action call is dropped. The total
    /// is reset on release in OnPress, or when action consumes it.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (ignoreButtonActions)
            return;

        lastDragDelta += delta;

        if (lastDragDelta.magnitude >= onDragDeactivationThreshold &&
            onDragDeactivationThreshold != 0)
            dragDeact = true;
    }
    
    /// <summary>
    /// NGUI calls this with isDown true on press and false on release, so for OnPress buttons the
    /// preAction feedback runs on both calls.
    /// </summary>
    IEnumerator OnPress(bool isDown)
    {
        if (ignoreButtonActions)
            yield break;

        if (!allowMultiTouch && Input.touchCount > 1)
            yield break;

        if (actionType == ActionType.OnPress)
        {
            if (this.act)
            {
                this.preAction();

                if (actionDelay != 0)
                    yield return new WaitForSeconds(actionDelay);

                if (isDown)
                {
                    if (actionOnPress.notNullOrEmpty())
                        this.action(actionOnPress);
                }
                else
                {
                    if (actionOnRelease.notNullOrEmpty())
                        this.action(actionOnRelease);
                }

                // The release ends the press, so its drag total is reset here as below.
                if (!isDown)
                {
                    this.dragDeact = false;
                    this.lastDragDelta = Vector2.zero;
                }
                yield break;
            }
            else
                gameObject.SendMessage("showUserHint", SendMessageOptions.DontRequireReceiver);
        }

        // Non-OnPress buttons, and inactive ones, still clear drag state on release. The extra
        // 0.01 s places the reset after any actionDelay wait begun in the same frame, so that
        // pending action still sees dragDeact.
        yield return new WaitForSeconds(actionDelay + 0.01f);

        if (!isDown)
        {
            this.dragDeact = false;
            this.lastDragDelta = Vector2.zero;
        }
    }
    
    /// <summary>
    /// Hover actions skip preAction, so there is no feedback, no sound and no touch pause.
    /// </summary>
    IEnumerator OnHover(bool isOver)
    {
        if (ignoreButtonActions)
            yield break;

        if (!allowMultiTouch && Input.touchCount > 1)
            yield break;

        if (actionType == ActionType.OnHover && this.act)
        {
            if (actionDelay != 0)
                yield return new WaitForSeconds(actionDelay);
                
            if (isOver)
            {
                if (actionOnHover_Over.notNullOrEmpty())
                    this.action(actionOnHover_Over);
            }
            else
            {
                if (actionOnHover_Out.notNullOrEmpty())
                    this.action(actionOnHover_Out);
            }
        }
    }
    
    /// <summary>
    /// Fires only on selection, not on deselection. Passing an empty message makes action use the
    /// default dispatch.
    /// </summary>
    IEnumerator OnSelect(bool clicked)
    {
        if (ignoreButtonActions)
            yield break;

        if (!allowMultiTouch && Input.touchCount > 1)
            yield break;

        if (actionType == ActionType.OnSelect && clicked && !touchPause)
        {
            if (this.act)
            {
                this.preAction();

                if (actionDelay != 0)
                    yield return new WaitForSeconds(actionDelay);

                this.action(string.Empty);
            }
            else
                gameObject.SendMessage("showUserHint", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// SendMessageUpwards reaches this object and its ancestors. A forwardDisable there broadcasts
    /// disableBtn to every button below it, this one included, which pauses their OnSelect.
    /// </summary>
    void preAction()
    {
        gameObject.SendMessageUpwards("disableAll", touchPauseDuration, SendMessageOptions.DontRequireReceiver);

        if (blinking)
            removeBlink();

        if (scale)
            this.intFeedback();

        if (playSound)
            gameObject.audio.Play();
    }

    /// <summary>
    /// Runs its steps in the order shown, and several of them stop the rest: a pending drag cancel,
    /// no internet when internetRequired is set, opening a web page when internetRequired is set,
    /// and loadLevel. Destroy only takes effect at the end of the frame, so later steps still run
    /// after destroyButtonAfterAction.
    /// </summary>
    void action(string actionMessage)
    {
        if (dragDeact)
        {
            DebugManager.cBug(this, "Action killed because Drag");
            lastDragDelta = Vector2.zero;
            dragDeact = false;
            return;
        }
        
        if (internetRequired)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                NotificationManager.showNotification("inetIcon", "noInt", 2.5f);
                return;
            }
        }
        
        if (deactivateColliderAfterAction)
            deactivateCollider();
        
        if (destroyButtonAfterAction)
            Destroy(gameObject);
        
        if (fsmEvent.notNullOrEmpty())
        {
            if (guiManager != null)
                guiManager.setFsmState(fsmEvent);
            else
                Debug.LogError("A button in the scene requires a GUIManager! " + gameObject.name);
        }
       
        // Needs SetTargetObject and SetCallbackMethod to have been called first; without a target
        // this step does nothing.
        if (dialogBoxResult.notNullOrEmpty())
        {
            if(this.targetObject)
            {
                targetObject.SendMessage(methodName, dialogBoxResult);
                Messenger.Broadcast<GameObject>(EventName.dBoxManager.DestroyDialogBox, dBoxObject);
            }
        }

        if (showGUI.notNullOrEmpty())
        {
            if (guiManager != null)
                guiManager.showGUI(showGUI);
            else
                Debug.LogError("A button in the scene requires a GUIManager! " + gameObject.name);
        }
       
        // With internetRequired, the page opens and action returns, skipping loadLevel, dispatch,
        // event logging, locking, deactivation and forwarding; otherwise those steps follow.
        if (loadWebPage.notNullOrEmpty())
        {
            if (internetRequired)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    NotificationManager.showNotification("inetIcon", "noInt", 2.5f);
                    return;
                }

                cGlobals.showWebPage(loadWebPage);
                return;
            }
            cGlobals.showWebPage(loadWebPage);
        }
       
        if (loadLevel.notNullOrEmpty())
        {
            Singleton<cGlobals>.instance.loadLevel(loadLevel);
            return;
        }
        else
        {
            // mAction and dispatchMessage come from MessageDispatcher. An actionMessage that is
            // empty, as OnSelect sends, or equal to "default" uses the parameterless dispatch.
            if (mAction != null && mAction.Length > 0)  
            {
                if (actionMessage.notNullOrEmpty() && actionMessage != "default")
                    dispatchMessage(actionMessage);
                else
                    dispatchMessage();
            }
        }

        if (sendEventToFlurry.notNullOrEmpty())
            EventTracker.LogEvent(sendEventToFlurry);

        if (lockButtonAfterAction)
        {
            if(this.gameObject.GetComponent<ObjectLock>() != null)
                gameObject.SendMessage("setObjectLock", SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("Locking object failed! No ObjectLock component found!");
        }
           
        if (deactivateSelfAfterAction)
            gameObject.SetActive(false);

        if (deactivateFunctionAfterAction)
            this.Deactivate();

        // Each forwardFuncDef is sent as a message named by its name, with itself as the argument,
        // to its targets, or to this object when it has none; null targets are skipped.
        foreach (forwardFuncDef func in uiFunctions)
        {  
            if (func.targets.Length == 0)
            {
                targets = new GameObject[1];
                targets[0] = transform.gameObject;
            }
            else
                targets = func.targets;

            foreach (var target in targets)
            {
                if(target)
                    target.SendMessage(func.name, func, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    /// <summary>
    /// Starts a chain of NGUI tween callbacks: a 0.07 s scale-down with a grey tint, then intBack
    /// scales back over 0.07 s, then colorBack restores white.
    /// </summary>
    public void intFeedback()
    {
        TweenScale tween = TweenScale.Begin(gameObject, 0.07f, this.scaleTo);
        tween.method = UITweener.Method.EaseInOut;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "intBack";

        if (this.bgImage)
            this.bgImage.color = this.colorTo;
    }

    public void intBack()
    {
        TweenScale tween = TweenScale.Begin(this.gameObject, 0.07f, this.initScale);
        tween.method = UITweener.Method.EaseInOut;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "colorBack";
    }

    /// <summary>
    /// Ping-pongs the background colour toward mid-grey every 0.25 s, but only while the button is
    /// active. preAction removes the blink on the next press through removeBlink.
    /// </summary>
    public void addBlink()
    {
        if (this.act)
        {
            if (this.bgImage)
            {
                TweenColor.Begin(bgImage.gameObject, 0.25f, new Color(0.5f, 0.5f, 0.5f, 1f)).style = UITweener.Style.PingPong;
                this.blinking = true;
            }
        }
    }

    /// <summary>
    /// Destroying the TweenColor stops the ping-pong; the colour is reset to white only if a tween
    /// was found.
    /// </summary>
    public void removeBlink()
    {
        if (bgImage != null)
        {
            TweenColor tween = bgImage.gameObject.GetComponent<TweenColor>();

            if (tween)
            {
                Destroy(tween);
                bgImage.color = new Color(1, 1, 1, 1);
            }
        }
    }

    public void colorBack()
    {
        if (this.bgImage)
            this.bgImage.color = new Color(1f, 1f, 1f, 1f);
    }
    
    /// <summary>
    /// Receives the broadcast from forwardDisable.disableAll. With disable false, the button
    /// ignores the pause but still clears NGUI's selection.
    /// </summary>
    IEnumerator disableBtn(float duration)
    {
        if (this.disable)
        {
            this.touchPause = true;
            yield return new WaitForSeconds(duration);
            this.touchPause = false;
        }
        UICamera.selectedObject = null;
    }


}//end of cButton
