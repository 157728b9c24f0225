/*
 * Turns gameplay and shop events into achievement progress in AchievementManager. Handlers are
 * attached to static events in OnEnable and detached in OnDisable. A touch count is gathered
 * during a frame by ElementTouched, then checked and zeroed in LateUpdate. A 120-unit timer is
 * created once in Init, advanced in FixedUpdate only during player control in scene 2, and reset
 * at game start or on failure. AchievementViewOpening separately compares saved checkpoint and
 * shop progress with thresholds and completes achievements outright.
 */
using UnityEngine;

public class DetectAch : Singleton<DetectAch>
{

    /// <summary>
    /// Incremented once per touched element and zeroed in every LateUpdate, so it only ever holds
    /// the touches of the current frame.
    /// </summary>
    private int touchesThisFrame;

    private int perfectBuilds;

    /// <summary>
    /// Counts fever modes in the current run; GameStart zeroes it.
    /// </summary>
    private int feverModesThisRun;

    /// <summary>
    /// Every subscription here is matched by a removal in OnDisable. Without that, the static
    /// events would keep calling this object after it is disabled, and re-enabling it would count
    /// each event twice.
    /// </summary>
    void OnEnable()
    {
        GamePlayController.GameStartEvent += GameStart;
        GamePlayController.ElementTouchedEvent += ElementTouched;
        GamePlayController.StartFeverModeEvent += StartFeverMode;
        GamePlayController.HoldToEndEvent += HoldToEnd;
        GamePlayController.CheckPointReachedEvent += CheckPointReached;

        GamePlayController.PlayedOneMinuteEvent += PlayedOneMinute;
        GamePlayController.BuildPieceCompleteEvent += BuildPieceComplete;
        ShopManager.itemBoughtEvent += itemBought;

        Messenger.AddListener("AchievementViewOpening", AchievementViewOpening);

        GamePlayController.PlayerFailEvent += PlayerFail;
    }



    void OnDisable()
    {

        GamePlayController.GameStartEvent -= GameStart;
        GamePlayController.ElementTouchedEvent -= ElementTouched;
        GamePlayController.StartFeverModeEvent -= StartFeverMode;
        GamePlayController.HoldToEndEvent -= HoldToEnd;
        GamePlayController.CheckPointReachedEvent -= CheckPointReached;

        GamePlayController.PlayedOneMinuteEvent -= PlayedOneMinute;
        GamePlayController.BuildPieceCompleteEvent -= BuildPieceComplete;
        ShopManager.itemBoughtEvent -= itemBought;

        Messenger.RemoveListener("AchievementViewOpening", AchievementViewOpening);

        GamePlayController.PlayerFailEvent -= PlayerFail;

    }


    void Awake()
    {
        Init();
    }

    #region init
    /// <summary>
    /// The initialized guard makes repeated calls harmless, so the timer is only created once.
    /// DontDestroyOnLoad keeps this object and its subscriptions across scene loads.
    /// </summary>
    public override void Init()
    {
        if (initialized)
            return;
        initialized = true;
        DontDestroyOnLoad(this);
        TimerManager.createTimer("ach2MinTimer", 0, 120, false);
        // The timer is stopped at once; it only advances through addFixedDeltaTime in FixedUpdate.
        TimerManager.stopTimer("ach2MinTimer");

    }
    #endregion

