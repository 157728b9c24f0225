/*
 * Runs one round of a lane-based tapping game. Awake spawns the level and creates named timers in
 * TimerManager. GameStart runs a countdown during which boosters can be bought, and FixedUpdate
 * then hands control to the player. Each frame, Update sets the belt speed and reads taps and
 * swipes, and ElementSuccessfullyTouched turns each hit into screws, screws into finished pieces
 * and coins, and pieces into checkpoints. Failures go through LockElements, which raises a 1-to-3
 * queue level; going past 3 spends a save-me or ends the round through QueueExplosion and EndGame.
 * Other systems follow progress through the static events, each of which is null-checked before it
 * is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayController : MonoBehaviour
{
	
	/// <summary>
	/// Fever colour for the HUD: FeverHudGreen uses it at alpha 0.7 on the bar and at full alpha on
	/// the knob.
	/// </summary>
	public Color feverHudBlue;
	
	/// <summary>
	/// Assigned in Awake, so it is usable only after this component has awakened.
	/// </summary>
	public static GamePlayController instance;
	/// <summary>
	/// Raised from GameStart with (4, first world checkpoint, true) in the tutorial, or with
	/// (unlockedWorlds + 1, first world checkpoint, false) otherwise; the bool is the tutorial
	/// flag.
	/// </summary>
	public static Action<int, int, bool> GameStartEvent;
	public static Action<bool> BoosterMenuFinishedEvent;
	public static Action GameEndEvent;
	public static Action GameResetEvent;
	public static Action<actionElementType> ElementTouchedEvent;
	public static Action<actionElementType> ElementSuccessfullyTouchedEvent;
	public static Action PlayerFailEvent;
	/// <summary>
	/// Arguments are the current world index and whether the piece was finished with no failures
	/// counted in failuresThisBuild.
	/// </summary>
	public static Action<int, bool> BuildPieceCompleteEvent;
	public static Action AddBuildPieceEvent;
	public static Action ReloadingStartEvent;
	public static Action ReloadingEndEvent;
	public static Action StartFeverModeEvent;
	public static Action EndFeverModeEvent;
	public static Action HoldToEndEvent;
	/// <summary>
	/// Receives the total checkpoint count: the saved checkpoints plus those reached in this run.
	/// </summary>
	public static Action<int> CheckPointReachedEvent;
	public static Action PlayedOneMinuteEvent;
	/// <summary>
	/// Receives how many queue levels the save-me just removed, which is the purchased SaveMe shop
	/// level.
	/// </summary>
	public static Action<int> SaveMeEvent;
	public static Action<actionElementType> ActionSymbolArrivedAtTappingPositionInTutorialEvent;

	public BaseData camFocusBaseData;
	public GameObject hudCoin;
	public GameObject hudScrew;
	public PlayMakerFSM guiStateMachine;
	public TouchSlideManager tSlideManager;
	public SimpleMover mainMover;
	public uvMover uvMove;
	public LayerMask touchLayerMask;
	public LayerMask groundLayerMask;
	public UISprite accuGui;
	public float startSpeed;
	public float startSpeedBase;
	public float speedLoss;
	public float reloadTime;
	public bool feverMode;
	/// <summary>
	/// Failures since the last completed piece; zero at completion makes the piece perfect.
	/// EndFeverMode sets it to 10 so the piece in progress cannot count as perfect.
	/// </summary>
	private int failuresThisBuild;
	public int lostElements;
	public bool failureOnOut;
	/// <summary>
	/// Danger level. It starts at 1, rises by one per penalised failure in LockElements and falls
	/// by one per completed piece, but not below 1. Going above 3 triggers a save-me or the end of
	/// the round; UpdateQueueGui clamps the display to 1..3.
	/// </summary>
	public int queue;
	public int touchesPerAnimationScrew;
	public int piecesPerCheckpoint;
	public float failTouchLockTime;
	public Camera mainCam;
	private GameObject slideL;
	private GameObject slideR;
	private GameObject touchElement;
	private GameObject slideElement;
	private GameObject holdElement;
	private Texture2D holdSymbolTexture;
	public CareerLadder cLadder;
	public ScoreScreen scoreScreen;
	public GameObject checkPointReachedLabel;
	/// <summary>
	/// True while the reload timer runs after accuTimer fills. It blocks input in Update and
	/// suppresses the penalty for missed symbols.
	/// </summary>
	private bool reloadLock;
	public bool induction;
	private bool userPaidForSaveMe;
	private int saveMes;
	private bool userPaidForSimplify;
	private bool userPaidForShields;
	private int shields;
	private bool gameStart;
	public bool simplify;
	/// <summary>
	/// Taps counted toward a group of three; outside fever mode only the third tap yields screws.
	/// </summary>
	private int touchBuffer;
	/// <summary>
	/// Grace flag set after a reload or a shield use and cleared when accuLockSaveTimer completes.
	/// While it is set, symbols that pass unhandled are not penalised.
	/// </summary>
	private bool accuTimerLock;
	/// <summary>
	/// Penalty window after a failure, lasting for failTouchTimer (failTouchLockTime). While it is
	/// set, ground taps are ignored and most repeated failures do not raise the queue again.
	/// </summary>
	private bool failTouchLock;
	public SaveFloat speed = new SaveFloat();
	/// <summary>
	/// Added per second to speed in CalcSpeed outside the tutorial.
	/// </summary>
	public SaveFloat speedGain = new SaveFloat(0.0165f);
	/// <summary>
	/// CalcSpeed stops committing new speeds once the computed value reaches this cap.
	/// </summary>
	public SaveFloat maxSpeed = new SaveFloat(8f);
	/// <summary>
	/// End time of the "queueTimer" timer; it is read only when CreateTimers runs.
	/// </summary>
	public SaveFloat queueTimer = new SaveFloat(130f);
	/// <summary>
	/// SetStartParameters always resets this to 0, which sets induction to true and sets the
	/// accuTimer end time to 0.
	/// </summary>
	public SaveInt accuDuration = new SaveInt();
	/// <summary>
	/// Screw awards needed to start fever mode. SetStartParameters replaces it with 25 in world 0
	/// and 50 otherwise, and a tutorial restart sets it to 9.
	/// </summary>
	public SaveInt screwsNeedetForFeverMode = new SaveInt(50);
	/// <summary>
	/// Counts calls that added screws since the last failure, not single screws; it fills the fever
	/// line and starts fever mode at the threshold.
	/// </summary>
	public SaveInt screwsInARow = new SaveInt();
	public SaveFloat feverModeDuration = new SaveFloat(12f);
	private int coinsCollected;
	private SaveInt perfectBuilds = new SaveInt();
	public SaveInt successfullyTouchedElements = new SaveInt();
	public SaveInt piecesBuild = new SaveInt();
	public SaveInt screwsPerPiece = new SaveInt();
	public SaveInt checkPointsReached = new SaveInt();
	private List<Touch> lastTouches = new List<Touch>();
	/// <summary>
	/// Cleared at the start of each CalcTouches, filled by FailTouche and read by
	/// CreateTouchFailParticles to place hit effects.
	/// </summary>
	private List<Touch> lastFailTouches = new List<Touch>();
	/// <summary>
	/// Cleared once world 2 reaches 30 total checkpoints; after that no further checkpoints are
	/// counted.
	/// </summary>
	private bool canReachCheckPoint;
	private float holdTime;
	private bool fakeInduktionRound;
	/// <summary>
	/// Set when the queue overflows with no save-me left. ElementSuccessfullyTouched then returns
	/// early and CalcSpeed decays the belt to a halt.
	/// </summary>
	private bool end;
	private float endSpeed;
	private float endSpeedLoss;
	private ColorManager[] colorManagers;
	/// <summary>
	/// Last clamped queue level shown, so UpdateQueueGui plays siren sounds only when the level
	/// changes.
	/// </summary>
	private int lastQueue = 1;
	public ValueTransform failSpeedValueTransform;
	public ValueTransform startSpeedValueTransform;
	public ValueTransform changeWorldIngameSpeedValueTransform;
	public ValueTransform feverLineColorTransform;
	public ColorManager feverKnob;
	/// <summary>
	/// Smoothed 0..1 fill of the fever bar; it eases toward its target in FillFeverLine.
	/// </summary>
	private float feverLineValue;
	private int thisBuild;
	private UISprite feverHudSprite;
	private GameObject feverHudSpriteGlow;
	private GameObject feverLineKnob;
	private GameObject feverLineKnobTex;
	private TimerManager.TimeData slideLTimer;
	private TimerManager.TimeData slideRTimer;
	private bool isTutorial;
	private bool tutorialPause;
	private float speedBeforeTutPause;
	public bool toucheLock;
	private GameObject touchRingLeft;
	private GameObject touchRingMid;
	private GameObject touchRingRight;
	private float timePlayed;
	public Color ringsStdColor;
	public Color ringsActionColor;
	private bool worldChangeIngame;
	/// <summary>
	/// Run checkpoints already added to the saved total by ChangeWorldIngame. EndGame and
	/// GetBuildsPerCheckPoint subtract it so they are not counted twice.
	/// </summary>
	private int allreadyAddedCheckpoints;
	/// <summary>
	/// Value of piecesBuild when the last checkpoint was reached; builds since the checkpoint are
	/// measured from it.
	/// </summary>
	private int buildsToLastCheckpoint;
	/// <summary>
	/// Gate for OnApplicationPause. It is false during the countdown, explosions, world changes and
	/// tutorial stops.
	/// </summary>
	private bool canPauseGame;
	private bool tutorialCheckpointReched;
	private bool resetVarsFromTutor;
	/// <summary>
	/// Set by TutorialScrollBack. While it is set, CalcSpeed runs the belt backwards at three times
	/// speed and input is ignored, until Update sees the target distance covered.
	/// </summary>
	private bool tutorialScrollBack;
	private float tutorialScrollBackStartVal;
	private int tutorialScrollBackLine;
	private float tutorialScrollBackTarget;
	private bool tutorialStop;
	private int boosters;
	/// <summary>
	/// Cost tables indexed by the matching shop item level; ShowBooster reads the costs from them.
	/// </summary>
	public int[] SavemeCost;
	public int[] SimplifyCost;
	public int[] ShieldCost;
	private int savemeCost;
	private int simplifyCost;
	private int shieldCost;

	public GamePlayController()
	{
	}

	public bool IsTutorialOn()
	{
		return this.isTutorial;
	}
	
	public void FakeInductionRound()
	{
		this.fakeInduktionRound = true;
	}

	public bool IsFakeInductionRound()
	{
		return this.fakeInduktionRound;
	}
	
	/// <summary>
	/// Timers are recreated whenever the game-reset message arrives, so field changes to timer
	/// lengths take effect on the next reset.
	/// </summary>
	private void OnEnable()
	{
		Messenger.AddListener(EventName.GameReset.GameReseted, new Callback(this.resetGameEvent));
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(EventName.GameReset.GameReseted, new Callback(this.resetGameEvent));
	}

	/// <summary>
	/// Order matters: instance is set first, and CreateTimers must run before any code that reads
	/// the named timers. GUI objects are looked up by name once here and cached.
	/// </summary>
	private void Awake()
	{
		GamePlayController.instance = this;
		Singleton<TutorialManager>.instance.initTutorial();
		Singleton<LevelDataManager>.instance.Init();
		this.SpawnLevel();
		Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.Intro);
		this.guiStateMachine = GUIManager.instance.gameObject.GetComponent<PlayMakerFSM>();
		this.LoadActionSymbols();
		this.CreateTimers();
		this.scoreScreen = ObjectManager.getGameObject("ScoreScreen").GetComponent<ScoreScreen>();
		this.checkPointReachedLabel = ObjectManager.getGameObject("checkPointRechedLabel");
		this.checkPointReachedLabel.GetComponent<UILabel>().alpha = 0f;
		this.cLadder = ObjectManager.getGameObject("carrerLadderGui").GetComponent<CareerLadder>();
		ObjectManager.getGameObject("savedLabel").SetActive(false);
		DebugManager.cBug(this, "Awake");
		this.colorManagers = new ColorManager[3];
		this.colorManagers[0] = ObjectManager.getGameObject("accuFg1").GetComponent<ColorManager>();
		this.colorManagers[1] = ObjectManager.getGameObject("accuFg2").GetComponent<ColorManager>();
		this.colorManagers[2] = ObjectManager.getGameObject("accuFg3").GetComponent<ColorManager>();
		this.feverHudSprite = ObjectManager.getGameObject("feverLineFg").GetComponent<UISprite>();
		this.feverHudSpriteGlow = ObjectManager.getGameObject("feverLineGlow");
		this.feverLineKnob = ObjectManager.getGameObject("feverLineKnob");
		this.feverLineKnobTex = ObjectManager.getGameObject("feverLineKnobTex");
		// Slide expiry timers; CheckSlideTimers drops a pending slide 0.3 s after it was
		// registered.
		this.slideLTimer = TimerManager.createTimer("slideLTimer", 0f, 0.3f, false);
		this.slideRTimer = TimerManager.createTimer("slideRTimer", 0f, 0.3f, false);
		this.touchRingLeft = ObjectManager.getGameObject("circleL");
		this.touchRingMid = ObjectManager.getGameObject("circleM");
		this.touchRingRight = ObjectManager.getGameObject("circleR");
		Singleton<GameGlobalsInduction>.instance.UpdateShopItems();
	}

	/// <summary>
	/// Pulses the left lane ring. Any running tween is removed and a 0.125 s ping-pong to 1.2×
	/// scale starts, and StopAnimLeft restores the scale after 0.45 s. With scale false only the
	/// scale reset and the stop coroutine run. It does nothing in the tutorial.
	/// </summary>
	private void blinkRingLeft(bool scale)
	{
		if (this.IsTutorialOn())
		{
			return;
		}
		this.touchRingLeft.transform.localScale = new Vector3(1f, 1f, 1f);
		if (scale && this.touchRingLeft.GetComponent<TweenScale>() != null)
		{
			this.touchRingLeft.RemoveComponent<TweenScale>();
		}
		if (scale)
		{
			TweenScale.Begin(this.touchRingLeft, 0.125f, new Vector3(1.2f, 1.2f, 1.2f)).style = UITweener.Style.PingPong;
		}
		base.StartCoroutine(this.StopAnimLeft());
	}

	/// <summary>
	/// Ends the pulse started by blinkRingLeft by removing the tween and snapping the scale back to
	/// 1.
	/// </summary>
	private IEnumerator StopAnimLeft()
	{
		yield return new WaitForSeconds(0.45f);
		this.touchRingLeft.RemoveComponent<TweenScale>();
		this.touchRingLeft.transform.localScale = new Vector3(1f, 1f, 1f);
		yield break;
	}

	/// <summary>
	/// Same pulse as blinkRingLeft, for the middle lane ring.
	/// </summary>
	private void blinkRingMid(bool scale)
	{
		if (this.IsTutorialOn())
		{
			return;
		}
		this.touchRingMid.transform.localScale = new Vector3(1f, 1f, 1f);
		if (scale && this.touchRingMid.GetComponent<TweenScale>() != null)
		{
			this.touchRingMid.RemoveComponent<TweenScale>();
		}
		if (scale)
		{
			TweenScale.Begin(this.touchRingMid, 0.125f, new Vector3(1.2f, 1.2f, 1.2f)).style = UITweener.Style.PingPong;
		}
		base.StartCoroutine(this.StopAnimMid());
	}

	private IEnumerator StopAnimMid()
	{
		yield return new WaitForSeconds(0.45f);
		this.touchRingMid.RemoveComponent<TweenScale>();
		this.touchRingMid.transform.localScale = new Vector3(1f, 1f, 1f);
		yield break;
	}

	/// <summary>
	/// Same pulse as blinkRingLeft, for the right lane ring.
	/// </summary>
	private void blinkRingRight(bool scale)
	{
		if (this.IsTutorialOn())
		{
			return;
		}
		this.touchRingRight.transform.localScale = new Vector3(1f, 1f, 1f);
		if (scale && this.touchRingRight.GetComponent<TweenScale>() != null)
		{
			this.touchRingRight.RemoveComponent<TweenScale>();
		}
		if (scale)
		{
			TweenScale.Begin(this.touchRingRight, 0.125f, new Vector3(1.2f, 1.2f, 1.2f)).style = UITweener.Style.PingPong;
		}
		base.StartCoroutine(this.StopAnimRight());
	}

	private IEnumerator StopAnimRight()
	{
		yield return new WaitForSeconds(0.45f);
		this.touchRingRight.RemoveComponent<TweenScale>();
		this.touchRingRight.transform.localScale = new Vector3(1f, 1f, 1f);
		yield break;
	}

	private void Start()
	{
		ObjectManager.getGameObject("toolPresentation").SetActive(false);
	}

	/// <summary>
	/// Spawns the level for the current unlockedWorlds. ChangeWorldIngame calls it again after
	/// raising that value.
	/// </summary>
	public void SpawnLevel()
	{
		Singleton<GameGlobalsInduction>.instance.SpawnLevel(Singleton<GameGlobalsInduction>.instance.unlockedWorlds);
	}

	private void resetGameEvent()
	{
		this.CreateTimers();
	}

	/// <summary>
	/// The third argument is the end time in seconds, and time is read back in milliseconds
	/// elsewhere. In this class the timers move forward only through addFixedDeltaTime calls in
	/// FixedUpdate and CheckTimer. startTimer, accuLockSaveTimer and playTime start stopped.
	/// queueTimer, failTouchTimer and feverModeTimer take their lengths from fields at this moment.
	/// </summary>
	private void CreateTimers()
	{
		TimerManager.createTimer("startTimer", 0f, 3.4f, false);
		TimerManager.stopTimer("startTimer");
		TimerManager.createTimer("queueTimer", 0f, this.queueTimer.eValue, false);
		TimerManager.createTimer("accuTimer", 0f, 15f, false);
		TimerManager.createTimer("reloadTimer", 0f, 5f, false);
		TimerManager.createTimer("simplifyTimer", 0f, 5f, false);
		TimerManager.createTimer("accuLockSaveTimer", 0f, 1f, false);
		TimerManager.stopTimer("accuLockSaveTimer");
		TimerManager.createTimer("failTouchTimer", 0f, this.failTouchLockTime, false);
		TimerManager.createTimer("feverModeTimer", 0f, this.feverModeDuration.eValue, false);
		TimerManager.createTimer("playTime", 0f, 60f, false);
		TimerManager.stopTimer("playTime");
	}

	public void RotateCamera()
	{
		GameObject camRot = ObjectManager.getGameObject("camRot");
		Animation camAnimation = camRot.GetComponent<Animation>();
		camAnimation.Play("camRotation");
	}

	public void RotateCameraBack()
	{
		GameObject camRot = ObjectManager.getGameObject("camRot");
		Animation camAnimation = camRot.GetComponent<Animation>();
		camAnimation.Play("camRotationBack");
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the clip is camWiggle_0 or
	/// camWiggle_1.
	/// </summary>
	private void WiggleCam()
	{
		GameObject camRot = ObjectManager.getGameObject("camRot");
		Animation camAnimation = camRot.GetComponent<Animation>();
		string clip = "camWiggle_" + UnityEngine.Random.Range(0, 2);
		DebugManager.cBug(this, "anim: " + clip);
		camAnimation.Play(clip);
	}

	public int GetScrewsPerPiece()
	{
		return this.screwsPerPiece.eValue;
	}

	/// <summary>
	/// Starts a round: it picks tutorial or normal mode, resets the run state in
	/// SetStartParameters, builds the procedural level and arms the countdown that FixedUpdate
	/// advances. resetVarsFromTutor is true only when a tutorial just restarted the game, and then
	/// the game music is not restarted.
	/// </summary>
	public void GameStart()
	{
		DebugManager.cBug(this, "StartGame");
		this.canPauseGame = false;
		this.tutorialStop = false;
		this.tutorialScrollBack = false;
		if (!this.resetVarsFromTutor)
		{
			Singleton<SpecialSoundManager>.instance.PlayGameMusic();
		}
		this.resetVarsFromTutor = false;
		if (Singleton<TutorialManager>.instance.tutorialOn)
		{
			this.isTutorial = true;
			EventTracker.LogEvent("TutorialStarted");
			Singleton<AchievementManager>.instance.deactivateAchievementManager();
		}
		else
		{
			this.isTutorial = false;
			EventTracker.LogEvent("GameStarted");
			Singleton<AchievementManager>.instance.activateAchievementManager();
			Singleton<TutorialManager>.instance.RealRoundPlayed();
		}
		this.uvMove = ObjectManager.getGameObject("band").GetComponent<uvMover>();
		GameGlobalsInduction.zMult = 1f;
		// The started-games counter is saved at once, before the round is played.
		Singleton<GameGlobalsInduction>.instance.gamesStarted++;
		Singleton<GameGlobalsInduction>.instance.SaveGame();
		this.SetStartParameters();
		if (this.isTutorial)
		{
			if (GamePlayController.GameStartEvent != null)
			{
				GamePlayController.GameStartEvent(4, Singleton<GameGlobalsInduction>.instance.worldCheckpoints[0], true);
			}
			Singleton<ProcLevelManager>.instance.SetDestroyTime(2f);
		}
		else
		{
			if (GamePlayController.GameStartEvent != null)
			{
				GamePlayController.GameStartEvent(Singleton<GameGlobalsInduction>.instance.unlockedWorlds + 1, Singleton<GameGlobalsInduction>.instance.worldCheckpoints[0], false);
			}
			Singleton<ProcLevelManager>.instance.SetDestroyTime(6f);
			Singleton<TutorialManager>.instance.ShowHud();
		}
		this.SetDiff();
		Singleton<ProcLevelManager>.instance.setSelectMode(CustomDataType.SelectMode.theRun);
		Singleton<ProcLevelManager>.instance.setSection(0);
		Singleton<ProcLevelManager>.instance.loadStartPart();
		Singleton<ProcLevelManager>.instance.loadInitialParts();
		// The countdown is skipped (end time 0.001 s) in the tutorial or when no booster is owned;
		// otherwise it lasts 3.4 s with the booster menu shown.
		if (this.IsTutorialOn())
		{
			TimerManager.setEndTime("startTimer", 0.001f);
			this.HideBoostersInstant();
		}
		else if (Singleton<ShopManager>.instance.getShopItemStatus("SaveMe") == 0 && Singleton<ShopManager>.instance.getShopItemStatus("Simplify") == 0 && Singleton<ShopManager>.instance.getShopItemStatus("Shield") == 0)
		{
			TimerManager.setEndTime("startTimer", 0.001f);
			this.HideBoostersInstant();
		}
		else
		{
			this.ShowBoostersInstant();
			TimerManager.setEndTime("startTimer", 3.4f);
		}
		this.UpdateQueueGui();
		// The countdown restarts from zero, and any penalty window left from a previous round is
		// cleared.
		TimerManager.resetTimer("startTimer");
		TimerManager.resetTimer("failTouchTimer");
		TimerManager.stopTimer("failTouchTimer");
		this.failTouchLock = false;
		this.gameStart = true;
		this.userPaidForSaveMe = false;
		this.ShowBooster();
		Singleton<AchievementManager>.instance.resetAchievementValues();
		this.end = false;
		Singleton<GameGlobals>.instance.fireGameStartEvent();
		this.tutorialPause = false;
		this.worldChangeIngame = false;
		this.allreadyAddedCheckpoints = 0;
	}

	/// <summary>
	/// Freezes the belt and its texture scroll. EndPause undoes this.
	/// </summary>
	public void SetToPause()
	{
		Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.Pause);
		this.mainMover.deactivate();
		this.uvMove.speedY = 0f;
		Singleton<GameGlobals>.instance.gamePauseOn();
		Singleton<SpecialSoundManager>.instance.StopRedSiren();
	}

	/// <summary>
	/// failSpeedValueTransform is replayed from the start, and its curve scales belt speed in
	/// CalcSpeed. The siren that SetToPause stopped is restarted only when the queue is at its red
	/// level, 3.
	/// </summary>
	public void EndPause()
	{
		Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.PlayerControl);
		this.mainMover.activate();
		Singleton<GameGlobals>.instance.gamePauseOff();
		this.failSpeedValueTransform.reset();
		this.failSpeedValueTransform.startAutoUpdate(1);
		if (this.queue == 3)
		{
			Singleton<SpecialSoundManager>.instance.PlayRedSiren();
		}
	}

	/// <summary>
	/// Tears a round down and returns to the intro state: the mover goes back to the origin,
	/// spawned content under "container" and under the mover is destroyed, and GameEndEvent is
	/// raised.
	/// </summary>
	public void ResetGameVars()
	{
		this.timePlayed = 0f;
		this.camFocusBaseData.ResetPosition();
		DebugManager.cBug(this, "ResetGameVars");
		this.checkPointsReached.eValue = 0;
		if (!this.resetVarsFromTutor)
		{
			Singleton<SpecialSoundManager>.instance.PlayIntroMusic();
		}
		Singleton<GameGlobals>.instance.fireGameEndEvent();
		this.FeverHudWhite();
		ObjectManager.getGameObject("ingameHud").GetComponent<FeverModeLabelAnim>().HideImmediate();
		Singleton<FogManager>.instance.SetFog("normal");
		ObjectManager.getGameObject("haloLight1").SetActive(false);
		ObjectManager.getGameObject("haloLight2").SetActive(false);
		Singleton<SpecialSoundManager>.instance.StopRedSiren();
		ObjectManager.getGameObject("warningLights").BroadcastMessage("deactivate");
		if (this.IsFakeInductionRound())
		{
			this.fakeInduktionRound = false;
			Singleton<GameGlobalsInduction>.instance.DestroyChargers();
		}
		Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.Intro);
		this.mainMover.deactivate();
		this.uvMove.speedY = 0f;
		this.mainMover.gameObject.transform.position = Vector3.zero;
		Singleton<ProcLevelManager>.instance.resetObject();
		GameObject container = ObjectManager.getGameObject("container");
		// Object.Destroy is deferred to the end of the frame, so iterating the children while
		// destroying them is allowed.
		foreach (Transform child in container.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach (Transform moverChild in this.mainMover.gameObject.transform)
		{
			UnityEngine.Object.Destroy(moverChild.gameObject);
		}
		if (GamePlayController.GameEndEvent != null)
		{
			GamePlayController.GameEndEvent();
		}
		TimerManager.stopTimer("playTime");
	}

	/// <summary>
	/// Resources.Load returns null for a missing path, and the as cast also gives null on a type
	/// mismatch, so the getters below can return null.
	/// </summary>
	private void LoadActionSymbols()
	{
		this.touchElement = (UnityEngine.Resources.Load("actionElements/touch") as GameObject);
		this.slideElement = (UnityEngine.Resources.Load("actionElements/slide") as GameObject);
		this.holdElement = (UnityEngine.Resources.Load("actionElements/hold") as GameObject);
		this.holdSymbolTexture = (UnityEngine.Resources.Load("tex/hold") as Texture2D);
	}

	public GameObject GetTouchElement()
	{
		return this.touchElement;
	}

	public GameObject GetSlideElement()
	{
		return this.slideElement;
	}

	public GameObject GetHoldElement()
	{
		return this.holdElement;
	}

	public Texture2D GetHoldSymbolTexture()
	{
		return this.holdSymbolTexture;
	}

	/// <summary>
	/// True when either the induction flag or the fake induction round flag is set.
	/// </summary>
	private bool IsInduction()
	{
		bool result = false;
		if (this.induction)
		{
			result = true;
		}
		if (this.IsFakeInductionRound())
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Resets all per-run counters and locks and derives the start speed, screws per piece, booster
	/// charges and fever threshold from saved progress and shop levels.
	/// </summary>
	private void SetStartParameters()
	{
		this.tutorialCheckpointReched = false;
		this.timePlayed = 0f;
		this.tutorialStop = false;
		DebugManager.cBug(this, "SetStartParameters()");
		this.mainMover = ObjectManager.getGameObject("procLevelManager").GetComponent<SimpleMover>();
		this.mainCam = ObjectManager.getGameObject("mainCam").GetComponent<Camera>();
		this.feverLineValue = 0f;
		this.screwsInARow.eValue = 0;
		this.coinsCollected = 0;
		this.reloadLock = false;
		this.canReachCheckPoint = true;
		this.touchBuffer = 0;
		this.holdTime = 0f;
		this.speed.eValue = this.startSpeed;
		UnityEngine.Debug.Log("TutorialManager.instance.tutorialOn " + Singleton<TutorialManager>.instance.tutorialOn);
		// Example with startSpeed 4: saved checkpoints 1 give 3.0, 2 give 3.4, 0 or 3 keep 4, more
		// than 3 force 2.8 and a 1.8 s start curve, and the tutorial gives 2.4.
		if (!Singleton<TutorialManager>.instance.tutorialOn)
		{
			if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue == 1)
			{
				this.speed.eValue *= 0.75f;
			}
			if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue == 2)
			{
				this.speed.eValue *= 0.85f;
			}
			if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue > 3)
			{
				this.speed.eValue = 2.8f;
				this.startSpeedValueTransform.duration = 1.8f;
			}
		}
		else
		{
			this.speed.eValue *= 0.6f;
		}
		// Reference speed for zMult in CalcSpeed.
		this.startSpeedBase = this.speed.eValue;
		float fabricationFactor = Singleton<GameItemValues>.instance.gameItemValues["FasterFabrication"].value[Singleton<GameGlobalsInduction>.instance.GetToolItemUpgradeStatus()];
		// Per-world base scaled by the FasterFabrication value at the tool upgrade level and
		// rounded; for example, a base of 30 with a factor of 0.8 gives 24. The tutorial overrides
		// it with 100.
		this.screwsPerPiece.eValue = (int)Mathf.Round(Singleton<GameGlobalsInduction>.instance.screwsPerPiece[Singleton<GameGlobalsInduction>.instance.unlockedWorlds] * fabricationFactor);
		if (this.IsTutorialOn())
		{
			this.screwsPerPiece.eValue = 100;
		}
		UnityEngine.Debug.Log("screwsPerPiece: " + this.screwsPerPiece.eValue);
		this.queue = 1;
		this.feverMode = false;
		this.failuresThisBuild = 0;
		this.perfectBuilds.eValue = 0;
		this.successfullyTouchedElements.eValue = 0;
		this.lostElements = 0;
		this.piecesBuild.eValue = 0;
		// FixedUpdate recomputes this when the countdown ends.
		this.piecesPerCheckpoint = this.GetBuildsPerCheckPoint();
		this.checkPointsReached.eValue = 0;
		this.FillCheckPointLabel(0);
		this.buildsToLastCheckpoint = 0;
		this.UpdateQueueGui();
		this.accuDuration.eValue = 0;
		DebugManager.cBug(this, "accuDuration: " + this.accuDuration);
		if (this.accuDuration.eValue == 0)
		{
			this.induction = true;
		}
		else
		{
			this.induction = false;
		}
		TimerManager.setEndTime("accuTimer", this.accuDuration.eValue);
		TimerManager.resetTimer("accuTimer");
		TimerManager.resetTimer("playTime");
		this.userPaidForSaveMe = false;
		// Owning any SaveMe level gives one save per run; shields get as many charges as the
		// Shield shop level.
		if (Singleton<ShopManager>.instance.getShopItemStatus("SaveMe") != 0)
		{
			this.saveMes = 1;
		}
		else
		{
			this.saveMes = 0;
		}
		this.userPaidForSimplify = false;
		this.userPaidForShields = false;
		if (Singleton<ShopManager>.instance.getShopItemStatus("Shield") != 0)
		{
			this.shields = Singleton<ShopManager>.instance.getShopItemStatus("Shield");
		}
		else
		{
			this.shields = 0;
		}
		this.simplify = false;
		this.accuTimerLock = false;
		ObjectManager.getGameObject("accuReloading").SetActive(false);
		this.endSpeedLoss = 0f;
		ObjectManager.getGameObject("ingameHud").GetComponent<ActivationAction>().activateByIndex(Singleton<GameGlobalsInduction>.instance.unlockedWorlds);
		this.FeverHudWhite();
		// Fever needs 25 screw awards in the first world and 50 in later ones.
		if (Singleton<GameGlobalsInduction>.instance.unlockedWorlds == 0)
		{
			this.screwsNeedetForFeverMode = new SaveInt(25);
		}
		else
		{
			this.screwsNeedetForFeverMode = new SaveInt(50);
		}
		this.changeWorldIngameSpeedValueTransform.reset();
		this.feverLineColorTransform.reset();
	}

	/// <summary>
	/// Restores the neutral fever HUD: white bar at alpha 0.7, white knob and glow hidden.
	/// </summary>
	private void FeverHudWhite()
	{
		Color white = Color.white;
		white.a = 0.7f;
		this.feverHudSprite.gameObject.SendMessage("setColor", white, SendMessageOptions.DontRequireReceiver);
		this.feverLineKnobTex.gameObject.SendMessage("setColor", Color.white, SendMessageOptions.DontRequireReceiver);
		this.feverHudSpriteGlow.SetActive(false);
	}

	/// <summary>
	/// Fever HUD look, which also plays the fever label animation.
	/// </summary>
	private void FeverHudGreen()
	{
		Color color = this.feverHudBlue;
		color.a = 0.7f;
		this.feverHudSprite.gameObject.SendMessage("setColor", color);
		this.feverLineKnobTex.gameObject.SendMessage("setColor", this.feverHudBlue);
		this.feverHudSpriteGlow.SetActive(true);
		ObjectManager.getGameObject("ingameHud").GetComponent<FeverModeLabelAnim>().Execute();
	}

	/// <summary>
	/// Builds needed for the next checkpoint. The table index is saved checkpoints + run
	/// checkpoints − already added − 1, clamped to the table. For example, 3 saved and 1 reached
	/// give index 3, and 0 and 0 give −1, clamped to 0. Test values and the tutorial both force 1.
	/// </summary>
	private int GetBuildsPerCheckPoint()
	{
		if (Singleton<Preferences>.instance.useTestValues)
		{
			return 1;
		}
		int index = Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue - this.allreadyAddedCheckpoints;
		index--;
		index = Mathf.Clamp(index, 0, Singleton<GameGlobalsInduction>.instance.buildsNeedetForCheckpoint.Length - 1);
		int result = Singleton<GameGlobalsInduction>.instance.buildsNeedetForCheckpoint[index];
		if (this.IsTutorialOn())
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// The collider is disabled so a level trigger loads the next part only once. During a reload,
	/// everything under the mover is told to go dark.
	/// </summary>
	public void triggerEntered(object obj)
	{
		Collider collider = obj as Collider;
		if (!(collider.gameObject.tag == "procLevelTrigger"))
		{
			return;
		}
		collider.enabled = false;
		Singleton<ProcLevelManager>.instance.loadNextPart();
		if (this.reloadLock)
		{
			this.mainMover.BroadcastMessage("SetColor", "dark", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Starts rewinding the tutorial belt after a mistake. The target is the symbol's z plus 2,
	/// doubled in the Hold step; for example, z 3 gives 5, or 10 in Hold. Labels and counters are
	/// reset for the retry.
	/// </summary>
	private void TutorialScrollBack(float z, int line)
	{
		this.tutorialScrollBack = true;
		this.tutorialScrollBackStartVal = this.mainMover.gameObject.transform.localPosition.z;
		this.tutorialScrollBackLine = line;
		this.tutorialScrollBackTarget = z + 2f;
		if (this.IsTutorialOn() && Singleton<TutorialManager>.instance.GetTutorialStatus() == TutorialManager.TutStatus.Hold)
		{
			this.tutorialScrollBackTarget *= 2f;
		}
		Singleton<TutorialManager>.instance.HideAllLabels();
		Singleton<TutorialManager>.instance.ResetCounters();
	}

	/// <summary>
	/// Called when an object passes the out trigger unhandled. For action symbols it applies the
	/// miss penalty unless a reload, grace lock, world change or tutorial stop is active. It then
	/// counts the loss and notifies the object.
	/// </summary>
	public void TriggerOutEntered(object obj)
	{
		if (this.toucheLock)
		{
			return;
		}
		Collider collider = obj as Collider;
		if (collider.gameObject.name == "dontTouchMe")
		{
			return;
		}
		if (collider.gameObject.tag == "actionSymbol")
		{
			if (!this.reloadLock && !this.accuTimerLock && !this.worldChangeIngame && !this.tutorialStop)
			{
				if (GamePlayController.PlayerFailEvent != null)
				{
					GamePlayController.PlayerFailEvent();
				}
				// In the tutorial outside the Fever step a miss rewinds the belt instead, and
				// returns before lostElements and EnterOut. When the fail window is already active
				// it also returns early, so the loss is not counted.
				TouchSymbol touchSymbol = collider.gameObject.GetComponent<TouchSymbol>();
				if (touchSymbol != null)
				{
					if (this.IsTutorialOn() && Singleton<TutorialManager>.instance.GetTutorialStatus() != TutorialManager.TutStatus.Fever)
					{
						this.TutorialScrollBack(collider.gameObject.transform.position.z, touchSymbol.lPosInfo.myPosX);
						return;
					}
					// A locked touch symbol still raises PlayerFailEvent but gets no penalty.
					if (!touchSymbol.locked)
					{
						if (this.failTouchLock)
						{
							return;
						}
						this.failTouchLock = true;
						TimerManager.resetTimer("failTouchTimer");
						TimerManager.startTimer("failTouchTimer");
						this.LockElements(true, true, true);
					}
				}
				// Slide symbols follow the same rules as touch symbols, with the lock flags
				// checked again here.
				SlideSymbol slideSymbol = collider.gameObject.GetComponent<SlideSymbol>();
				if (slideSymbol != null && !this.accuTimerLock && !this.worldChangeIngame && !this.tutorialStop && !slideSymbol.locked)
				{
					if (this.IsTutorialOn() && Singleton<TutorialManager>.instance.GetTutorialStatus() != TutorialManager.TutStatus.Fever)
					{
						this.TutorialScrollBack(collider.gameObject.transform.position.z, slideSymbol.lPosInfo.myPosX);
						return;
					}
					if (this.failTouchLock)
					{
						return;
					}
					this.failTouchLock = true;
					TimerManager.resetTimer("failTouchTimer");
					TimerManager.startTimer("failTouchTimer");
					this.LockElements(true, true, true);
				}
			}
			this.lostElements++;
		}
		collider.gameObject.SendMessage("EnterOut", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Accumulates seconds held. EndGame converts the rounded total into one holdHold achievement
	/// count per second.
	/// </summary>
	public void AddHoldTime()
	{
		this.holdTime += Time.deltaTime;
	}

	/// <summary>
	/// Scores one successful action and returns true if it added at least one screw. It awards
	/// screws by type and fever state, advances pieces, coins and checkpoints one screw at a time,
	/// then grows the fever streak.
	/// </summary>
	public bool ElementSuccessfullyTouched(GameObject gO, actionElementType type)
	{
		bool result = false;
		// After the round has ended no scoring happens and no event is raised.
		if (this.end)
		{
			return false;
		}
		if (GamePlayController.ElementTouchedEvent != null)
		{
			GamePlayController.ElementTouchedEvent(type);
		}
		int line = 0;
		if (gO != null)
		{
			// The lane is detected from x within ±0.1 of −1, 0 or 1. Line −1, 0 or 1 offsets the
			// HUD screws and is passed to the tutorial.
			float x = gO.transform.position.x;
			if (x > -1.1f && x < -0.9f)
			{
				this.blinkRingLeft(true);
				line = -1;
			}
			if (x > -0.1f && x < 0.1f)
			{
				this.blinkRingMid(true);
			}
			if (x < 1.1f && x > 0.9f)
			{
				this.blinkRingRight(true);
				line = 1;
			}
		}
		if (this.IsTutorialOn())
		{
			Singleton<TutorialManager>.instance.SymbolTouched(type, line);
		}
		bool lastScrew = false;
		bool screwAdded = false;
		int screwCount = 0;
		if (type == actionElementType.TOUCH)
		{
			// Taps play rising sounds; the third tap resets the buffer and yields 3 screws, and in
			// fever mode every tap yields 3. One HUD screw is shown per tap either way.
			this.touchBuffer++;
			if (!this.feverMode)
			{
				if (this.touchBuffer == 1)
				{
					GlobalSoundManager.instance.playSound("blingC");
				}
				if (this.touchBuffer == 2)
				{
					GlobalSoundManager.instance.playSound("blingD");
				}
				if (this.touchBuffer == 3)
				{
					GlobalSoundManager.instance.playSound("blingE3");
				}
			}
			if (this.touchBuffer >= 3)
			{
				this.touchBuffer = 0;
				screwCount = 3;
			}
			if (this.feverMode)
			{
				this.touchBuffer = 0;
				screwCount = 3;
				GlobalSoundManager.instance.playSound("blingE3");
			}
			this.SpawnHudScrew(1, line);
		}
		if (type == actionElementType.HOLD)
		{
			if (this.feverMode)
			{
				screwCount = 6;
			}
			else
			{
				screwCount = 3;
			}
			// Hold and slide give 3 screws, or 6 in fever mode; the HUD shows half of that, with
			// integer division giving 1 or 3.
			this.SpawnHudScrew(screwCount / 2, line);
		}
		if (type == actionElementType.SLIDE)
		{
			if (this.feverMode)
			{
				screwCount = 6;
			}
			else
			{
				screwCount = 3;
			}
			this.SpawnHudScrew(screwCount / 2, line);
		}
		// The award is doubled in the tutorial and at saved checkpoints 1 or 2; for example, a
		// fever slide at checkpoint 2 gives 12 screws.
		if (this.IsTutorialOn())
		{
			screwCount *= 2;
		}
		else
		{
			if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue == 1)
			{
				screwCount *= 2;
			}
			if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue == 2)
			{
				screwCount *= 2;
			}
		}
		// Any real award outside fever replays the fever knob colour pulse that Update reads.
		if (screwCount >= 3 && !this.feverMode)
		{
			this.feverLineColorTransform.reset();
			this.feverLineColorTransform.startAutoUpdate(1);
		}
		// Each screw is processed on its own, so one call can complete a piece and reach a
		// checkpoint partway through the award.
		for (int i = 0; i < screwCount; i++)
		{
			if (i + 1 == screwCount)
			{
				lastScrew = true;
			}
			this.successfullyTouchedElements.eValue++;
			// thisBuild is the screw count within the current piece plus one. With 24 per piece
			// and no pieces, the 24th screw gives 24 + 1 = 25 > 24, which completes the piece; the
			// next value is 24 − 24 = 0.
			this.thisBuild = this.successfullyTouchedElements.eValue - this.piecesBuild.eValue * this.screwsPerPiece.eValue;
			this.thisBuild++;
			if (this.thisBuild > this.screwsPerPiece.eValue)
			{
				this.piecesBuild.eValue++;
				if (this.queue > 1)
				{
					this.queue--;
				}
				if (this.failuresThisBuild == 0)
				{
					this.perfectBuilds.eValue++;
					if (GamePlayController.BuildPieceCompleteEvent != null)
					{
						GamePlayController.BuildPieceCompleteEvent(Singleton<GameGlobalsInduction>.instance.unlockedWorlds, true);
					}
				}
				else
				{
					this.perfectBuilds.eValue = 0;
					if (GamePlayController.BuildPieceCompleteEvent != null)
					{
						GamePlayController.BuildPieceCompleteEvent(Singleton<GameGlobalsInduction>.instance.unlockedWorlds, false);
					}
				}
				this.failuresThisBuild = 0;
				// Coins are the world base, plus 50 at tool upgrade 5 or more, replaced in the
				// tutorial by 1500 (or 300 once the balance is 1500 or more), plus
				// AdditionalCoins, then times the ProductionLine factor and floored. For example,
				// (100 + 20) × 1.5 = 180.
				int coins = Singleton<GameGlobalsInduction>.instance.coinsForBuild[Singleton<GameGlobalsInduction>.instance.unlockedWorlds];
				if (Singleton<GameGlobalsInduction>.instance.GetToolItemUpgradeStatus() >= 5)
				{
					coins += 50;
				}
				if (this.IsTutorialOn())
				{
					if (Singleton<ResourceManager>.instance.getResourceValue("coin") < 1500)
					{
						coins = 1500;
					}
					else
					{
						coins = 300;
					}
				}
				coins += (int)Singleton<GameItemValues>.instance.gameItemValues["AdditionalCoins"].value[Singleton<GameGlobalsInduction>.instance.GetToolItemUpgradeStatus()];
				float scaledCoins = coins * Singleton<GameItemValues>.instance.gameItemValues["AdditionalCoinsProductionLine"].value[Singleton<ShopManager>.instance.getShopItemStatus("ProductionLine")];
				coins = Mathf.FloorToInt(scaledCoins);
				Singleton<ResourceManager>.instance.addResourceValue("coin", coins);
				this.coinsCollected += coins;
				Singleton<HudTextManager>.instance.SpawnHudText("plus", ObjectManager.getGameObject("hudTextPos"), "+" + coins, new Color(0.9013f, 0.596f, 0f));
				this.SpawnHudCoin();
				result = true;
				this.UpdateQueueGui();
			}
			else if (GamePlayController.ElementSuccessfullyTouchedEvent != null)
			{
				GamePlayController.ElementSuccessfullyTouchedEvent(type);
			}
			this.thisBuild = this.successfullyTouchedElements.eValue - this.piecesBuild.eValue * this.screwsPerPiece.eValue;
			int buildsSinceCheckpoint = this.piecesBuild.eValue - this.buildsToLastCheckpoint;
			// Checked after every screw, so SetDiff runs on every screw while the threshold is
			// met, even after checkpoints are capped.
			if (buildsSinceCheckpoint >= this.GetBuildsPerCheckPoint())
			{
				if (this.canReachCheckPoint)
				{
					// In the tutorial the checkpoint is reported only once and the method returns
					// at once, skipping the fever streak and AddNewBuildPiece.
					if (this.IsTutorialOn())
					{
						if (!this.tutorialCheckpointReched)
						{
							Singleton<TutorialManager>.instance.TutorialCheckPointReached();
						}
						this.tutorialCheckpointReched = true;
						this.FillCheckPointLabel(0);
						return false;
					}
					this.checkPointsReached.eValue++;
					this.buildsToLastCheckpoint = this.piecesBuild.eValue;
					base.StartCoroutine(this.CheckPointsReachedLabelRoutine());
					if (GamePlayController.CheckPointReachedEvent != null)
					{
						GamePlayController.CheckPointReachedEvent(Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue);
					}
					// Reaching 10 total checkpoints in world 0, or 20 in world 1, starts the
					// in-game world change. result is cleared so ChangeWorldIngame adds the next
					// build piece itself.
					if (Singleton<GameGlobalsInduction>.instance.unlockedWorlds == 0 && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue >= 10)
					{
						DebugManager.cBug(this, "WORLD 1 TO 2");
						this.worldChangeIngame = true;
						result = false;
						base.StartCoroutine(this.ChangeWorldIngame());
					}
					if (Singleton<GameGlobalsInduction>.instance.unlockedWorlds == 1 && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue >= 20)
					{
						DebugManager.cBug(this, "WORLD 2 TO 3");
						this.worldChangeIngame = true;
						result = false;
						base.StartCoroutine(this.ChangeWorldIngame());
					}
					// In world 2, 30 checkpoints is the cap: further checkpoints stop, and one
					// counted past 30 is taken back.
					if (Singleton<GameGlobalsInduction>.instance.unlockedWorlds == 2 && Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue >= 30)
					{
						this.canReachCheckPoint = false;
						if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue > 30)
						{
							this.checkPointsReached.eValue--;
						}
					}
					// A checkpoint opens a penalty window and auto-solves the symbols near the
					// player.
					this.failTouchLock = true;
					TimerManager.resetTimer("failTouchTimer");
					TimerManager.startTimer("failTouchTimer");
					base.StartCoroutine(this.SolveElementsRoutine());
				}
				this.SetDiff();
			}
			buildsSinceCheckpoint = this.piecesBuild.eValue - this.buildsToLastCheckpoint;
			this.FillCheckPointLabel(buildsSinceCheckpoint);
			if (lastScrew)
			{
				screwAdded = true;
			}
		}
		// The streak grows once per call that added screws, counted only in the tutorial's Fever
		// step and outside fever mode.
		if (screwAdded)
		{
			if (this.IsTutorialOn())
			{
				if (Singleton<TutorialManager>.instance.GetTutorialStatus() == TutorialManager.TutStatus.Fever && !this.feverMode)
				{
					this.screwsInARow.eValue += 1;
					if (this.screwsInARow.eValue >= this.screwsNeedetForFeverMode.eValue)
					{
						this.StartFeverMode();
					}
				}
			}
			else if (!this.feverMode)
			{
				this.screwsInARow.eValue += 1;
				if (this.screwsInARow.eValue >= this.screwsNeedetForFeverMode.eValue)
				{
					this.StartFeverMode();
				}
			}
		}
		// AddNewBuildPiece runs at most once per call, even if several pieces were completed.
		if (result)
		{
			this.AddNewBuildPiece();
		}
		return screwAdded;
	}

	/// <summary>
	/// Waits 2 s, then shows the checkpoint label and fades it over 2.5 s.
	/// </summary>
	private IEnumerator CheckPointsReachedLabelRoutine()
	{
		yield return new WaitForSeconds(2f);
		this.checkPointReachedLabel.GetComponent<UILabel>().alpha = 1f;
		this.checkPointReachedLabel.FadeOut(2.5f);
		yield break;
	}

	/// <summary>
	/// Completes every symbol within 4.5 units of LockSpherePos on the touch layer, one per frame.
	/// toucheLock blocks input and miss penalties meanwhile. The null check skips colliders
	/// destroyed during those frames.
	/// </summary>
	private IEnumerator SolveElementsRoutine()
	{
		this.toucheLock = true;
		yield return new WaitForSeconds(0.1f);
		Collider[] colliders = Physics.OverlapSphere(ObjectManager.getGameObject("LockSpherePos").transform.position, 4.5f, (int)this.touchLayerMask);
		foreach (Collider col in colliders)
		{
			if (col == null)
			{
				continue;
			}
			TouchSymbol ts = col.gameObject.GetComponent<TouchSymbol>();
			if (ts != null)
			{
				if (ts.dontTouchMe)
				{
					continue;
				}
				// Touch symbols, except "don't touch" ones, get the same messages as a finger
				// press plus AutoHold. Slide symbols are marked successful and scored here
				// directly.
				ts.SendMessage("OnFingerOnObject", SendMessageOptions.DontRequireReceiver);
				ts.SendMessage("AutoHold", SendMessageOptions.DontRequireReceiver);
			}
			SlideSymbol ss = col.gameObject.GetComponent<SlideSymbol>();
			if (ss != null)
			{
				ss.SendMessage("Success", SendMessageOptions.DontRequireReceiver);
				this.ElementSuccessfullyTouched(col.gameObject, actionElementType.SLIDE);
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		this.toucheLock = false;
		yield break;
	}

	private void SpawnHudScrew(int screws, int line)
	{
		base.StartCoroutine(this.SpawnHudScrewRoutine(screws, line));
	}

	/// <summary>
	/// Spawns HUD screws 0.2 s apart under coinRootPosition. Side lanes are offset by 120 units,
	/// jitter of −20 to 19.99 units is added on each axis, and each screw flies to the left or
	/// right point with even odds.
	/// </summary>
	private IEnumerator SpawnHudScrewRoutine(int screws, int line)
	{
		GameObject parent = ObjectManager.getGameObject("coinRootPosition");
		for (int i = 0; i < screws; i++)
		{
			GameObject newScrew = UnityEngine.Object.Instantiate(this.hudScrew) as GameObject;
			newScrew.transform.parent = parent.transform;
			Vector3 position = newScrew.transform.localPosition;
			if (line == -1)
			{
				position.x -= 120f;
			}
			if (line == 1)
			{
				position.x += 120f;
			}
			// Random.Range with int bounds excludes 2000, so dividing by 100 gives −20.00 to
			// 19.99.
			position.x += UnityEngine.Random.Range(-2000, 2000) / 100f;
			position.y += UnityEngine.Random.Range(-2000, 2000) / 100f;
			newScrew.transform.localPosition = position;
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				newScrew.GetComponent<UIWidgetMoveTo>().SetTarget("leftPoint");
			}
			else
			{
				newScrew.GetComponent<UIWidgetMoveTo>().SetTarget("rightPoint");
			}
			newScrew.transform.localScale = Vector3.one * 4f;
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForEndOfFrame();
		yield break;
	}

	/// <summary>
	/// Plays the register sounds and starts the coin animation.
	/// </summary>
	private void SpawnHudCoin()
	{
		base.StartCoroutine(this.SpawnHudCoinRoutine());
		GlobalSoundManager.instance.playSound("cashRegister");
		GlobalSoundManager.instance.playSound("cash");
	}

	/// <summary>
	/// Always spawns 10 HUD coins 0.15 s apart, whatever the amount earned.
	/// </summary>
	private IEnumerator SpawnHudCoinRoutine()
	{
		GameObject parent = ObjectManager.getGameObject("coinRootPosition");
		int counter = 0;
		while (counter < 10)
		{
			GameObject newCoin = UnityEngine.Object.Instantiate(this.hudCoin) as GameObject;
			newCoin.transform.parent = parent.transform;
			newCoin.transform.localScale = Vector3.one * 4f;
			yield return new WaitForSeconds(0.15f);
			counter++;
		}
		yield return new WaitForEndOfFrame();
		yield break;
	}

	/// <summary>
	/// Difficulty is total checkpoints − 1 − 10 × world, clamped to 0..9; for example, world 1 with
	/// 14 checkpoints gives 3. The tutorial always uses 0.
	/// </summary>
	private void SetDiff()
	{
		int diff = Singleton<GameGlobalsInduction>.instance.checkPoints.eValue + this.checkPointsReached.eValue;
		diff--;
		diff -= (int)(10f * Singleton<GameGlobalsInduction>.instance.unlockedWorlds);
		diff = Mathf.Clamp(diff, 0, 9);
		DebugManager.cBug(this, "SetDiff(): " + diff);
		if (this.IsTutorialOn())
		{
			diff = 0;
		}
		Singleton<ProcLevelManager>.instance.setDiffLevel(diff);
	}

	/// <summary>
	/// Shows "builds/needed". Once checkpoints are capped it shows needed/needed, and after the
	/// tutorial checkpoint "1/1".
	/// </summary>
	private void FillCheckPointLabel(int thisCheckpoint)
	{
		string text = thisCheckpoint + "/" + this.GetBuildsPerCheckPoint();
		if (!this.canReachCheckPoint)
		{
			text = this.GetBuildsPerCheckPoint() + "/" + this.GetBuildsPerCheckPoint();
		}
		if (this.tutorialCheckpointReched)
		{
			text = "1/1";
		}
		ObjectManager.getGameObject("label_checkPoints").GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// Holds one slide symbol waiting for a left swipe and restarts its expiry; a new registration
	/// replaces the old one. CalcSlides consumes it.
	/// </summary>
	public void RegisterForSlideL(GameObject gO)
	{
		DebugManager.cBug(this, "RegisterForSlide L - 1");
		this.slideL = gO;
		TimerManager.resetTimer("slideLTimer");
	}

	public void RegisterForSlideR(GameObject gO)
	{
		DebugManager.cBug(this, "RegisterForSlide R - 1");
		this.slideR = gO;
		TimerManager.resetTimer("slideRTimer");
	}

	/// <summary>
	/// Runs from FixedUpdate. A pending slide is dropped when its timer reaches full progress, 0.3
	/// s after registration.
	/// </summary>
	private void CheckSlideTimers()
	{
		if (this.slideL != null)
		{
			TimerManager.addFixedDeltaTime("slideLTimer");
			if (TimerManager.getTimeProgress("slideLTimer") >= 1f)
			{
				this.slideL = null;
				TimerManager.resetTimer("slideLTimer");
				TimerManager.stopTimer("slideLTimer");
			}
		}
		if (this.slideR != null)
		{
			TimerManager.addFixedDeltaTime("slideRTimer");
			if (TimerManager.getTimeProgress("slideRTimer") >= 1f)
			{
				this.slideR = null;
				TimerManager.resetTimer("slideRTimer");
				TimerManager.stopTimer("slideRTimer");
			}
		}
	}

	/// <summary>
	/// In PlayerControl it handles the tutorial rewind, play time, speed, the fever bar and input.
	/// During the countdown it keeps bought boosters shown as deactivated.
	/// </summary>
	private void Update()
	{
		GameGlobals.GameStatus gameStatus = Singleton<GameGlobals>.instance.getGameStatus();
		if (gameStatus == GameGlobals.GameStatus.PlayerControl)
		{
			if (!this.feverMode)
			{
				this.feverKnob.fadeByValue(this.feverLineColorTransform.getValueFromCurve());
			}
			// The rewind ends when the mover's z has grown by the target distance from where it
			// started. The line (Double step) or the hold plate (Hold step) is then rebuilt.
			if (this.tutorialScrollBack && this.mainMover.gameObject.transform.position.z - this.tutorialScrollBackStartVal >= Mathf.Abs(this.tutorialScrollBackTarget))
			{
				this.tutorialScrollBack = false;
				if (Singleton<TutorialManager>.instance.GetTutorialStatus() == TutorialManager.TutStatus.Double)
				{
					Singleton<ProcLevelManager>.instance.getPart(0).SendMessage("RebuildLine", this.tutorialScrollBackLine, SendMessageOptions.RequireReceiver);
				}
				if (Singleton<TutorialManager>.instance.GetTutorialStatus() == TutorialManager.TutStatus.Hold)
				{
					ObjectManager.getGameObject("procLevelManager").BroadcastMessage("RebuildPlateIfHold", SendMessageOptions.RequireReceiver);
				}
				Singleton<ProcLevelManager>.instance.gameObject.BroadcastMessage("ResetTutorialPositionCheck", SendMessageOptions.DontRequireReceiver);
			}
			// Play time excludes pauses.
			if (!Singleton<GameGlobals>.instance.isGamePause())
			{
				this.timePlayed += Time.deltaTime;
			}
			this.CalcSpeed();
			this.FillFeverLine();
			// Input is read only while no lock, end, world change, tutorial stop or rewind is
			// active; otherwise the slide manager's last position is cleared.
			if (this.tSlideManager.GetMultiScreenTouches() && !this.reloadLock && !this.toucheLock && !this.end && !this.worldChangeIngame && !this.tutorialStop && !this.tutorialScrollBack)
			{
				this.CalcTouches();
				this.CalcSlides();
			}
			else
			{
				this.tSlideManager.resetLastMousePosition();
			}
		}
		if (this.gameStart)
		{
			if (this.userPaidForSaveMe)
			{
				ObjectManager.getGameObject("booster_saveMe").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			}
			if (this.userPaidForSimplify)
			{
				ObjectManager.getGameObject("booster_simplify").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			}
			if (this.userPaidForShields)
			{
				ObjectManager.getGameObject("booster_shield").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Advances the booster countdown, then runs the fixed-step game timers while the player is in
	/// control.
	/// </summary>
	private void FixedUpdate()
	{
		if (TimerManager.getTimer("startTimer").activated && this.gameStart)
		{
			TimerManager.addFixedDeltaTime("startTimer");
			// When the countdown ends the booster menu closes, the belt starts, control passes to
			// the player, builds per checkpoint are recomputed and the start-speed curve plays.
			if (TimerManager.getTimeProgress("startTimer") == 1f)
			{
				this.gameStart = false;
				this.HideBooster();
				TimerManager.resetTimer("startTimer");
				TimerManager.stopTimer("startTimer");
				this.mainMover.activate();
				Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.PlayerControl);
				this.piecesPerCheckpoint = this.GetBuildsPerCheckPoint();
				if (GamePlayController.BoosterMenuFinishedEvent != null)
				{
					GamePlayController.BoosterMenuFinishedEvent(this.IsTutorialOn());
				}
				this.FeverHudWhite();
				ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Activate();
				this.startSpeedValueTransform.reset();
				this.startSpeedValueTransform.startAutoUpdate(1);
				this.canPauseGame = true;
				this.UpdateQueueGui();
			}
			else
			{
				// Timer time is in milliseconds. At 1.6 s, round(1.6) = 2 and the label shows 1;
				// from about 2.5 s it shows "Go!".
				int countdown = Mathf.RoundToInt(TimerManager.getTimer("startTimer").time / 1000f);
				countdown = 3 - countdown;
				if (countdown != 0)
				{
					ObjectManager.getGameObject("BoosterTimerLabel").GetComponent<UILabel>().text = countdown.ToString();
				}
				else
				{
					ObjectManager.getGameObject("BoosterTimerLabel").GetComponent<UILabel>().text = "Go!";
				}
			}
		}
		GameGlobals.GameStatus gameStatus = Singleton<GameGlobals>.instance.getGameStatus();
		if (gameStatus != GameGlobals.GameStatus.PlayerControl)
		{
			return;
		}
		this.CheckTimer();
		this.CheckSlideTimers();
		this.UpdateQueueGui();
	}

	/// <summary>
	/// Runs in each fixed step while the player is in control and advances the game timers.
	/// </summary>
	private void CheckTimer()
	{
		TimerManager.addFixedDeltaTime("playTime");
		// PlayedOneMinuteEvent fires after each 60 s of play, and the timer restarts.
		if (TimerManager.getTimeProgress("playTime") == 1f)
		{
			TimerManager.resetTimer("playTime");
			if (GamePlayController.PlayedOneMinuteEvent != null)
			{
				GamePlayController.PlayedOneMinuteEvent();
			}
		}
		if (this.failTouchLock)
		{
			TimerManager.addFixedDeltaTime("failTouchTimer");
			if (TimerManager.getTimeProgress("failTouchTimer") == 1f)
			{
				this.failTouchLock = false;
			}
		}
		if (this.feverMode)
		{
			TimerManager.addFixedDeltaTime("feverModeTimer");
			if (TimerManager.getTimeProgress("feverModeTimer") == 1f)
			{
				this.EndFeverMode();
			}
		}
		// The battery timer runs only outside induction, fever mode and the tutorial pause. When
		// full it starts a reload: input is locked, the camera focuses in, pause is disabled and
		// the mover's children get ReloadLock.
		if (!this.reloadLock)
		{
			if (!this.IsInduction() && !this.IsFeverMode() && !this.tutorialPause)
			{
				TimerManager.addFixedDeltaTime("accuTimer");
			}
			// accuLockSaveTimer ends the post-reload grace after 1 s.
			TimerManager.addFixedDeltaTime("accuLockSaveTimer");
			if (TimerManager.getTimeProgress("accuLockSaveTimer") >= 1f)
			{
				this.accuTimerLock = false;
				TimerManager.resetTimer("accuLockSaveTimer");
				TimerManager.stopTimer("accuLockSaveTimer");
			}
			if (TimerManager.getTimeProgress("accuTimer") == 1f)
			{
				TimerManager.resetTimer("reloadTimer");
				this.reloadLock = true;
				if (GamePlayController.ReloadingStartEvent != null)
				{
					GamePlayController.ReloadingStartEvent();
				}
				ObjectManager.getMonoBehaviour("tweenCamFocusIn").enabled = true;
				ObjectManager.getMonoBehaviour("tweenCamFocusOut").enabled = false;
				ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Deactivate();
				this.mainMover.BroadcastMessage("ReloadLock", SendMessageOptions.RequireReceiver);
				ObjectManager.getGameObject("accuReloading").SetActive(true);
			}
		}
		else
		{
			// The reload lasts the reloadTimer length, 5 s as created. At the end, input unlocks,
			// grace is granted, the battery timer restarts and nearby symbols are auto-solved.
			TimerManager.addFixedDeltaTime("reloadTimer");
			if (TimerManager.getTimeProgress("reloadTimer") == 1f)
			{
				TimerManager.stopTimer("reloadTimer");
				this.reloadLock = false;
				if (GamePlayController.ReloadingEndEvent != null)
				{
					GamePlayController.ReloadingEndEvent();
				}
				ObjectManager.getMonoBehaviour("tweenCamFocusIn").enabled = false;
				ObjectManager.getMonoBehaviour("tweenCamFocusOut").enabled = true;
				ObjectManager.getGameObject("accuReloading").SetActive(false);
				ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Activate();
				this.accuTimerLock = true;
				this.mainMover.BroadcastMessage("UnLock", SendMessageOptions.RequireReceiver);
				TimerManager.resetTimer("accuTimer");
				TimerManager.resetTimer("accuLockSaveTimer");
				base.StartCoroutine(this.SolveElementsRoutine());
			}
		}
		// Simplify ends when its timer completes; its length was set in UseSimplify.
		if (this.simplify)
		{
			TimerManager.addFixedDeltaTime("simplifyTimer");
			if (TimerManager.getTimeProgress("simplifyTimer") == 1f)
			{
				this.simplify = false;
				TimerManager.stopTimer("simplifyTimer");
				DebugManager.cBug(this, "Stop Simplify");
			}
		}
	}

	/// <summary>
	/// Starts fever mode: the fever timer restarts, unlocked parts turn green, the HUD switches to
	/// the fever look and a penalty window opens.
	/// </summary>
	public void StartFeverMode()
	{
		DebugManager.cBug(this, "StartFeverMode");
		this.feverMode = true;
		this.perfectBuilds.eValue = 0;
		TimerManager.resetTimer("feverModeTimer");
		ObjectManager.getGameObject("procLevelManager").BroadcastMessage("SetColorWhenUnlocked", "green", SendMessageOptions.DontRequireReceiver);
		if (GamePlayController.StartFeverModeEvent != null)
		{
			GamePlayController.StartFeverModeEvent();
		}
		this.FeverHudGreen();
		GlobalSoundManager.instance.playSound("feverMode");
		this.failTouchLock = true;
		TimerManager.resetTimer("failTouchTimer");
		TimerManager.startTimer("failTouchTimer");
	}

	/// <summary>
	/// Returns at once when fever mode is off, so LockElements can call it on every failure.
	/// </summary>
	private void EndFeverMode()
	{
		if (!this.feverMode)
		{
			return;
		}
		this.feverMode = false;
		this.failuresThisBuild = 10;
		this.perfectBuilds.eValue = 0;
		this.screwsInARow.eValue = 0;
		ObjectManager.getGameObject("procLevelManager").BroadcastMessage("SetColorWhenUnlocked", "normal", SendMessageOptions.DontRequireReceiver);
		if (GamePlayController.EndFeverModeEvent != null)
		{
			GamePlayController.EndFeverModeEvent();
		}
		this.FeverHudWhite();
	}

	private void AddNewBuildPiece()
	{
		UnityEngine.Debug.Log("AddNewBuildPiece()");
		if (GamePlayController.AddBuildPieceEvent != null)
		{
			GamePlayController.AddBuildPieceEvent();
		}
		this.UpdateQueueGui();
	}

	/// <summary>
	/// Plays three explosions 0.2–0.5 s apart. Ending: elements lock with no shield, haptics or
	/// timer changes, and EndGame follows 2 s later. Saved: SaveMeEvent fires, and after 1 s the
	/// queue display refreshes and pausing is allowed again.
	/// </summary>
	private IEnumerator QueueExplosion(bool end, int saveMeOut)
	{
		this.canPauseGame = false;
		if (end)
		{
			this.LockElements(false,false, false);
		}
		Singleton<SpecialSoundManager>.instance.StopRedSiren();
		ObjectManager.getGameObject("bigExplosion1").SendMessage("Explode");
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
		ObjectManager.getGameObject("bigExplosion2").SendMessage("Explode");
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
		ObjectManager.getGameObject("bigExplosion3").SendMessage("Explode");
		if (!end && GamePlayController.SaveMeEvent != null)
		{
			GamePlayController.SaveMeEvent(saveMeOut);
		}
		if (end)
		{
			yield return new WaitForSeconds(2f);
		}
		else
		{
			yield return new WaitForSeconds(1f);
		}
		if (end)
		{
			this.EndGame();
		}
		else
		{
			this.UpdateQueueGui();
			this.canPauseGame = true;
		}
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Works out this frame's belt speed and pushes it to the mover and the band texture. While the
	/// round is ending, speed decays from endSpeed by endSpeedLoss, which grows by 0.65 per second.
	/// While tutorialPause is set and the round is not ending, newSpeed stays 0 and the belt stops.
	/// </summary>
	private void CalcSpeed()
	{
		// newSpeed stays 0 unless one of the branches below sets it.
		SaveFloat newSpeed = new SaveFloat(0f);
		if (this.end)
		{
			// endSpeedLoss grows by 0.65 per second, so the belt stops about 1.54 s after the
			// round ends.
			this.endSpeedLoss += Time.deltaTime * 0.65f;
			newSpeed.eValue = this.endSpeed - this.endSpeed * this.endSpeedLoss;
			if (newSpeed.eValue <= 0f)
			{
				newSpeed.eValue = 0f;
			}
		}
		else if (!this.tutorialPause)
		{
			if (this.IsTutorialOn())
			{
				newSpeed.eValue = this.speed.eValue;
			}
			else
			{
				newSpeed.eValue = this.speed.eValue + this.speedGain.eValue * Time.deltaTime;
			}
		}
		// Only values below maxSpeed are committed. Once a computed speed reaches the cap, the
		// mover and band keep their last speeds.
		if (newSpeed.eValue < this.maxSpeed.eValue)
		{
			this.speed.eValue = newSpeed.eValue;
			SaveFloat moveSpeed = new SaveFloat(this.speed.eValue);
			// Three curves scale the effective speed: after failures, at the start and during a
			// world change.
			moveSpeed.eValue *= this.failSpeedValueTransform.getValueFromCurve();
			moveSpeed.eValue *= this.startSpeedValueTransform.getValueFromCurve();
			moveSpeed.eValue *= this.changeWorldIngameSpeedValueTransform.getValueFromCurve();
			if (this.tutorialScrollBack)
			{
				this.mainMover.speed = new SaveFloat(moveSpeed.eValue * -3f);
				// The band texture scrolls at speed / 1.5; during the rewind both run backwards at
				// three times speed.
				this.uvMove.speedY = moveSpeed.eValue / 1.5f * -3f;
			}
			else
			{
				this.mainMover.speed = new SaveFloat(moveSpeed.eValue);
				this.uvMove.speedY = moveSpeed.eValue / 1.5f;
			}
			// zMult is speed / start speed / 1.5, at least 1. For example, 6 / 3 / 1.5 = 1.33,
			// while 4 / 3 / 1.5 = 0.89 becomes 1.
			float zMult = this.speed.eValue / this.startSpeedBase;
			zMult /= 1.5f;
			if (zMult < 1f)
			{
				zMult = 1f;
			}
			GameGlobalsInduction.zMult = zMult;
		}
	}

	/// <summary>
	/// Raycasts each touch against the touch layer: a new touch sends OnFingerOnObject and a held
	/// or moving one sends OnFingerOnObjectHold. A new tap that misses every symbol but hits the
	/// ground counts as a failure, unless a reload or penalty window is active.
	/// </summary>
	private void CalcTouches()
	{
		this.lastFailTouches.Clear();
		if (this.toucheLock)
		{
			return;
		}
		foreach (Touch touch in Input.touches)
		{
			Ray ray = this.mainCam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, 1000000f, this.touchLayerMask.value))
			{
				if (touch.phase == TouchPhase.Began)
				{
					raycastHit.collider.gameObject.SendMessage("OnFingerOnObject", SendMessageOptions.DontRequireReceiver);
				}
				if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
				{
					raycastHit.collider.gameObject.SendMessage("OnFingerOnObjectHold", SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (touch.phase == TouchPhase.Began && !this.IsReloading() && !this.failTouchLock)
			{
				Ray groundRay = this.mainCam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
				RaycastHit groundHit;
				if (Physics.Raycast(groundRay, out groundHit, 1000000f, this.groundLayerMask.value))
				{
					this.FailTouche(touch, false);
				}
			}
		}
	}

	/// <summary>
	/// Handles a failed tap. Outside the tutorial's Fever step it raises PlayerFailEvent and spawns
	/// hit particles. Only a failure that opens a new penalty window lets LockElements raise the
	/// queue; later ones still vibrate and break the streak. With noTouch true no particle position
	/// is recorded.
	/// </summary>
	public void FailTouche(Touch touch, bool noTouch)
	{
		if (this.IsTutorialOn() && Singleton<TutorialManager>.instance.GetTutorialStatus() != TutorialManager.TutStatus.Fever)
		{
			return;
		}
		bool lockStarted = false;
		if (GamePlayController.PlayerFailEvent != null)
		{
			GamePlayController.PlayerFailEvent();
		}
		if (!this.failTouchLock)
		{
			this.failTouchLock = true;
			TimerManager.resetTimer("failTouchTimer");
			TimerManager.startTimer("failTouchTimer");
			lockStarted = true;
		}
		if (!noTouch)
		{
			this.lastFailTouches.Add(touch);
		}
		this.CreateTouchFailParticles();
		this.LockElements(true, true, lockStarted);
	}

	/// <summary>
	/// A negative horizontal swipe completes the pending left slide and a positive one the pending
	/// right slide. Each is scored at its symbol's HUD position and then cleared with its timer.
	/// </summary>
	private void CalcSlides()
	{
		foreach (Touch touch in Input.touches)
		{
			this.tSlideManager.DetermineSlide(touch.fingerId);
			Vector2 slide = this.tSlideManager.DetermineSlide(touch.fingerId);
			if (slide.x < 0f && this.slideL != null)
			{
				this.slideL.SendMessage("Success", SendMessageOptions.DontRequireReceiver);
				this.ElementSuccessfullyTouched(this.slideL.GetComponent<SlideSymbol>().hudTextPosLeft, actionElementType.SLIDE);
				this.slideL = null;
				TimerManager.resetTimer("slideLTimer");
				TimerManager.stopTimer("slideLTimer");
				this.tSlideManager.resetLastMousePosition();
			}
			if (slide.x > 0f && this.slideR != null)
			{
				this.slideR.SendMessage("Success", SendMessageOptions.RequireReceiver);
				this.ElementSuccessfullyTouched(this.slideR.GetComponent<SlideSymbol>().hudTextPosRight, actionElementType.SLIDE);
				this.slideR = null;
				TimerManager.resetTimer("slideRTimer");
				TimerManager.stopTimer("slideRTimer");
				this.tSlideManager.resetLastMousePosition();
			}
		}
	}

	private void CreateTouchFailParticles()
	{
		foreach (Touch touch in this.lastFailTouches)
		{
			Ray ray = this.mainCam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, 1000000f, this.groundLayerMask.value))
			{
				Vector3 point = raycastHit.point;
				// The effect is placed 1.6 units back along the ray from the ground hit, toward
				// the camera.
				point -= ray.direction.normalized * 1.6f;
				Singleton<InductionObjectPool>.instance.ShowPoolObject("hitParticles", point);
			}
		}
	}

	/// <summary>
	/// Applies a failure penalty. A bought shield with charges left absorbs it: nearby symbols
	/// (radius 3.5) get StartShield and the battery grace is granted. Otherwise the streak breaks,
	/// and haptic failures vibrate, count toward the build, end fever, wiggle the camera and clear
	/// the tap buffer.
	/// </summary>
	public void LockElements(bool canUseShield, bool haptic, bool manipulateTimers)
	{
		Collider[] nearbyColliders = Physics.OverlapSphere(ObjectManager.getGameObject("LockSpherePos").transform.position, 3.5f, this.touchLayerMask.value);
		if (canUseShield && this.userPaidForShields && this.shields != 0)
		{
			this.shields--;
			foreach (Collider collider in nearbyColliders)
			{
				collider.gameObject.SendMessage("StartShield", SendMessageOptions.DontRequireReceiver);
			}
			this.accuTimerLock = true;
			TimerManager.resetTimer("accuTimer");
			TimerManager.resetTimer("accuLockSaveTimer");
			if (haptic)
			{
				Handheld.Vibrate();
			}
		}
		else
		{
			this.screwsInARow.eValue = 0;
			if (haptic)
			{
				Handheld.Vibrate();
				GlobalSoundManager.instance.playSound("touchFailed");
				if (!this.feverMode)
				{
					this.failuresThisBuild++;
				}
				this.EndFeverMode();
				this.WiggleCam();
				this.touchBuffer = 0;
			}
			// A bought simplify is used automatically on the first unshielded failure.
			if (this.userPaidForSimplify)
			{
				this.UseSimplify();
			}
			// Timer penalties raise the queue. In the tutorial Fever step before fever is reached,
			// any failure restarts that step. Past 3, the tutorial restarts, a save-me lowers the
			// queue by its shop level (level 2 turns 4 into 2), or the round ends.
			if (manipulateTimers)
			{
				int saved = 0;
				this.queue++;
				this.UpdateQueueGui();
				if (this.IsTutorialOn() && Singleton<TutorialManager>.instance.GetTutorialStatus() == TutorialManager.TutStatus.Fever && !Singleton<TutorialManager>.instance.FeverModeReached())
				{
					this.TutorialStopGame(true);
				}
				else if (this.queue > 3)
				{
					if (this.IsTutorialOn() && Singleton<TutorialManager>.instance.GetTutorialStatus() == TutorialManager.TutStatus.Fever && Singleton<TutorialManager>.instance.FeverModeReached())
					{
						this.TutorialStopGame(true);
					}
					else if (this.userPaidForSaveMe && this.saveMes != 0)
					{
						this.saveMes--;
						saved = Singleton<ShopManager>.instance.getShopItemStatus("SaveMe");
						this.queue -= saved;
						ObjectManager.getGameObject("label_saveMe").GetComponent<UILabel>().text = this.saveMes.ToString();
						ObjectManager.getGameObject("savedLabel").SetActive(true);
						ObjectManager.getGameObject("savedLabel").GetComponent<UILabel>().alpha = 1f;
						ObjectManager.getGameObject("savedLabel").FadeOut(2f);
						base.StartCoroutine(this.QueueExplosion(false, saved));
					}
					else
					{
						base.StartCoroutine(this.QueueExplosion(true, 0));
						this.end = true;
						this.endSpeed = this.speed.eValue;
					}
				}
				// Every penalised failure also adds 7.5 s to the battery timer and half of
				// queueTimer's length; for example, 130 s gives 65 s.
				this.ManipulateTime("accuTimer", 7.5f);
				this.ManipulateTimePercent("queueTimer", 50f);
				if (!this.IsReloading() || !this.reloadLock)
				{
					this.screwsInARow.eValue = 0;
				}
			}
		}
	}

	/// <summary>
	/// Single use, since the paid flag is cleared. The duration comes from the SimplifyTime table
	/// at the Simplify shop level.
	/// </summary>
	public void UseSimplify()
	{
		this.userPaidForSimplify = false;
		this.simplify = true;
		TimerManager.setEndTime("simplifyTimer", Singleton<GameItemValues>.instance.gameItemValues["SimplifyTime"].value[Singleton<ShopManager>.instance.getShopItemStatus("Simplify")]);
		TimerManager.resetTimer("simplifyTimer");
	}

	/// <summary>
	/// Called every fixed step, so level changes are detected through lastQueue and sounds play
	/// only on a change. At 1 the fog is normal and all three battery bars are full. At 2 the fog
	/// is orange, the lights are on and two bars are half full. At 3 the fog is red, the halos and
	/// siren are on and one bar is empty.
	/// </summary>
	public void UpdateQueueGui()
	{
		int clampedQueue = Mathf.Clamp(this.queue, 1, 3);
		switch (clampedQueue)
		{
		case 1:
			Singleton<FogManager>.instance.SetFog("normal");
			ObjectManager.getGameObject("warningLights").BroadcastMessage("deactivate");
			ObjectManager.getGameObject("warningLights").BroadcastMessage("setByIndex", 0, SendMessageOptions.DontRequireReceiver);
			ObjectManager.getGameObject("haloLight1").SetActive(false);
			ObjectManager.getGameObject("haloLight2").SetActive(false);
			Singleton<SpecialSoundManager>.instance.StopRedSiren();
			if (clampedQueue != this.lastQueue)
			{
				GlobalSoundManager.instance.playSound("sirenOff");
			}
			ObjectManager.getGameObject("accuFg1").SetActive(true);
			ObjectManager.getGameObject("accuFg2").SetActive(true);
			ObjectManager.getGameObject("accuFg3").SetActive(true);
			ObjectManager.getGameObject("accuFg1").GetComponent<ColorManager>().fadeByValue(1f);
			ObjectManager.getGameObject("accuFg2").GetComponent<ColorManager>().fadeByValue(1f);
			ObjectManager.getGameObject("accuFg3").GetComponent<ColorManager>().fadeByValue(1f);
			break;
		case 2:
			Singleton<FogManager>.instance.SetFog("orange");
			ObjectManager.getGameObject("warningLights").BroadcastMessage("activate");
			ObjectManager.getGameObject("warningLights").BroadcastMessage("setByIndex", 1);
			ObjectManager.getGameObject("haloLight1").SetActive(false);
			ObjectManager.getGameObject("haloLight2").SetActive(false);
			Singleton<SpecialSoundManager>.instance.StopRedSiren();
			if (clampedQueue != this.lastQueue)
			{
				GlobalSoundManager.instance.playSound("sirenOrange");
			}
			ObjectManager.getGameObject("accuFg1").SetActive(true);
			ObjectManager.getGameObject("accuFg2").SetActive(true);
			ObjectManager.getGameObject("accuFg3").SetActive(false);
			ObjectManager.getGameObject("accuFg1").GetComponent<ColorManager>().fadeByValue(0.5f);
			ObjectManager.getGameObject("accuFg2").GetComponent<ColorManager>().fadeByValue(0.5f);
			break;
		case 3:
			Singleton<FogManager>.instance.SetFog("red");
			ObjectManager.getGameObject("warningLights").BroadcastMessage("setByIndex", 2);
			ObjectManager.getGameObject("haloLight1").SetActive(true);
			ObjectManager.getGameObject("haloLight2").SetActive(true);
			if (clampedQueue != this.lastQueue)
			{
				Singleton<SpecialSoundManager>.instance.PlayRedSiren();
			}
			ObjectManager.getGameObject("accuFg1").SetActive(true);
			ObjectManager.getGameObject("accuFg2").SetActive(false);
			ObjectManager.getGameObject("accuFg3").SetActive(false);
			ObjectManager.getGameObject("accuFg1").GetComponent<ColorManager>().fadeByValue(0f);
			break;
		}
		this.lastQueue = clampedQueue;
	}

	/// <summary>
	/// Finishes the round: effects are reset and the score screen is opened. Run checkpoints, minus
	/// those added during a world change, plus screws and builds are committed to saved progress
	/// and saved.
	/// </summary>
	public void EndGame()
	{
		DebugManager.cBug(this, "EndGame()");
		Singleton<RateManager>.instance.levelEnd();
		this.FeverHudWhite();
		Singleton<GameGlobals>.instance.fireGameEndEvent();
		Singleton<FogManager>.instance.SetFog("normal");
		Singleton<SpecialSoundManager>.instance.StopRedSiren();
		Singleton<SpecialSoundManager>.instance.PlayIntroMusic();
		ObjectManager.getGameObject("warningLights").BroadcastMessage("deactivate");
		ObjectManager.getGameObject("warningLights").BroadcastMessage("setByIndex", int.Parse("0"));
		ObjectManager.getGameObject("haloLight1").SetActive(false);
		ObjectManager.getGameObject("haloLight2").SetActive(false);
		Singleton<AchievementManager>.instance.addCount("playGames1");
		// One holdHold count is added per rounded second held.
		int holdSeconds = Mathf.RoundToInt(this.holdTime);
		for (int i = 0; i < holdSeconds; i++)
		{
			Singleton<AchievementManager>.instance.addCount("holdHold");
		}
		Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.End);
		this.mainMover.deactivate();
		this.uvMove.speedY = 0f;
		this.guiStateMachine.SendEvent("scoreScreenEvent");
		Singleton<GameGlobalsInduction>.instance.checkPoints.eValue += this.checkPointsReached.eValue - this.allreadyAddedCheckpoints;
		Singleton<GameGlobalsInduction>.instance.screws.eValue += this.successfullyTouchedElements.eValue;
		Singleton<GameGlobalsInduction>.instance.builds.eValue += this.piecesBuild.eValue;
		Singleton<GameGlobalsInduction>.instance.SaveGame();
		Singleton<ResourceManager>.instance.saveResources();
		if (Singleton<GameGlobalsInduction>.instance.checkPoints.eValue >= 30)
		{
			EventTracker.LogEvent("GameFinished");
		}
		Singleton<GameGlobalsInduction>.instance.RenewFriendsData();
		this.canPauseGame = true;
	}

	/// <summary>
	/// Score is (screws + 100 × pieces) × saved checkpoints, with 0 treated as 1. Screws are
	/// successful elements divided by touchesPerAnimationScrew using integer division, so that
	/// value must not be 0. For example, 240 / 3 = 80 screws, 10 pieces and 5 checkpoints give
	/// 5400.
	/// </summary>
	public void StartScoreScreen()
	{
		int multiplier = Singleton<GameGlobalsInduction>.instance.checkPoints.eValue;
		if (multiplier == 0)
		{
			multiplier = 1;
		}
		int screws = this.successfullyTouchedElements.eValue / this.touchesPerAnimationScrew;
		int score = (screws + this.piecesBuild.eValue * 100) * multiplier;
		this.scoreScreen.StartScoreScreen(screws, this.piecesBuild.eValue, Singleton<GameGlobalsInduction>.instance.checkPoints.eValue, score, this.coinsCollected, (int)this.timePlayed);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("checkPoint", Singleton<GameGlobalsInduction>.instance.checkPoints.eValue.ToString());
		dictionary.Add("checkPointsReached", this.checkPointsReached.eValue.ToString());
		dictionary.Add("screws", screws.ToString());
		dictionary.Add("builds", this.piecesBuild.eValue.ToString());
		dictionary.Add("score", score.ToString());
		dictionary.Add("coinsCollected", this.coinsCollected.ToString());
		dictionary.Add("coinsTotal", Singleton<ResourceManager>.instance.getResourceValue("coin").ToString());
		dictionary.Add("world", Singleton<GameGlobalsInduction>.instance.unlockedWorlds.ToString());
		dictionary.Add("timePlayed", ((int)this.timePlayed).ToString());
		UnityEngine.Debug.Log("timePlayed: " + this.timePlayed);
		EventTracker.LogEvent("GameEnd", dictionary);
		if (GamePlayController.GameEndEvent != null)
		{
			GamePlayController.GameEndEvent();
		}
	}

	public float GetSpeed()
	{
		return this.speed.eValue;
	}

	public bool IsReloading()
	{
		return this.reloadLock;
	}

	/// <summary>
	/// Timer time is in milliseconds, so 7.5 s adds 7500.
	/// </summary>
	private void ManipulateTime(string timer, float addTimeSeconds)
	{
		int time = TimerManager.getTimer(timer).time;
		time += (int)(addTimeSeconds * 1000f);
		TimerManager.setTimeMilliSeconds(timer, time);
	}

	/// <summary>
	/// Adds a percentage of the timer's end time; for example, 50 % of 130000 ms adds 65000.
	/// </summary>
	private void ManipulateTimePercent(string timer, float percent)
	{
		int time = TimerManager.getTimer(timer).time;
		int endTime = TimerManager.getTimer(timer).endTime;
		int addTime = (int)(endTime / 100f * percent);
		time += addTime;
		TimerManager.setTimeMilliSeconds(timer, time);
	}

	public bool IsFeverMode()
	{
		return this.feverMode;
	}

	/// <summary>
	/// Eases the bar toward the streak ratio (or 1 in fever mode) at a rate of 3 per second. From 0
	/// toward 0.5 at 60 fps, the first frame adds about 0.025. The knob is mapped from 0..1 to x
	/// −191..191.
	/// </summary>
	private void FillFeverLine()
	{
		float target = 0f;
		if (this.feverMode)
		{
			target = 1f;
		}
		else
		{
			target = (float)this.screwsInARow.eValue / (float)this.screwsNeedetForFeverMode.eValue;
		}
		if (target > this.feverLineValue)
		{
			this.feverLineValue += (target - this.feverLineValue) * Time.deltaTime * 3f;
		}
		else
		{
			this.feverLineValue -= (this.feverLineValue - target) * Time.deltaTime * 3f;
		}
		Vector3 localPosition = this.feverLineKnob.transform.localPosition;
		localPosition.x = hlpManager.valueMapper.rangeMapper(this.feverLineValue, 0f, 1f, -191f, 191f);
		this.feverLineKnob.transform.localPosition = localPosition;
		this.feverHudSprite.fillAmount = this.feverLineValue;
	}

	/// <summary>
	/// Touching a forbidden symbol breaks the streak and shows hit particles. Outside the tutorial
	/// it is penalised like a failure unless a penalty window is active; in the tutorial the belt
	/// rewinds 2 units.
	/// </summary>
	public void TouchedAnDontTouchMe(Transform symbol)
	{
		DebugManager.cBug(this, "Dont Touch me!");
		this.screwsInARow.eValue = 0;
		Singleton<InductionObjectPool>.instance.ShowPoolObject("hitParticles", symbol.position);
		if (!this.IsTutorialOn())
		{
			if (!this.failTouchLock)
			{
				this.LockElements(false, true, true);
			}
		}
		else
		{
			this.TutorialScrollBack(0f, 0);
		}
	}

	/// <summary>
	/// Marks a symbol reaching the tapping line: the lane ring is pulsed without scaling. In the
	/// tutorial, the manager is told the type, the lane and whether it is the forbidden object.
	/// </summary>
	public void SymbolArrivedAtTappingPosition(GameObject gO, actionElementType type)
	{
		int line = 0;
		if (gO != null)
		{
			float x = gO.transform.position.x;
			if (x > -1.1f && x < -0.9f)
			{
				this.blinkRingLeft(false);
				line = -1;
			}
			if (x > -0.1f && x < 0.1f)
			{
				this.blinkRingMid(false);
			}
			if (x < 1.1f && x > 0.9f)
			{
				this.blinkRingRight(false);
				line = 1;
			}
		}
		if (this.IsTutorialOn())
		{
			DebugManager.cBug(this, "SymbolArrivedAtTappingPosition");
			bool tutNeeded = false;
			if (gO != null && gO.name == "dontTouchMe")
			{
				tutNeeded = true;
			}
			Singleton<TutorialManager>.instance.SymbolCumming(type, line, tutNeeded);
		}
	}

	public void TutorialEnd()
	{
		ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Deactivate();
		base.StartCoroutine(this.RestartGameAfterTut());
	}

	/// <summary>
	/// resetVarsFromTutor stops ResetGameVars and the next GameStart from restarting music. The GUI
	/// restart event follows 0.5 s later.
	/// </summary>
	private IEnumerator RestartGameAfterTut()
	{
		this.resetVarsFromTutor = true;
		this.ResetGameVars();
		yield return new WaitForSeconds(0.5f);
		this.guiStateMachine.SendEvent("restartGameEvent");
		yield break;
	}

	/// <summary>
	/// Resumes from a tutorial pause at the speed stored before it and reports the hold to the
	/// tutorial.
	/// </summary>
	public void EnterHold()
	{
		if (!this.IsTutorialOn())
		{
			return;
		}
		if (this.tutorialPause)
		{
			DebugManager.cBug(this, "EnterHold");
			this.tutorialPause = false;
			this.speed.eValue = this.speedBeforeTutPause;
			Singleton<TutorialManager>.instance.SymbolTouched(actionElementType.HOLD, 0);
		}
	}

	/// <summary>
	/// Changes world without leaving the round. The belt slows, the world index goes up, and run
	/// checkpoints are saved and recorded as already added. Nearby symbols are auto-solved after 1
	/// s, the new-world animation plays 3 s later, and after 3 more seconds the level and parts are
	/// rebuilt at the origin. One second after that, play resumes and the speed curve reverses.
	/// </summary>
	private IEnumerator ChangeWorldIngame()
	{
		this.canPauseGame = false;
		ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Deactivate();
		this.changeWorldIngameSpeedValueTransform.reset();
		this.changeWorldIngameSpeedValueTransform.startAutoUpdate(1);
		Singleton<GameGlobalsInduction>.instance.unlockedWorlds++;
		Singleton<GameGlobalsInduction>.instance.checkPoints.eValue += this.checkPointsReached.eValue;
		Singleton<GameGlobalsInduction>.instance.SaveGame();
		this.allreadyAddedCheckpoints = this.checkPointsReached.eValue;
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(this.SolveElementsRoutine());
		yield return new WaitForSeconds(3f);
		DebugManager.cBug(this, "ChangeWorldIngame");
		ObjectManager.getGameObject("ingameHud").GetComponent<NewWorldReachedAnim>().Execute();
		yield return new WaitForSeconds(3f);
		this.SpawnLevel();
		Singleton<BuildManager>.instance.LoadModels();
		ObjectManager.getGameObject("ingameHud").GetComponent<ActivationAction>().activateByIndex(Singleton<GameGlobalsInduction>.instance.unlockedWorlds);
		Singleton<ProcLevelManager>.instance.resetObject();
		this.mainMover.gameObject.transform.position = Vector3.zero;
		Singleton<LevelDataManager>.instance.GameStart(Singleton<GameGlobalsInduction>.instance.unlockedWorlds + 1, Singleton<GameGlobalsInduction>.instance.checkPoints.eValue, false);
		Singleton<ProcLevelManager>.instance.setSelectMode(CustomDataType.SelectMode.theRun);
		this.SetDiff();
		Singleton<ProcLevelManager>.instance.setSection(0);
		Singleton<ProcLevelManager>.instance.loadStartPart();
		Singleton<ProcLevelManager>.instance.loadInitialParts();
		yield return new WaitForSeconds(1f);
		this.worldChangeIngame = false;
		this.AddNewBuildPiece();
		this.changeWorldIngameSpeedValueTransform.reset();
		this.changeWorldIngameSpeedValueTransform.startAutoUpdate(-1);
		yield return new WaitForEndOfFrame();
		this.canPauseGame = true;
		ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Activate();
		yield break;
	}

	/// <summary>
	/// Stops tutorial input at once. With restart true the build is ended, and about 2 s later the
	/// round restarts at difficulty 1.
	/// </summary>
	public void TutorialStopGame(bool restart)
	{
		this.tutorialStop = true;
		if (restart)
		{
			Singleton<BuildManager>.instance.GameEnd();
		}
		base.StartCoroutine(this.TutorialStopGameRoutine(restart));
	}

	private IEnumerator TutorialStopGameRoutine(bool restart)
	{
		this.canPauseGame = false;
		ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Deactivate();
		this.changeWorldIngameSpeedValueTransform.reset();
		this.changeWorldIngameSpeedValueTransform.startAutoUpdate(1);
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(this.SolveElementsRoutine());
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1f);
		if (restart)
		{
			this.TutorialStartGame(1);
		}
		yield break;
	}

	public void TutorialStartGame(int diff)
	{
		base.StartCoroutine(this.TutorialStartGameRoutine(diff));
	}

	/// <summary>
	/// Rebuilds a tutorial round in place at the given difficulty, then runs the speed curves back
	/// up and sets the fever threshold to 9.
	/// </summary>
	private IEnumerator TutorialStartGameRoutine(int diff)
	{
		Singleton<ProcLevelManager>.instance.resetObject();
		this.SetStartParameters();
		this.mainMover.gameObject.transform.position = Vector3.zero;
		Singleton<LevelDataManager>.instance.GameStart(4, Singleton<GameGlobalsInduction>.instance.checkPoints.eValue, false);
		Singleton<BuildManager>.instance.GameStart(1, 0, false);
		Singleton<BuildManager>.instance.BoosterMenuFinished(false);
		Singleton<ProcLevelManager>.instance.setSelectMode(CustomDataType.SelectMode.theRun);
		Singleton<ProcLevelManager>.instance.setDiffLevel(diff);
		Singleton<ProcLevelManager>.instance.setSection(0);
		Singleton<ProcLevelManager>.instance.loadStartPart();
		Singleton<ProcLevelManager>.instance.loadInitialParts();
		Singleton<TutorialManager>.instance.ResetCounters();
		yield return new WaitForEndOfFrame();
		this.changeWorldIngameSpeedValueTransform.reset();
		this.changeWorldIngameSpeedValueTransform.startAutoUpdate(-1);
		this.startSpeedValueTransform.reset();
		this.startSpeedValueTransform.startAutoUpdate(1);
		this.tutorialStop = false;
		ObjectManager.getGameObject("buttonPause").GetComponent<cButton>().Activate();
		this.screwsNeedetForFeverMode = new SaveInt(9);
		yield break;
	}

	public void TutorialEndGame()
	{
		this.EndGame();
	}

	/// <summary>
	/// Unity passes false when the app resumes, so the game pauses itself on return, but only while
	/// the player is in control and pausing is allowed.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (!pause && Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.PlayerControl && this.canPauseGame)
		{
			this.SetToPause();
			this.guiStateMachine.SendEvent("pauseEvent");
		}
	}

	/// <summary>
	/// Costs are read from the cost tables at the owned shop levels and every booster is activated.
	/// After a frame, ShowBoosterDelayed deactivates the ones not owned, already bought or not
	/// affordable.
	/// </summary>
	private void ShowBooster()
	{
		this.shieldCost = this.ShieldCost[Singleton<ShopManager>.instance.getShopItemStatus("Shield")];
		this.simplifyCost = this.SimplifyCost[Singleton<ShopManager>.instance.getShopItemStatus("Simplify")];
		this.savemeCost = this.SavemeCost[Singleton<ShopManager>.instance.getShopItemStatus("SaveMe")];
		this.boosters = 0;
		ObjectManager.getGameObject("check_saveMe").SetActive(false);
		ObjectManager.getGameObject("check_simplify").SetActive(false);
		ObjectManager.getGameObject("check_shield").SetActive(false);
		ObjectManager.getGameObject("BoosterTimerLabel").GetComponent<UILabel>().text = "3";
		ObjectManager.getGameObject("costLabel_saveMe").GetComponent<UILabel>().text = this.savemeCost.ToString();
		ObjectManager.getGameObject("costLabel_simplify").GetComponent<UILabel>().text = this.simplifyCost.ToString();
		ObjectManager.getGameObject("costLabel_shield").GetComponent<UILabel>().text = this.shieldCost.ToString();
		ObjectManager.getGameObject("booster_saveMe").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		ObjectManager.getGameObject("booster_simplify").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		ObjectManager.getGameObject("booster_shield").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		base.StartCoroutine(this.ShowBoosterDelayed());
	}

	private IEnumerator ShowBoosterDelayed()
	{
		yield return new WaitForEndOfFrame();
		if (Singleton<ShopManager>.instance.getShopItemStatus("SaveMe") == 0 || this.userPaidForSaveMe)
		{
			ObjectManager.getGameObject("booster_saveMe").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		}
		else if (Singleton<ResourceManager>.instance.getResourceValue("coin") >= this.savemeCost)
		{
			ObjectManager.getGameObject("booster_saveMe").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			ObjectManager.getGameObject("booster_saveMe").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		}
		if (Singleton<ShopManager>.instance.getShopItemStatus("Simplify") == 0 || this.userPaidForSimplify)
		{
			ObjectManager.getGameObject("booster_simplify").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		}
		else if (Singleton<ResourceManager>.instance.getResourceValue("coin") >= this.simplifyCost)
		{
			ObjectManager.getGameObject("booster_simplify").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			ObjectManager.getGameObject("booster_simplify").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		}
		if (Singleton<ShopManager>.instance.getShopItemStatus("Shield") == 0 || this.userPaidForShields)
		{
			ObjectManager.getGameObject("booster_shield").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		}
		else if (Singleton<ResourceManager>.instance.getResourceValue("coin") >= this.shieldCost)
		{
			ObjectManager.getGameObject("booster_shield").SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			ObjectManager.getGameObject("booster_shield").SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		}
		yield break;
	}

	/// <summary>
	/// Buying all three boosters in one run earns an achievement count.
	/// </summary>
	private void HideBooster()
	{
		DebugManager.cBug(this, "HideBooster");
		if (this.boosters == 3)
		{
			Singleton<AchievementManager>.instance.addCount("buyAllBoostersInRun");
		}
		this.guiStateMachine.SendEvent("boosterViewFinishedEvent");
	}

	/// <summary>
	/// Each booster can be bought once per round; coins are taken and saved at once, then the
	/// buttons refresh.
	/// </summary>
	public void BoosterClicked(string booster)
	{
		DebugManager.cBug(this, "BoosterClicked(string " + booster + ")");
		if (booster == "saveMe")
		{
			if (this.userPaidForSaveMe)
			{
				return;
			}
			DebugManager.cBug(this, "BoosterSaveMe");
			Singleton<ResourceManager>.instance.subResourceValue("coin", this.savemeCost);
			Singleton<ResourceManager>.instance.saveResources();
			this.userPaidForSaveMe = true;
			ObjectManager.getGameObject("check_saveMe").SetActive(true);
			ObjectManager.getGameObject("label_saveMe").GetComponent<UILabel>().text = this.saveMes.ToString();
			this.boosters++;
			base.StartCoroutine(this.ShowBoosterDelayed());
		}
		else if (booster == "simplify")
		{
			if (this.userPaidForSimplify)
			{
				return;
			}
			DebugManager.cBug(this, "BoosterSimplify");
			Singleton<ResourceManager>.instance.subResourceValue("coin", this.simplifyCost);
			Singleton<ResourceManager>.instance.saveResources();
			this.userPaidForSimplify = true;
			ObjectManager.getGameObject("check_simplify").SetActive(true);
			this.boosters++;
			base.StartCoroutine(this.ShowBoosterDelayed());
		}
		else if (booster == "shield")
		{
			if (this.userPaidForShields)
			{
				return;
			}
			DebugManager.cBug(this, "BoosterShield");
			Singleton<ResourceManager>.instance.subResourceValue("coin", this.shieldCost);
			Singleton<ResourceManager>.instance.saveResources();
			this.userPaidForShields = true;
			ObjectManager.getGameObject("check_shield").SetActive(true);
			ObjectManager.getGameObject("label_shield").GetComponent<UILabel>().text = this.shields.ToString();
			this.boosters++;
			base.StartCoroutine(this.ShowBoosterDelayed());
		}
	}

	public void ShowBoostersInstant()
	{
		ObjectManager.getGameObject("booster_saveMe").SetActive(true);
		ObjectManager.getGameObject("booster_shield").SetActive(true);
		ObjectManager.getGameObject("booster_simplify").SetActive(true);
		ObjectManager.getGameObject("check_saveMe").SetActive(false);
		ObjectManager.getGameObject("check_simplify").SetActive(false);
		ObjectManager.getGameObject("check_shield").SetActive(false);
		ObjectManager.getGameObject("BoosterTimerLabel").GetComponent<UILabel>().alpha = 1f;
	}

	public void HideBoostersInstant()
	{
		ObjectManager.getGameObject("booster_saveMe").SetActive(false);
		ObjectManager.getGameObject("booster_shield").SetActive(false);
		ObjectManager.getGameObject("booster_simplify").SetActive(false);
		ObjectManager.getGameObject("check_saveMe").SetActive(false);
		ObjectManager.getGameObject("check_simplify").SetActive(false);
		ObjectManager.getGameObject("check_shield").SetActive(false);
		ObjectManager.getGameObject("BoosterTimerLabel").GetComponent<UILabel>().alpha = 0f;
	}

	/// <summary>
	/// Kinds of action symbol: tap, swipe and hold.
	/// </summary>
	public enum actionElementType
	{
		TOUCH,
		SLIDE,
		HOLD
	}
}
