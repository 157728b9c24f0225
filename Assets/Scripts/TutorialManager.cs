/*
 * Drives the in-game tutorial. At startup it decides whether the tutorial is on. During play it
 * reacts to gameplay events and symbol callbacks by showing hint labels, pulsing the three tap
 * circles and stepping a TutStatus value through Touch, Hold, Double, Error and Fever.
 * GamePlayController raises the GameStart, HoldToEnd, StartFeverMode and GameEnd events, and calls
 * SymbolCumming, SymbolTouched, ResetCounters and TutorialCheckPointReached. Two coroutines pause
 * the game, run timed hint sequences for the fever bar, build button and coin button, and then
 * hand control back. Scene objects are looked up by name in Awake and toggled directly, and
 * progress flags are saved to the "sval" table through gCodec.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TutorialManager : Singleton<TutorialManager> {

    /// <summary>
    /// Slide is never assigned in this class. StartCoroutine runs StartFeverPhase up to its first
    /// yield at once, so Error is replaced by Fever within the same SymbolTouched call.
    /// </summary>
    public enum TutStatus
    {
        Touch,
        Slide,
        Hold,
        Double,
        Error,
        Fever
    };

    [HideInInspector]
    public bool tutorialOn = false;

    /// <summary>
    /// Set by StartFeverModeEvent, cleared by ResetTutorial and ResetCounters, and read through
    /// FeverModeReached.
    /// </summary>
    private bool feverModeReached = false;

    private GameObject tutorialGUI;

    private GameObject tutorialTouch;
    private GameObject tutorialHold;
    private GameObject tutorialSlideLeft;
    private GameObject tutorialSlideRight;
    private GameObject tutorialRedInfo;
    private GameObject tutorialError;
    private GameObject tutorialFever;
    private GameObject tutorialGoCount;
    private GameObject tutorialFinished;
    private GameObject tutorialCheckpoint;

    private GameObject tutFinished;
    private GameObject tutCoin;

    private GameObject circleM;
    private GameObject circleL;
    private GameObject circleR;

    private GameObject currentGuiComponent;

    private GameObject queueLightAction;
    private GameObject hudCoin;
    private GameObject hudBuild;
    private GameObject feverLine;
    
    private GameObject errorArrow;
    private GameObject feverArrow;
    private GameObject buildArrow;
    private GameObject coinArrow;

    private GameObject feverLineGlow;

    private TutStatus tutStatus;
    private bool realRoundPlayed;

    /// <summary>
    /// Counts TOUCH symbols touched while in the Double phase; reaching 4 starts the fever phase.
    /// </summary>
    private int doubleTouches;
    private int redInfoStatus;
    private float redInfoTimer;

    /// <summary>
    /// While true, Update advances fill and copies it into feverFill.fillAmount. StartFeverPhase
    /// sets it; it is cleared when fill reaches 1 or by ResetTutorial.
    /// </summary>
    private bool fillFever = false;

    private float fill = 0.0f;

    /// <summary>
    /// Stays true until a save holds shopTutorDone 1 or CompleteTutorial runs. It decides whether
    /// the checkpoint sequence shows the coin hint or switches the tutorial off.
    /// </summary>
    private bool isShopButtonTutor = true;

    public UISprite feverFill;

    

    public TutStatus GetTutorialStatus() {
        return tutStatus;
    }

    public bool IsRealRoundPlayed() {
        return realRoundPlayed;
    }

	
    /// <summary>
    /// HideAllLabels uses the label fields fetched above it, and DisableGUI uses tutorialGUI and
    /// the arrows, so these lookups must come before those calls.
    /// </summary>
    void Awake() {
        tutorialTouch = ObjectManager.getGameObject("tutorialTouch");
        tutorialHold = ObjectManager.getGameObject("tutorialHold");
        tutorialSlideLeft = ObjectManager.getGameObject("tutorialSlideLeft");
        tutorialSlideRight = ObjectManager.getGameObject("tutorialSlideRight");
        tutorialGoCount = ObjectManager.getGameObject("tutorialGoCount");
        tutorialRedInfo = ObjectManager.getGameObject("tutorialRedInfo");
        tutorialGUI = ObjectManager.getGameObject("tutorialGui");
        tutorialError = ObjectManager.getGameObject("tutorialError");
        tutorialFever = ObjectManager.getGameObject("tutorialFever");
        tutorialCheckpoint = ObjectManager.getGameObject("tutorialCheckpoint");
        tutFinished = ObjectManager.getGameObject("tutFinished");
        tutCoin = ObjectManager.getGameObject("tutCoin");

        HideAllLabels();
        circleM = ObjectManager.getGameObject("circleM");
        circleL = ObjectManager.getGameObject("circleL");
        circleR = ObjectManager.getGameObject("circleR");

        queueLightAction = ObjectManager.getGameObject("queueLightAction");
        hudCoin = ObjectManager.getGameObject("hudCoin");
        hudBuild = ObjectManager.getGameObject("hudBuild");
        feverLine = ObjectManager.getGameObject("feverLine");
        
        errorArrow = ObjectManager.getGameObject("errorArrow");
        feverArrow = ObjectManager.getGameObject("feverArrow");
        buildArrow = ObjectManager.getGameObject("buildArrow");
        coinArrow = ObjectManager.getGameObject("coinArrow");

        feverLineGlow = ObjectManager.getGameObject("feverLineGlow");

        DisableGUI();
    }

    /// <summary>
    /// Subscribes to the static events on enable and removes the handlers on disable, so a disabled
    /// manager gets no callbacks and the static events keep no stale handler.
    /// </summary>
    void OnEnable() {
        GamePlayController.GameStartEvent += GameStarted;
        GamePlayController.GameEndEvent += GameEnd;
        GamePlayController.StartFeverModeEvent += FeverModeStarted;
        GamePlayController.HoldToEndEvent += HoldToEndEvent;
    }
    void OnDisable() {
        GamePlayController.GameStartEvent -= GameStarted;
        GamePlayController.GameEndEvent -= GameEnd;
        GamePlayController.StartFeverModeEvent -= FeverModeStarted;
        GamePlayController.HoldToEndEvent -= HoldToEndEvent;
    }

    /// <summary>
    /// When the hold ends, Hold moves to Double, in which touch symbols light both side circles.
    /// </summary>
    void HoldToEndEvent() {
        if (tutStatus == TutStatus.Hold) {
            tutStatus = TutStatus.Double;
        }
    }

    void FeverModeStarted() {
        feverModeReached = true;
    }

    /// <summary>
    /// The parameters are ignored. Every game start resets the tutorial state, and ResetTutorial
    /// does nothing when tutorialOn is false.
    /// </summary>
    void GameStarted(int world, int checkPoints, bool tutorial) {
        ResetTutorial();
    }

    void GameEnd() {
        HideAllLabels();
        StopAllCircleAnimations();
        DisableGUI();
    }

    /// <summary>
    /// Also saves realRoundPlayed = 1 so that initTutorial restores the flag from "sval" on a later
    /// load.
    /// </summary>
    public void RealRoundPlayed() {
        realRoundPlayed = true;
        gCodec.createNewTable();
        gCodec.addValue("realRoundPlayed", 1);
        gCodec.save("sval");
    }

    void DisableGUI() {
        tutorialGUI.SetActive(false);
        errorArrow.SetActive(false);
        buildArrow.SetActive(false);
        coinArrow.SetActive(false);
        feverArrow.SetActive(false);
    }

	/// <summary>
	/// Sets tutorialOn and returns it. Preferences' isTutorialAlwaysOn wins and skips reading
	/// saves, so isShopButtonTutor and realRoundPlayed keep their defaults. With no saved table it
	/// returns false without touching tutorialOn. A missing tutDone key counts as not done, so a
	/// table holding only realRoundPlayed = 1 still turns the tutorial on. tutDone 0 turns it on,
	/// and any other value turns it off.
	/// </summary>
	public bool initTutorial() {
        
        if (Singleton<Preferences>.instance.isTutorialAlwaysOn) {
            activateTutorial();
            setCheckBox(true);
            return true;
        }
        

        Hashtable saved = gCodec.load("sval");
        if(saved!=null) {
            if (saved.ContainsKey("shopTutorDone") && (int)saved["shopTutorDone"] == 1) {
                isShopButtonTutor = false;
            }
            if (saved.ContainsKey("realRoundPlayed") && (int)saved["realRoundPlayed"] == 1)
            {
                realRoundPlayed = true;
            }
            if (saved.ContainsKey("tutDone")) {
                if ((int)saved["tutDone"] == 0) {
                    activateTutorial();
                    setCheckBox(true);
                    return true;
                } else {
                    deactivateTutorial();
                    setCheckBox(false);
                    return false;
                }
            } else {
                activateTutorial();
                setCheckBox(true);
                return true;
            }
        } else {
            setCheckBox(false);
            return false;
        }
	}

    /// <summary>
    /// Stores tutDone 0 so the next initTutorial turns the tutorial on, and turns it on now.
    /// </summary>
    public void switchTutorialOn() {
        gCodec.createNewTable();
        gCodec.addValue("tutDone", 0);
        gCodec.save("sval");
        this.activateTutorial();
    }

    /// <summary>
    /// Stores tutDone 1 so the next initTutorial turns the tutorial off, and turns it off now.
    /// </summary>
    public void switchTutorialOff() {
        gCodec.createNewTable();
        gCodec.addValue("tutDone", 1);
        gCodec.save("sval");
        this.deactivateTutorial();
    }

    private void activateTutorial() {
        tutorialOn = true;
        Debug.Log("TUT ON!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
    }

    private void deactivateTutorial() {
        tutorialOn = false;
    }

    private void setCheckBox(bool check) {
    }

    /// <summary>
    /// Hides every hint label but not the arrows or the tutorial GUI root. SymbolCumming calls it
    /// before each new hint so earlier labels do not linger.
    /// </summary>
    public void HideAllLabels() {
        tutorialTouch.SetActive(false);
        tutorialHold.SetActive(false);
        tutorialSlideLeft.SetActive(false);
        tutorialSlideRight.SetActive(false);
        tutorialRedInfo.SetActive(false);
        tutorialGoCount.SetActive(false);
        tutorialError.SetActive(false);
        tutorialFever.SetActive(false);
        tutorialCheckpoint.SetActive(false);
        tutFinished.SetActive(false);
        tutCoin.SetActive(false);
    }

    void ShowTouch() {
        tutorialTouch.SetActive(true);
    }

    /// <summary>
    /// Calls gamePauseOff on GameGlobals before showing the hold label and pulsing the middle
    /// circle.
    /// </summary>
    void ShowHold() {
        Singleton<GameGlobals>.instance.gamePauseOff();
        tutorialHold.SetActive(true);
        AnimateMiddleCircle();
    }

    /// <summary>
    /// The red-symbol info replaces any pulsing circle, since that symbol is not to be touched.
    /// </summary>
    void ShowRedInfo() {
        tutorialRedInfo.SetActive(true);
        StopAllCircleAnimations();
    }

    void ShowSlideLeft() {
        tutorialSlideLeft.SetActive(true);
    }

    void ShowSlideRight() {
        tutorialSlideRight.SetActive(true);
    }

    void StopAllCircleAnimations() {
        StopLeftCircleAnimation();
        StopMiddleCircleAnimation();
        StopRightCircleAnimation();
    }

    /// <summary>
    /// Disabling the tweens freezes the circle at whatever scale and colour it had reached, so
    /// colour and scale are then set back to ringsStdColor and 1. The middle and right versions
    /// below do the same for their circles.
    /// </summary>
    void StopLeftCircleAnimation() {
        TweenScale scale = circleL.GetComponent<TweenScale>();
        if (scale != null) {
            scale.enabled = false;
        }
        TweenColor color = circleL.GetComponent<TweenColor>();
        if (color != null) {
            color.enabled = false;
        }
        circleL.GetComponent<UIWidget>().color = GamePlayController.instance.ringsStdColor;
        circleL.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    void StopMiddleCircleAnimation() {
        TweenScale scale = circleM.GetComponent<TweenScale>();
        if (scale != null) {
            scale.enabled = false;
        }
        TweenColor color = circleM.GetComponent<TweenColor>();
        if (color != null) {
            color.enabled = false;
        }
        circleM.GetComponent<UIWidget>().color = GamePlayController.instance.ringsStdColor;
        circleM.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    void StopRightCircleAnimation() {
        TweenScale scale = circleR.GetComponent<TweenScale>();
        if (scale != null) {
            scale.enabled = false;
        }
        TweenColor color = circleR.GetComponent<TweenColor>();
        if (color != null) {
            color.enabled = false;
        }
        circleR.GetComponent<UIWidget>().color = GamePlayController.instance.ringsStdColor;
        circleR.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Starts tweens toward scale 1.35 over 0.15 s and toward ringsActionColor over 0.125 s.
    /// PingPong keeps them swinging back and forth until a Stop method disables them.
    /// </summary>
    void AnimateMiddleCircle() {
        TweenScale scale = TweenScale.Begin(circleM, 0.15f, new Vector3(1.35f, 1.35f, 1.35f));
        scale.style = UITweener.Style.PingPong;

        TweenColor color = TweenColor.Begin(circleM, 0.125f, GamePlayController.instance.ringsActionColor);
        color.style = UITweener.Style.PingPong;
    }

    void AnimateLeftCircle() {
        TweenScale scale = TweenScale.Begin(circleL, 0.15f, new Vector3(1.35f, 1.35f, 1.35f));
        scale.style = UITweener.Style.PingPong;

        TweenColor color = TweenColor.Begin(circleL, 0.125f, GamePlayController.instance.ringsActionColor);
        color.style = UITweener.Style.PingPong;
    }

    void AnimateRightCircle() {
        TweenScale scale = TweenScale.Begin(circleR, 0.15f, new Vector3(1.35f, 1.35f, 1.35f));
        scale.style = UITweener.Style.PingPong;

        TweenColor color = TweenColor.Begin(circleR, 0.125f, GamePlayController.instance.ringsActionColor);
        color.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// line -1, 0 and 1 stop the left, middle and right circle. Calls are ignored in Fever. In
    /// Double each TOUCH is counted; for example, after ResetCounters rolls 3 back to 2, two more
    /// touches reach 4 and start the fever phase.
    /// </summary>
    public void SymbolTouched(GamePlayController.actionElementType type, int line) {

        Debug.Log("SymbolTouched: " + type);
        if (tutStatus == TutStatus.Fever) {
            return;
        }

        if (line == -1) {
            StopLeftCircleAnimation();
        }
        if (line == 0) {
            StopMiddleCircleAnimation();
        }
        if (line == 1) {
            StopRightCircleAnimation();
        }

        if (tutStatus == TutStatus.Double && type == GamePlayController.actionElementType.TOUCH) {
            doubleTouches++;
            if (doubleTouches >= 4) {
                tutStatus = TutStatus.Error;
                StartCoroutine(StartFeverPhase());
            }
        }
    }

    /// <summary>
    /// Shows the four HUD pieces that ResetTutorial hides.
    /// </summary>
    public void ShowHud() {
        queueLightAction.SetActive(true);
        hudCoin.SetActive(true);
        hudBuild.SetActive(true);
        feverLine.SetActive(true);
    }

    /// <summary>
    /// Acts only when tutorialOn is true. It puts the status back to Touch, clears the fever fill,
    /// touch count and fever flag, and hides the HUD and all arrows so the tutorial begins on a
    /// bare screen.
    /// </summary>
    void ResetTutorial() {
        if (tutorialOn) {
            Debug.Log("ResetTutorial");
            tutorialGUI.SetActive(true);
            fill = 0.0f;
            fillFever = false;
            StopAllCircleAnimations();
            doubleTouches = 0;
            feverModeReached = false;
            tutStatus = TutStatus.Touch;

            queueLightAction.SetActive(false);
            hudCoin.SetActive(false);
            hudBuild.SetActive(false);
            feverLine.SetActive(false);

            errorArrow.SetActive(false);
            buildArrow.SetActive(false);
            coinArrow.SetActive(false);
            feverArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Rolls the double-touch count back by one only when it is 1 or 3 (1 becomes 0, 3 becomes 2);
    /// 0, 2 and 4 or more stay as they are. In Fever it shows the fever label again for 3.5 s.
    /// </summary>
    public void ResetCounters() {
        Debug.Log("ResetCounters");
        StopAllCircleAnimations();

        if (doubleTouches == 1) {
            doubleTouches = 0;

        }
        if (doubleTouches == 3) {
            doubleTouches = 2;
        }
        feverModeReached = false;
        if (tutStatus == TutStatus.Fever) {
            tutorialFever.SetActive(true);
            StartCoroutine(HideFeverLabel());
        }
    }

    IEnumerator HideFeverLabel() {
        yield return new WaitForSeconds(3.5f);
        tutorialFever.SetActive(false);
    }

    /// <summary>
    /// fill grows by deltaTime/6, so the bar goes from 0 to full in about 6 s (at 60 fps roughly
    /// 0.0028 per frame). It is then clamped at 1 and filling stops.
    /// </summary>
    void Update() {
        if (fillFever) {
            fill += Time.deltaTime/6.0f;
            if (fill > 1.0f) {
                fill = 1.0f;
                fillFever = false;
            }
            feverFill.fillAmount = fill;
        }
    }

    /// <summary>
    /// Pauses the game, then shows the error label and arrow while the queue light pulses for 6 s.
    /// Next it stops that pulse, starts the fever bar filling and shows the fever label, arrow and
    /// glow for another 6 s. Finally it clears the bar, restores the HUD and restarts play with
    /// TutorialStartGame(1). Setting Fever first makes SymbolCumming and SymbolTouched ignore
    /// symbols during the sequence.
    /// </summary>
    IEnumerator StartFeverPhase() {
        tutStatus = TutStatus.Fever;
        GamePlayController.instance.TutorialStopGame(false);
        StopAllCircleAnimations();
        HideAllLabels();
        tutorialError.SetActive(true);
        TweenScale scale = queueLightAction.GetComponent<TweenScale>();
        scale.ResetToBeginning();
        scale.PlayForward();

        hudCoin.SetActive(false);
        hudBuild.SetActive(false);
        feverLine.SetActive(false);

        errorArrow.SetActive(true);
        queueLightAction.SetActive(true);


        yield return new WaitForSeconds(6.0f);
        // Rewinding before disabling returns the light to its starting scale instead of leaving it
        // mid-pulse; the same pattern is used for the build and coin buttons.
        scale.ResetToBeginning();
        scale.enabled = false;

        fillFever = true;
        errorArrow.SetActive(false);
        tutorialError.SetActive(false);
        tutorialFever.SetActive(true);
        feverArrow.SetActive(true);
        feverLine.SetActive(true);
        feverLineGlow.SetActive(true);

        yield return new WaitForSeconds(6.0f);
        // Empties the bar that Update filled during the previous 6 s.
        feverFill.fillAmount = 0.0f;
        hudCoin.SetActive(true);
        hudBuild.SetActive(true);
        feverLine.SetActive(true);
        queueLightAction.SetActive(true);

        feverArrow.SetActive(false);
        feverLineGlow.SetActive(false);
        HideAllLabels();


        GamePlayController.instance.TutorialStartGame(1);
    }

    public void TutorialCheckPointReached() {
        StartCoroutine(TutorialCheckPointReachedRoutine());
    }

    /// <summary>
    /// Pauses the game and shows the finished label for 3.5 s. It then shows the checkpoint label
    /// with the build arrow and a pulsing build button for 6 s. If the shop hint is still pending,
    /// the coin hint follows for 6 s. Afterwards it restores the arrows and HUD and calls
    /// TutorialEndGame.
    /// </summary>
    IEnumerator TutorialCheckPointReachedRoutine() {
        GamePlayController.instance.TutorialStopGame(false);
        HideAllLabels();

        tutFinished.SetActive(true);
        yield return new WaitForSeconds(3.5f);

        tutFinished.SetActive(false);
        tutorialCheckpoint.SetActive(true);
        buildArrow.SetActive(true);
        feverLine.SetActive(false);

        TweenScale scale = hudBuild.GetComponent<TweenScale>();
        scale.ResetToBeginning();
        scale.PlayForward();

        yield return new WaitForSeconds(6.0f);
        scale.ResetToBeginning();
        scale.enabled = false;

        HideAllLabels();
        buildArrow.SetActive(false);

        if (isShopButtonTutor)
        {
            coinArrow.SetActive(true);
            tutCoin.SetActive(true);
            TweenScale coinScale = hudCoin.GetComponent<TweenScale>();
            coinScale.ResetToBeginning();
            coinScale.PlayForward();

            yield return new WaitForSeconds(6.0f);
            HideAllLabels();
            coinScale.ResetToBeginning();
            coinScale.enabled = false;
        }
        else 
        {
            // Without a pending shop hint the tutorial is marked done here; on the other branch
            // tutorialOn and tutDone are left unchanged by this routine.
            switchTutorialOff();
        }

        buildArrow.SetActive(false);
        coinArrow.SetActive(false);
        errorArrow.SetActive(false);
        feverArrow.SetActive(false);
        feverLine.SetActive(true);
        queueLightAction.SetActive(true);
        hudCoin.SetActive(true);
        hudBuild.SetActive(true);


        GamePlayController.instance.TutorialEndGame();
    }

    /// <summary>
    /// Stops all circles first so only the given line pulses. A line outside -1..1 leaves all of
    /// them stopped.
    /// </summary>
    void ShowAnimCircle(int line) {
        StopAllCircleAnimations();
        if (line == -1) {
            AnimateLeftCircle();
        }
        if (line == 0) {
            AnimateMiddleCircle();
        }
        if (line == 1) {
            AnimateRightCircle();
        }
    }

    /// <summary>
    /// The Double phase lights both side circles together.
    /// </summary>
    void ShowAnimCircleDouble() {
        StopAllCircleAnimations();
        AnimateLeftCircle();
        AnimateRightCircle();
    }

    /// <summary>
    /// Ignored in Fever; otherwise it clears the labels and picks a hint by type. A TOUCH in Double
    /// shows the touch label with both side circles. Any other TOUCH shows the touch label and its
    /// line's circle, or the red info when dontTouch is set. A SLIDE on the left line shows
    /// slide-right, and on the middle or right line shows slide-left. A HOLD shows the hold hint
    /// and sets Hold, which HoldToEndEvent later turns into Double.
    /// </summary>
    public void SymbolCumming(GamePlayController.actionElementType type, int line, bool dontTouch) {
        Debug.Log("SymbolCumming: " + type + ", line: " + line + ", red: " + dontTouch);
        Debug.Log("SymbolCumming: " + tutStatus);
        if (tutStatus == TutStatus.Fever) {
            return;
        }

        HideAllLabels();
        if (type == GamePlayController.actionElementType.TOUCH) {
            Debug.Log("SymbolCumming - TOUCH");
            if (tutStatus == TutStatus.Double) {
                Debug.Log("SymbolCumming - Double");
                ShowTouch();
                ShowAnimCircleDouble();
            } else {
                Debug.Log("SymbolCumming - Not Double");
                if (!dontTouch) {
                    Debug.Log("SymbolCumming - ShowTouch");
                    ShowTouch();
                    ShowAnimCircle(line);
                } else {
                    ShowRedInfo();
                }
            }
        } else if (type == GamePlayController.actionElementType.SLIDE) {
            Debug.Log("SymbolCumming - SLIDE");
            if (line == -1) {
                ShowSlideRight();
                ShowAnimCircle(line);
            }
            if (line == 0) {
                ShowSlideLeft();
                ShowAnimCircle(line);
            }
            if (line == 1) {
                ShowSlideLeft();
                ShowAnimCircle(line);
            }
        } else if (type == GamePlayController.actionElementType.HOLD) {
            Debug.Log("SymbolCumming - HOLD");
            ShowHold();
            ShowAnimCircle(line);
            tutStatus = TutStatus.Hold;
        }
    }

    public bool FeverModeReached() {
        return feverModeReached;
    }

    public bool IsShopButtonTutor() {
        return isShopButtonTutor;
    }

    /// <summary>
    /// Saves tutDone 1 through switchTutorialOff and saves shopTutorDone 1 after clearing the
    /// shop-hint flag, then calls activateAchievementManager.
    /// </summary>
    public void CompleteTutorial()
    {
        switchTutorialOff();
        isShopButtonTutor = false;
        gCodec.createNewTable();
        gCodec.addValue("shopTutorDone", 1);
        gCodec.save("sval");
        Singleton<AchievementManager>.instance.activateAchievementManager();
    }
}
