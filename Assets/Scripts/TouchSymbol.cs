/*
 * A lane symbol the player must touch, hold, or (when red, as dontTouchMe) avoid. It stays hidden
 * until its z reaches 11.5. Finger callbacks set touchedThisFrame, and Update clears it every
 * frame, so a hold ends on any frame that gets no touch callback, unless autoHold keeps it going.
 * For hold symbols, EnterHoldCol handles each hold segment it collides with, and the last segment
 * ends the hold. DestroyMe disables the colliders and starts a one-second timer that Update runs
 * before destroying the object. Lock, UnLock and SetColor manage the locked flag and the texture
 * that reflects it.
 */
using UnityEngine;

public class TouchSymbol : MonoBehaviour {

    /// <summary>
    /// When true, SetColor accepts only "red", and a touch reports to the controller instead of
    /// counting as a success.
    /// </summary>
    public bool dontTouchMe;

    /// <summary>
    /// Activated only for hold symbols; DestroyMe turns off its collider.
    /// </summary>
    public GameObject holdCol;
    /// <summary>
    /// Receives DestroyMe(true) when this hold is destroyed with killHolds, so destruction passes
    /// down the chain of segments.
    /// </summary>
    public GameObject nextHold;
    public GameObject firstHoldLine;
    public GameObject hudTextpos;
    public GameGlobalsInduction.touchType touchType;

    /// <summary>
    /// Stays Vector3.zero until a hold starts; UnLock treats a non-zero value as a hold already
    /// begun.
    /// </summary>
    private Vector3 holdStartPos;
    private bool hold;
    public bool locked;
    private bool touchedThisFrame;
    private Color originalColor;
    /// <summary>
    /// Once set, touches and hold-segment collisions are ignored.
    /// </summary>
    private bool waitForDestroy;
    private bool waitForShow;
    public Shield shield;
    public AutoScale scale;

    /// <summary>
    /// Set together with holdPos in DestroyMe on a successful touch; LateUpdate then keeps the
    /// symbol at this position.
    /// </summary>
    private Vector3 deathPosition;
    private bool holdPos;

    public Texture2D touchNormal;
    public Texture2D touchRed;
    public Texture2D touchGreen;
    public Texture2D touchDark;
    public Texture2D holdNormal;
    public Texture2D holdRed;
    public Texture2D holdGreen;
    public Texture2D holdDark;
    public Texture2D holdBlue;

    /// <summary>
    /// Set for types 0 and 1 in SetTouchType; finger input is ignored until UndoTutorialLock clears
    /// it.
    /// </summary>
    private bool tutorialLock;

    /// <summary>
    /// Refreshes touchedThisFrame every frame and moves the held position forward in z.
    /// </summary>
    private bool autoHold;

    private float destroyTimer;
    private bool runTimer;

    private bool screwDone;
    private bool simpleNotified;
    /// <summary>
    /// Toggles on each non-final hold segment, so only every other segment is reported to the
    /// controller.
    /// </summary>
    private bool reward = true;

    public LevelDataPositionInfo lPosInfo;
    public BoxCollider bColl;

    private bool godMode;
    bool editorAutoHold;
    bool godSolved;

    /// <summary>
    /// Renderers start hidden; Update reveals them. The green call does nothing for a dontTouchMe
    /// symbol, because SetColor rejects any colour but red, so red wins.
    /// </summary>
    void OnEnable() {
        godMode = Singleton<Preferences>.instance.godMode;

        renderer.enabled = false;
        firstHoldLine.renderer.enabled = false;

        waitForShow = true;

        if (GamePlayController.instance.feverMode) {
            SetColorWhenUnlocked("green");
        }
        if (dontTouchMe) {
            SetColor("red");
        }
    }

    public void SetLevelDataInfo(LevelDataPositionInfo lPosInfo) {
        this.lPosInfo = lPosInfo;
        CheckCollider();
    }