    /// <summary>
    /// Each check completes the achievement directly from saved state rather than counting, and
    /// calls reInit after each completion. For example, 25 saved checkpoints complete
    /// reachCheckPoint20 but not reachCheckPoint30.
    /// </summary>
    void AchievementViewOpening()
    {


        if (Singleton<AchievementManager>.instance.isAchievementActive("reachCheckPoint20") && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue >= 20)
        {
            Singleton<AchievementManager>.instance.completeAchievement("reachCheckPoint20");
            Singleton<AchievementManager>.instance.reInit();
        }

        if (Singleton<AchievementManager>.instance.isAchievementActive("reachCheckPoint30") && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue >= 30)
        {
            Singleton<AchievementManager>.instance.completeAchievement("reachCheckPoint30");
            Singleton<AchievementManager>.instance.reInit();
        }

        if (Singleton<AchievementManager>.instance.isAchievementActive("buyABoosterInShop"))
        {
            // SaveMe needs a status above 1, while Simplify and Shield need a status above 0.
            if (Singleton<ShopManager>.instance.getShopItemStatus("SaveMe") > 1 || Singleton<ShopManager>.instance.getShopItemStatus("Simplify") > 0 || Singleton<ShopManager>.instance.getShopItemStatus("Shield") > 0)
            {
                Singleton<AchievementManager>.instance.completeAchievement("buyABoosterInShop");
                Singleton<AchievementManager>.instance.reInit();
            }
        }

        // The checks are strict: exactly 10 checkpoints do not complete completeBuild1, and 11 do.
        if (Singleton<AchievementManager>.instance.isAchievementActive("completeBuild1") && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue > 10)
        {
            Singleton<AchievementManager>.instance.completeAchievement("completeBuild1");

            Singleton<AchievementManager>.instance.reInit();

        }
        if (Singleton<AchievementManager>.instance.isAchievementActive("completeBuild2") && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue > 20)
        {
            Singleton<AchievementManager>.instance.completeAchievement("completeBuild2");
            Singleton<AchievementManager>.instance.reInit();
        }

        // Needs more than 10 checkpoints and a Tool1 status of exactly 3; any other Tool1 status
        // fails.
        if (Singleton<AchievementManager>.instance.isAchievementActive("getEc") && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue > 10 && Singleton<ShopManager>.instance.getShopItemStatus("Tool1") == 3)
        {
            Singleton<AchievementManager>.instance.completeAchievement("getEc");
            Singleton<AchievementManager>.instance.reInit();
        }



    }

    #region callback listeners

    /// <summary>
    /// Starts each run with zeroed run counters and a fresh play timer.
    /// </summary>
    void GameStart(int world, int checkPoints, bool tutorial)
    {
        perfectBuilds = 0;
        feverModesThisRun = 0;
        TimerManager.resetTimer("ach2MinTimer");
    }



    #endregion callback listeners

    void FixedUpdate()
    {

        // All timer progress is limited to scene index 2; other scenes return at once.
        if (Application.loadedLevel != 2)
            return;

        if (Singleton<AchievementManager>.instance.isAchievementActive("getInduction"))
        {
            // The timer only advances while the player has control, so other game states pause
            // progress without resetting it.
            if (Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.PlayerControl)
            {
                TimerManager.addFixedDeltaTime("ach2MinTimer");
                if (TimerManager.getTimeProgress("ach2MinTimer") == 1)
                {
                    Singleton<AchievementManager>.instance.addCount("getInduction");
                }
            }
        }
    }

    void LateUpdate()
    {
        // Three or more touches in one frame add a single count, so both 3 and 5 simultaneous
        // touches add 1.
        if (touchesThisFrame >= 3)
        {
            Singleton<AchievementManager>.instance.addCount("tapSameTime");
        }
        touchesThisFrame = 0;

    }

    void ElementTouched(GamePlayController.actionElementType type)
    {
        // Counted for every element type, before the type checks.
        touchesThisFrame++;

        if (type == GamePlayController.actionElementType.TOUCH)
        {
            if (Singleton<AchievementManager>.instance.isAchievementActive("tapTouch1"))
                Singleton<AchievementManager>.instance.addCount("tapTouch1");

            if (Singleton<AchievementManager>.instance.isAchievementActive("tapTouch2"))
                Singleton<AchievementManager>.instance.addCount("tapTouch2");
        }

        // Slides extend slideInLine1, and any non-slide element resets it to 0, so it measures
        // consecutive slides.
        if (type == GamePlayController.actionElementType.SLIDE)
        {

            if (Singleton<AchievementManager>.instance.isAchievementActive("tapSlide1"))
                Singleton<AchievementManager>.instance.addCount("tapSlide1");

            if (Singleton<AchievementManager>.instance.isAchievementActive("tapSlide2"))
                Singleton<AchievementManager>.instance.addCount("tapSlide2");

            if (Singleton<AchievementManager>.instance.isAchievementActive("slideInLine1"))
                Singleton<AchievementManager>.instance.addCount("slideInLine1");
        }
        else if (Singleton<AchievementManager>.instance.isAchievementActive("slideInLine1"))
            Singleton<AchievementManager>.instance.setCurrentValue("slideInLine1", 0);
    }

    void HoldToEnd()
    {

        if (Singleton<AchievementManager>.instance.isAchievementActive("holdToEnd"))
            Singleton<AchievementManager>.instance.addCount("holdToEnd");

    }