    /// <summary>
    /// A side of the collider is widened when it is the outer edge (lane 0 left, lane 2 right) or
    /// when the neighbouring cell in the same row holds "-". Example: at myPosY 0 with cell 1
    /// occupied, only the left side qualifies, so the size grows by 0.2 and the centre moves by
    /// -0.1, which puts all the extra width on the left. The changes add to the current size and
    /// centre.
    /// </summary>
    void CheckCollider() {

        bool addLeft = false;
        bool addRight = false;

        if (lPosInfo.myPosY == 0) {
            addLeft = true;
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 1] == "-") {
                addRight = true;
            }
        }
        if (lPosInfo.myPosY == 1) {
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 0] == "-") {
                addLeft = true;
            }
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 2] == "-") {
                addRight = true;
            }
        }
        if (lPosInfo.myPosY == 2) {
            addRight = true;
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 1] == "-") {
                addLeft = true;
            }
        }

        // Both sides qualify: the width grows by 0.4 and the centre stays put, so each side gains
        // 0.2.
        if (addLeft && addRight) {
            Vector3 size = bColl.size;
            size.x += 0.4f;
            bColl.size = size;
        }

        if (addLeft && !addRight) {
            Vector3 size = bColl.size;
            size.x += 0.2f;
            bColl.size = size;
            Vector3 center = bColl.center;
            center.x -= 0.1f;
            bColl.center = center;
        }

        if (!addLeft && addRight) {
            Vector3 size = bColl.size;
            size.x += 0.2f;
            bColl.size = size;
            Vector3 center = bColl.center;
            center.x += 0.1f;
            bColl.center = center;
        }
    }

    public void UndoTutorialLock() {
        tutorialLock = false;
    }

    public void SetNextHold(GameObject next) {
        nextHold = next;
    }

    public void SetTouchType(int type) {   // 0 = normal, 1 = hold, 2 = noTouchMe NORMAL
        // Every type adds a TutorialPositionCheck. Only types 0 and 1 set tutorialLock; other
        // values leave touchType unchanged.
        if (type == 0) {
            touchType = GameGlobalsInduction.touchType.NORMAL;
            TutorialPositionCheck positionChecker = gameObject.AddComponent<TutorialPositionCheck>();
            positionChecker.SetType(GamePlayController.actionElementType.TOUCH);
            tutorialLock = true;
        }
        if (type == 1) {
            touchType = GameGlobalsInduction.touchType.HOLD;
            holdCol.SetActive(true);
            if (GamePlayController.instance.feverMode) {
                SetColorWhenUnlocked("green");
            }
            else {
                SetColorWhenUnlocked("normal");
            }
            TutorialPositionCheck positionChecker = gameObject.AddComponent<TutorialPositionCheck>();
            positionChecker.SetType(GamePlayController.actionElementType.HOLD);
            tutorialLock = true;
        }
        if (type == 2) {
            touchType = GameGlobalsInduction.touchType.NORMAL;
            dontTouchMe = true;
            SetColor("red");
            TutorialPositionCheck positionChecker = gameObject.AddComponent<TutorialPositionCheck>();
            positionChecker.SetType(GamePlayController.actionElementType.TOUCH);
        }
    }

    public void TutorialUnlockHold() {
        locked = false;
    }

    /// <summary>
    /// Entry point for a new touch. Setting touchedThisFrame first stops Update from ending a hold
    /// on this frame.
    /// </summary>
    public void OnFingerOnObject() {
        Debug.Log("OnFingerOnObject() " + waitForDestroy + " " + tutorialLock + " " + hold + " " + locked);
        if (waitForDestroy == true) {
            return;
        }
        if (tutorialLock == true) {
            return;
        }
        touchedThisFrame = true;
        SymbolTouched();
        // Only a hold symbol starts a hold, and only once: locked stops a later touch from
        // restarting it, and the position saved here is where Update pins the symbol while held.
        if (touchType == GameGlobalsInduction.touchType.HOLD && locked == false && hold == false) {
            hold = true;
            locked = true;
            holdStartPos = gameObject.transform.position;
            GamePlayController.instance.EnterHold();
        }
    }

    /// <summary>
    /// Continuing contact only refreshes touchedThisFrame, which keeps an active hold alive; it
    /// does not check waitForDestroy.
    /// </summary>
    public void OnFingerOnObjectHold() {
        if (tutorialLock == true) {
            return;
        }
        touchedThisFrame = true;
    }

    public void AutoHold() {
        autoHold = true;
    }

    /// <summary>
    /// Only NORMAL symbols react here; hold symbols start in OnFingerOnObject.
    /// </summary>
    void SymbolTouched() {
        if (waitForDestroy == true) {
            return;
        }
        if (touchType == GameGlobalsInduction.touchType.NORMAL) {
            if (locked == true) {
                return;
            }
            if (dontTouchMe == true) {
                // Outside the tutorial the red symbol locks after one touch; in the tutorial it
                // stays unlocked, so every touch is reported again.
                if (GamePlayController.instance.IsTutorialOn() == false) {
                    locked = true;
                }
                GamePlayController.instance.TouchedAnDontTouchMe(gameObject.transform);
            }
            else {
                waitForDestroy = true;
                locked = true;
                // The flag returned by the controller becomes both successTouch and screw for
                // DestroyMe.
                screwDone = GamePlayController.instance.ElementSuccessfullyTouched(hudTextpos, GamePlayController.actionElementType.TOUCH);
                DestroyMe(false, screwDone, screwDone);
            }
        }
    }



    /// <summary>
    /// The argument is expected to be the Collider of a hold segment whose parent carries
    /// HoldSymbol. Colliders under a "touch(Clone)" parent are skipped.
    /// </summary>
    public void EnterHoldCol(System.Object o) {
        if (waitForDestroy == true) {
            return;
        }
        Collider coll = o as Collider;
        if (coll.gameObject.transform.parent.gameObject.name == "touch(Clone)") {
            return;
        }
        firstHoldLine.SetActive(false);
        bool screw = false;
        if (coll.gameObject.transform.parent.gameObject.GetComponent<HoldSymbol>().lastOne) {
            screw = GamePlayController.instance.ElementSuccessfullyTouched(hudTextpos, GamePlayController.actionElementType.HOLD);
            hold = false;
            waitForDestroy = true;
            DestroyMe(true, true, screw);
            ShowHoldFinishedInteractionEffect();
            if (GamePlayController.HoldToEndEvent != null) {
                GamePlayController.HoldToEndEvent();
            }
        }
        else {
            // Example for three non-final segments: the first is rewarded (reward becomes false),
            // the second is not (reward becomes true), and the third is rewarded. An unrewarded
            // segment shows the white wave, because screw stays false.
            if (reward) {
                reward = false;
                screw = GamePlayController.instance.ElementSuccessfullyTouched(hudTextpos, GamePlayController.actionElementType.HOLD);
            }
            else {
                reward = true;
            }
            ShowTouchInteractionEffect(screw);
            coll.gameObject.SendMessage("DestroyMe", false, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Unlike a successful touch, the symbol is not pinned, no effect plays, and later holds are
    /// not destroyed; the collider is still disabled and the timer still started.
    /// </summary>
    public void EnterOut() {
        DestroyMe(false, false, false);
    }

    void Update() {

        // During the tutorial waitForShow stays true, so the visibility check runs again every
        // frame.
        if (waitForShow == true) {
            if (gameObject.transform.position.z <= 11.5f) {
                if (GamePlayController.instance.IsTutorialOn() == false) {
                    waitForShow = false;
                }
                renderer.enabled = true;
                firstHoldLine.renderer.enabled = true;
                if (touchType == GameGlobalsInduction.touchType.NORMAL) {
                    firstHoldLine.SetActive(false);
                }
            }
            else {
                renderer.enabled = false;
                firstHoldLine.renderer.enabled = false;
            }
        }

        if (autoHold == true) {
            touchedThisFrame = true;
        }

        // Ends the hold when no touch callback arrived since the last Update. locked stays true,
        // so the hold cannot start again.
        if (touchedThisFrame == true) {
            touchedThisFrame = false;
        }
        else {
            hold = false;
        }

        if (runTimer == true) {
            destroyTimer += Time.deltaTime;
            // The object is destroyed once the accumulated time reaches one second after
            // DestroyMe.
            if (destroyTimer >= 1) {
                DebugManager.cBug(this, "Destroy !");
                runTimer = false;
                if (gameObject != null) {
                    Destroy(gameObject);
                }
            }
        }

        //God Mode
        if (godMode == true) {
            if (Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.PlayerControl) {
                // Once the symbol reaches z 0 during player control, each symbol that is not red
                // is solved once, by a touch and by autoHold.
                if (gameObject.transform.position.z <= 0) {
                    if (godSolved == false) {
                        if (dontTouchMe == false) {
                            godSolved = true;
                            OnFingerOnObject();
                            AutoHold();
                        }
                    }
                }
            }
        }

        // The code below applies to hold symbols only.
        if (touchType == GameGlobalsInduction.touchType.NORMAL) {
            return;
        }

        if (hold == true) {
            ShowHoldInteractionEffect();
            Singleton<SpecialSoundManager>.instance.PlayHoldSound(gameObject.GetInstanceID());
            // Under autoHold the pinned position moves 4 units per second in z; at 60 fps that is
            // about 0.067 per frame.
            if (autoHold == true) {
                holdStartPos.z += Time.deltaTime * 4;
            }
            gameObject.transform.position = holdStartPos;
            GamePlayController.instance.AddHoldTime();
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so this position overrides any movement made earlier in
    /// the frame.
    /// </summary>
    void LateUpdate() {
        if (holdPos == true) {
            gameObject.transform.position = deathPosition;
        }
    }

    /// <summary>
    /// Does nothing for a symbol that is already locked, being destroyed, or during a reload.
    /// Otherwise it ends any hold and darkens the symbol.
    /// </summary>
    public void Lock() {
        DebugManager.cBug(this, "Start Lock");
        if (locked == true) {
            return;
        }
        if (waitForDestroy == true || GamePlayController.instance.IsReloading()) {
            return;
        }
        hold = false;
        locked = true;
        touchedThisFrame = false;
        SetColor("dark");
        DebugManager.cBug(this, "End Lock");
    }

    /// <summary>
    /// The same as Lock, but without the reload check.
    /// </summary>
    public void ReloadLock() {
        if (locked == true) {
            return;
        }
        if (waitForDestroy == true) {
            return;
        }
        hold = false;
        locked = true;
        touchedThisFrame = false;
        SetColor("dark");
    }

    /// <summary>
    /// For a dontTouchMe symbol the first SetColor call is rejected, so only the red call takes
    /// effect.
    /// </summary>
    public void UnLock() {
        if (GamePlayController.instance.IsFeverMode() == true) {
            SetColor("green");
        }
        else {
            SetColor("normal");
        }
        if (dontTouchMe == true) {
            SetColor("red");
        }
        // A hold that has already started keeps its lock, so it cannot be picked up again;
        // holdStartPos stays zero until the first touch.
        if (touchType == GameGlobalsInduction.touchType.HOLD) {
            if (holdStartPos != Vector3.zero) {
                return;
            }
        }
        locked = false;
    }

    public void SetColor(string color) {
        if (dontTouchMe == true && color != "red") {
            return;
        }
        // Colour names outside the set leave no texture; "blue" exists only for holds.
        Texture2D texture = null;
        if (touchType == GameGlobalsInduction.touchType.NORMAL) {
            if (color == "normal") {
                texture = touchNormal;
            }
            if (color == "green") {
                texture = touchGreen;
            }
            if (color == "red") {
                texture = touchRed;
            }
            if (color == "dark") {
                texture = touchDark;
            }
        }
        else {
            if (color == "normal") {
                texture = holdNormal;
            }
            if (color == "green") {
                texture = holdGreen;
            }
            if (color == "red") {
                texture = holdRed;
            }
            if (color == "dark") {
                texture = holdDark;
            }
            if (color == "blue") {
                texture = holdBlue;
            }
        }
        // A colour that matches no name leaves the texture null.
        renderer.material.mainTexture = texture;
    }

    /// <summary>
    /// Locked symbols keep their colour. dontTouchMe symbols still reach SetColor, which accepts
    /// only red for them.
    /// </summary>
    public void SetColorWhenUnlocked(string color) {
        if (locked == true && dontTouchMe == false) {
            return;
        }
        SetColor(color);
    }

    /// <summary>
    /// Disabling the colliders ends further touches and segment collisions. The scale animation and
    /// the timer then run, and Update destroys the object one second later.
    /// </summary>
    public void DestroyMe(bool killHolds, bool successTouch, bool screw) {
        if (killHolds == true) {
            if (touchType == GameGlobalsInduction.touchType.HOLD) {
                if (nextHold != null) {
                    nextHold.SendMessage("DestroyMe", true);
                }
            }
        }
        collider.enabled = false;
        if (touchType == GameGlobalsInduction.touchType.HOLD) {
            holdCol.collider.enabled = false;
        }
        if (successTouch == true) {
            ShowTouchInteractionEffect(screw);
            holdPos = true;
            deathPosition = gameObject.transform.position;
        }
        scale.activate();
        runTimer = true;
    }

    /// <summary>
    /// Pooled objects are null-checked before they are rotated.
    /// </summary>
    public void ShowTouchInteractionEffect(bool screw) {
        //normal screw
        if (screw == true) {
            Singleton<InductionObjectPool>.instance.ShowPoolObject("touchWave", transform.position);
            Singleton<InductionObjectPool>.instance.ShowPoolObject("softStar", transform.position);
            //electricBolt
            GameObject electricBolt = Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBolt", transform.position);
            if (electricBolt != null) {
                electricBolt.transform.rotation = Random.rotation;
            }
        }
        else {
            Singleton<InductionObjectPool>.instance.ShowPoolObject("touchWaveWhite", transform.position);
        }
    }

    /// <summary>
    /// Three bolts appear 0.45 ahead in z and one at the symbol itself, each with its own random
    /// rotation.
    /// </summary>
    public void ShowHoldFinishedInteractionEffect() {
        Vector3 boltPosition = transform.position + new Vector3(0.0f, 0.0f, 0.45f);
        Singleton<InductionObjectPool>.instance.ShowPoolObject("softStar", boltPosition);
        //electricBolt
        GameObject electricBolt;
        electricBolt = Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBolt", boltPosition);
        if (electricBolt != null) {
            electricBolt.transform.rotation = Random.rotation;
        };
        electricBolt = Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBolt", boltPosition);
        if (electricBolt != null) {
            electricBolt.transform.rotation = Random.rotation;
        };
        electricBolt = Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBolt", boltPosition);
        if (electricBolt != null) {
            electricBolt.transform.rotation = Random.rotation;
        };
        electricBolt = Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBolt", transform.position);
        if (electricBolt != null) {
            electricBolt.transform.rotation = Random.rotation;
        };
        GlobalSoundManager.instance.playSound("blingE3");
    }

    /// <summary>
    /// Update calls this every frame while the symbol is held, so one bolt is spawned per frame.
    /// </summary>
    public void ShowHoldInteractionEffect() {
        Vector3 boltPosition = transform.position + new Vector3(0.0f, 0.0f, 0.45f);
        //electricBolt
        GameObject electricBolt;
        electricBolt = Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBolt", boltPosition);
        if (electricBolt != null) {
            electricBolt.transform.rotation = Random.rotation;
        };
    }
}