    void StartFeverMode()
    {

        if (Singleton<AchievementManager>.instance.isAchievementActive("reachFeverMode"))
            Singleton<AchievementManager>.instance.addCount("reachFeverMode");

        feverModesThisRun++;
        // The test is equality, so only the fifth fever mode of a run counts; a sixth adds
        // nothing.
        if (feverModesThisRun == 5 && Singleton<AchievementManager>.instance.isAchievementActive("getCoolpack"))
        {
            Singleton<AchievementManager>.instance.addCount("getCoolpack");
        }
    }

    /// <summary>
    /// Only exact checkpoint values count; skipping from 19 to 21 would add nothing.
    /// </summary>
    void CheckPointReached(int checkPoint)
    {
        if (checkPoint == 20)
            Singleton<AchievementManager>.instance.addCount("reachCheckPoint20");
        if (checkPoint == 30)
            Singleton<AchievementManager>.instance.addCount("reachCheckPoint30");
    }

    void PlayedOneMinute()
    {
        DebugManager.cBug(this, "PlayedOneMinute");
        if (Singleton<AchievementManager>.instance.isAchievementActive("minutesPlayTime1"))
            Singleton<AchievementManager>.instance.addCount("minutesPlayTime1");

        if (Singleton<AchievementManager>.instance.isAchievementActive("minutesPlayTime2"))
            Singleton<AchievementManager>.instance.addCount("minutesPlayTime2");
    }

    /// <summary>
    /// A perfect piece extends both perfect-build streaks, and an imperfect one resets both to 0.
    /// World indexes cascade: world 1 counts builds 1 and 2, and world 2 counts all three. Any
    /// other world index counts none.
    /// </summary>
    void BuildPieceComplete(int world, bool perfekt)
    {
        DebugManager.cBug(this, "BuildPieceComplete(int world: " + world + ",bool perfekt: " + perfekt + ")");
        if (perfekt)
        {
            Singleton<AchievementManager>.instance.addCount("buildPerfect1");
            Singleton<AchievementManager>.instance.addCount("buildPerfect2");
        }
        else
        {
            Singleton<AchievementManager>.instance.setCurrentValue("buildPerfect1", 0);
            Singleton<AchievementManager>.instance.setCurrentValue("buildPerfect2", 0);
        }

        // Imperfect pieces stop here, after resetting the streaks, so they never count toward the
        // completeBuild achievements.
        if (perfekt == false) return;

        switch (world)
        {
            case 0:
                CompleteBuild1();
                break;
            case 1:
                CompleteBuild1();
                CompleteBuild2();
                break;
            case 2:
                CompleteBuild1();
                CompleteBuild2();
                CompleteBuild3();
                break;
        }
    }

    void CompleteBuild1()
    {
        if (Singleton<AchievementManager>.instance.isAchievementActive("completeBuild1"))
            Singleton<AchievementManager>.instance.addCount("completeBuild1");
    }

    void CompleteBuild2()
    {
        if (Singleton<AchievementManager>.instance.isAchievementActive("completeBuild2"))
            Singleton<AchievementManager>.instance.addCount("completeBuild2");
    }

    void CompleteBuild3()
    {
        if (Singleton<AchievementManager>.instance.isAchievementActive("completeBuild3"))
            Singleton<AchievementManager>.instance.addCount("completeBuild3");
    }

    /// <summary>
    /// Only the item index decides the booster count: indexes 4, 5 and 6 each add one, whatever
    /// updateStatus is.
    /// </summary>
    void itemBought(itemData iData, int currentItem, int updateStatus)
    {
        DebugManager.cBug(this, iData.name + ", int " + currentItem + ", int" + updateStatus);
        if (currentItem == 4 || currentItem == 5 || currentItem == 6)
        {
            Singleton<AchievementManager>.instance.addCount("buyABoosterInShop");

        }

    }

    /// <summary>
    /// Resetting on failure means the two-minute timer must run out within a stretch of play with
    /// no failure.
    /// </summary>
    void PlayerFail()
    {
        DebugManager.cBug(this, "PlayerFail()");
        if (Singleton<AchievementManager>.instance.isAchievementActive("getInduction"))
        {
            TimerManager.resetTimer("ach2MinTimer");
        }
    }
}
