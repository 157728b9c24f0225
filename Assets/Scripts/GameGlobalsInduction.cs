/*
 * Holds the persistent game progress and tool state, and drives world, charger, tool and main-menu
 * objects. Awake runs Init once, which loads the "sval" table through gCodec and saves it straight
 * back. Event handlers registered in OnEnable react to game start, shop purchases, failed
 * purchases, competitions and a game reset. Purchases flow through UpdateShopItems, which picks
 * the tool, and SwitchTool, which may open a presentation dialog. That dialog spawns a turntable
 * tool, and closeToolBox removes it. Progress counters are written back through SaveGame whenever
 * a one-shot flag or reset changes them.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class GameGlobalsInduction : Singleton<GameGlobalsInduction>
{
	public enum touchType
	{
		NORMAL,
		HOLD
	}

	public static float zMult = 1.5f;

	public Texture2D wireLessAccu;

	public int playedGames;

	public int gamesStarted;

	public int fakeInductionRoundDone;

	public int inductionShopHintBoxDone;

	public int toolTurntabelsShowed;

	public int careerParticels;

	public GameObject env;

	public GameObject chargerLeft;

	public GameObject chargerRight;

	public BoxCollider groundCollider;

	public int unlockedWorlds
	{
		// During the tutorial this reports 0 whatever is stored; SaveGame writes the stored count.
		get
		{
			if (GamePlayController.instance == null)
			{
				return _unlockedWorlds.eValue;
			}
			if (GamePlayController.instance.IsTutorialOn())
			{
				return 0;
			}
			return _unlockedWorlds.eValue;
		}
		set
		{
			_unlockedWorlds.eValue = value;
		}
	}

	private GameObject turntabelTool;

	private SaveInt _unlockedWorlds = new SaveInt();

	public SaveInt screws = new SaveInt();

	public SaveInt builds = new SaveInt();

	public SaveInt checkPoints = new SaveInt();

	public SaveInt checkPointsPresented = new SaveInt();

	public SaveInt highScore = new SaveInt();

	public int[] worldCheckpoints;

	public int[] coinsForBuild;

	public int[] screwsPerPiece;

	public int[] animationTasks;

	public int[] buildsNeedetForCheckpoint;

	public int roundsNeededForInductionGift;

	public int toolToUse;

	public string scorePostServer;

	/// <summary>
	/// Each subscription here has a matching removal in OnDisable, so a disabled instance keeps no
	/// static event handlers pointing at it.
	/// </summary>
	private void OnEnable()
	{
		GamePlayController.GameStartEvent += GameStart;
		ShopManager.itemBoughtEvent += itemBought;
		Messenger.AddListener(EventName.GameReset.GameReseted, GameReset);
		ShopManager.CantBuyItemBecauseOfResourcesEvent += CantBuyItemBecauseOfResources;
		CompetitionManager.competitionAvailableEvent += competitionAvailable;
	}

	private void OnDisable()
	{
		GamePlayController.GameStartEvent -= GameStart;
		ShopManager.itemBoughtEvent -= itemBought;
		Messenger.RemoveListener(EventName.GameReset.GameReseted, GameReset);
		ShopManager.CantBuyItemBecauseOfResourcesEvent -= CantBuyItemBecauseOfResources;
		CompetitionManager.competitionAvailableEvent -= competitionAvailable;
	}

	private void competitionAvailable()
	{
		CompetitionGui(true);
	}

	/// <summary>
	/// Sets the same defaults LoadGame uses for an empty save, with checkpoints at 1 rather than 0.
	/// It also clears three PlayerPrefs flags, then saves so the reset persists.
	/// </summary>
	private void GameReset()
	{
		DebugManager.cBug(this, "ResetGame -- -- ");
		playedGames = 0;
		unlockedWorlds = 0;
		screws.eValue = 0;
		builds.eValue = 0;
		checkPoints.eValue = 1;
		checkPointsPresented.eValue = 1;
		highScore.eValue = 0;
		gamesStarted = 0;
		fakeInductionRoundDone = 1;
		toolTurntabelsShowed = 0;
		careerParticels = 0;
		inductionShopHintBoxDone = 0;
		PlayerPrefs.SetInt("buttonMissionsBlink", 0);
		PlayerPrefs.SetInt("buttonCareerBlink", 0);
		PlayerPrefs.SetInt("careerHint", 0);
		SaveGame();
	}

	private void Awake()
	{
		Init();
	}

	/// <summary>
	/// The initialized guard makes repeated calls harmless. Saving right after loading writes every
	/// key back, so a save that lacked some keys gets its defaults stored.
	/// </summary>
	public override void Init()
	{
		if (!initialized)
		{
			initialized = true;
			DebugManager.cBug(this, "lodInfo.getRenderDetail(): " + lodInfo.getRenderDetail());
			if (lodInfo.getRenderDetail() == 5)
			{
				QualitySettings.antiAliasing = 4;
			}
			UnityEngine.Object.DontDestroyOnLoad(this);
			LoadGame();
			SaveGame();
		}
	}

	/// <summary>
	/// A null table means no save exists, and every field takes its default. Otherwise each missing
	/// key falls back on its own. The (int) casts unbox, so each stored value must be a boxed int.
	/// </summary>
	public void LoadGame()
	{
		Hashtable hashtable = gCodec.load("sval");
		if (hashtable != null)
		{
			if (hashtable.ContainsKey("playedGames"))
			{
				playedGames = (int)hashtable["playedGames"];
			}
			else
			{
				playedGames = 0;
			}
			if (hashtable.ContainsKey("unlockedWorlds"))
			{
				unlockedWorlds = (int)hashtable["unlockedWorlds"];
			}
			else
			{
				unlockedWorlds = 0;
			}
			if (hashtable.ContainsKey("screws"))
			{
				screws.eValue = (int)hashtable["screws"];
			}
			else
			{
				screws.eValue = 0;
			}
			if (hashtable.ContainsKey("builds"))
			{
				builds.eValue = (int)hashtable["builds"];
			}
			else
			{
				builds.eValue = 0;
			}
			if (hashtable.ContainsKey("checkPoints"))
			{
				checkPoints.eValue = (int)hashtable["checkPoints"];
			}
			else
			{
				checkPoints.eValue = 1;
			}
			if (hashtable.ContainsKey("checkPointsPresented"))
			{
				checkPointsPresented.eValue = (int)hashtable["checkPointsPresented"];
			}
			else
			{
				checkPointsPresented.eValue = 1;
			}
			if (hashtable.ContainsKey("highScore"))
			{
				highScore.eValue = (int)hashtable["highScore"];
			}
			else
			{
				highScore.eValue = 0;
			}
			if (hashtable.ContainsKey("gamesStarted"))
			{
				gamesStarted = (int)hashtable["gamesStarted"];
			}
			else
			{
				gamesStarted = 0;
			}
			if (hashtable.ContainsKey("fakeInductionRoundDone"))
			{
				fakeInductionRoundDone = 1;
			}
			else
			{
				fakeInductionRoundDone = 1;
			}
			if (hashtable.ContainsKey("toolTurntabelsShowed"))
			{
				toolTurntabelsShowed = (int)hashtable["toolTurntabelsShowed"];
			}
			else
			{
				toolTurntabelsShowed = 0;
			}
			if (hashtable.ContainsKey("careerParticels"))
			{
				careerParticels = (int)hashtable["careerParticels"];
			}
			else
			{
				careerParticels = 0;
			}
			if (hashtable.ContainsKey("inductionShopHintBoxDone"))
			{
				inductionShopHintBoxDone = (int)hashtable["inductionShopHintBoxDone"];
			}
			else
			{
				inductionShopHintBoxDone = 0;
			}
		}
		else
		{
			playedGames = 0;
			unlockedWorlds = 0;
			screws.eValue = 0;
			builds.eValue = 0;
			checkPoints.eValue = 1;
			checkPointsPresented.eValue = 1;
			highScore.eValue = 0;
			gamesStarted = 0;
			fakeInductionRoundDone = 1;
			toolTurntabelsShowed = 0;
			careerParticels = 0;
			inductionShopHintBoxDone = 0;
		}
	}

	/// <summary>
	/// createNewTable must come first, so only the keys added below go into "sval".
	/// </summary>
	public void SaveGame()
	{
		gCodec.createNewTable();
		gCodec.addValue("playedGames", playedGames);
		gCodec.addValue("unlockedWorlds", _unlockedWorlds.eValue);
		gCodec.addValue("screws", screws.eValue);
		gCodec.addValue("builds", builds.eValue);
		gCodec.addValue("checkPoints", checkPoints.eValue);
		gCodec.addValue("checkPointsPresented", checkPointsPresented.eValue);
		gCodec.addValue("highScore", highScore.eValue);
		gCodec.addValue("gamesStarted", gamesStarted);
		gCodec.addValue("fakeInductionRoundDone", fakeInductionRoundDone);
		gCodec.addValue("toolTurntabelsShowed", toolTurntabelsShowed);
		gCodec.addValue("careerParticels", careerParticels);
		gCodec.addValue("inductionShopHintBoxDone", inductionShopHintBoxDone);
		gCodec.save("sval");
	}

	/// <summary>
	/// Reloading the shop list only when the chosen tool changed avoids rebuilding it on purchases
	/// that don't affect the tool.
	/// </summary>
	private void itemBought(itemData iData, int currentItem, int updateStatus)
	{
		int previousTool = toolToUse;
		UpdateShopItems();
		if (previousTool != toolToUse)
		{
			ObjectManager.getGameObject("shopListView").GetComponent<ShopListView>().ReloadList();
		}
	}

	/// <summary>
	/// All three data sets are deactivated, then exactly one is activated. The branch reads the
	/// unlockedWorlds property, so during the tutorial it reports 0 and only the default branch can
	/// run. For example, unlockedWorlds 2 with Tool2 at status 3 gives tool 3. unlockedWorlds 1
	/// with Tool1 at status 3 gives tool 2, and anything else gives tool 1.
	/// </summary>
	public void UpdateShopItems()
	{
		Singleton<SetShopItems>.instance.DeactivateData(0);
		Singleton<SetShopItems>.instance.DeactivateData(1);
		Singleton<SetShopItems>.instance.DeactivateData(2);
		if (unlockedWorlds == 2 && Singleton<ShopManager>.instance.getShopItemStatus("Tool2") == 3)
		{
			Singleton<SetShopItems>.instance.ActivateData(2);
			toolToUse = 3;
			Singleton<BuildManager>.instance.UpdatePresentationTool();
			SwitchTool();
		}
		else if (unlockedWorlds != 0 && Singleton<ShopManager>.instance.getShopItemStatus("Tool1") == 3)
		{
			Singleton<SetShopItems>.instance.ActivateData(1);
			Singleton<AchievementManager>.instance.addCount("getEc");
			toolToUse = 2;
			Singleton<BuildManager>.instance.UpdatePresentationTool();
			SwitchTool();
		}
		else
		{
			toolToUse = 1;
			Singleton<BuildManager>.instance.UpdatePresentationTool();
			Singleton<SetShopItems>.instance.ActivateData(0);
			SwitchTool();
		}
	}

	/// <summary>
	/// Presents at most one new tool per call, because toolTurntabelsShowed rises by one each time.
	/// For example, toolToUse 2 with showed 0 gives 1 &gt; 0, so showed becomes 1 and the dialog
	/// opens with "tool2_title". The counter is saved before the dialog so the presentation is not
	/// repeated after a restart.
	/// </summary>
	private void SwitchTool()
	{
		if (toolToUse - 1 > toolTurntabelsShowed)
		{
			toolTurntabelsShowed++;
			SaveGame();
			string titleKey = "tool2_title";
			if (toolToUse == 3)
			{
				titleKey = "tool3_title";
			}
			// The dialog is given this object and the name "closeToolBox", which is how the
			// presentation gets torn down when it closes.
			Singleton<dBoxManager>.instance.createDialogBox("toolBox", base.gameObject, "closeToolBox", titleKey);
			ObjectManager.getGameObject("toolPresentation").SetActive(true);
			StartCoroutine("SpawnToolRotation");
			Singleton<ShopManager>.instance.deActivateNavigation();
		}
	}

	private IEnumerator SpawnToolRotation()
	{
		// The half-second wait lets the dialog box and the presentation object activate before the
		// tool appears; closeToolBox during this wait stops this routine, so no tool is created.
		yield return new WaitForSeconds(0.5f);
		// Reads toolTurntabelsShowed after SwitchTool has incremented it. A showed count of 1
		// therefore loads "world2/tool".
		turntabelTool = UnityEngine.Object.Instantiate(Resources.Load("world" + (toolTurntabelsShowed + 1) + "/tool") as GameObject) as GameObject;
		turntabelTool.transform.parent = ObjectManager.getGameObject("presentationToolPoint").transform;
		turntabelTool.transform.resetTransform();
		Vector3 toolPos = turntabelTool.transform.localPosition;
		toolPos.z = -0.5f;
		turntabelTool.transform.localPosition = toolPos;
		turntabelTool.layer = LayerMask.NameToLayer("toolPresentation");
		// Sets the layer on the root and three levels of children. Any object nested deeper keeps
		// its own layer.
		foreach (Transform t in turntabelTool.transform)
		{
			t.gameObject.layer = LayerMask.NameToLayer("toolPresentation");
			foreach (Transform ti in t)
			{
				ti.gameObject.layer = LayerMask.NameToLayer("toolPresentation");
				foreach (Transform tii in ti)
				{
					tii.gameObject.layer = LayerMask.NameToLayer("toolPresentation");
				}
			}
		}
	}

	/// <summary>
	/// Stopping the coroutine by name matches the string-based StartCoroutine call, which is
	/// required for StopCoroutine(string) to take effect. The null check covers closing before the
	/// tool was spawned.
	/// </summary>
	public void closeToolBox()
	{
		StopCoroutine("SpawnToolRotation");
		if (turntabelTool != null)
		{
			UnityEngine.Object.Destroy(turntabelTool);
		}
		Resources.UnloadUnusedAssets();
		ObjectManager.getGameObject("toolPresentation").SetActive(false);
		Singleton<ShopManager>.instance.activateNavigation();
	}

	/// <summary>
	/// Sums shop statuses tier by tier and stops at the first tool not at status 3. For example,
	/// Tool1 at 3 and Tool2 at 1 returns 3 + 1 = 4. Tool1 at 2 returns 2, and all three at 3
	/// returns 9.
	/// </summary>
	public int GetToolItemUpgradeStatus()
	{
		int upgradeStatus = 0;
		if (Singleton<ShopManager>.instance.getShopItemStatus("Tool1") == 3)
		{
			upgradeStatus = 3;
		}
		else
		{
			return Singleton<ShopManager>.instance.getShopItemStatus("Tool1");
		}
		if (Singleton<ShopManager>.instance.getShopItemStatus("Tool2") == 3)
		{
			upgradeStatus = 6;
		}
		else
		{
			return upgradeStatus + Singleton<ShopManager>.instance.getShopItemStatus("Tool2");
		}
		if (Singleton<ShopManager>.instance.getShopItemStatus("Tool3") == 3)
		{
			upgradeStatus = 9;
		}
		else
		{
			return upgradeStatus + Singleton<ShopManager>.instance.getShopItemStatus("Tool3");
		}
		return upgradeStatus;
	}

	/// <summary>
	/// world is zero-based, so world 0 loads "world1/env". Any previous environment is destroyed
	/// first, so only one exists under "worldRoot". The ground collider is taken from the root of
	/// the spawned environment.
	/// </summary>
	public void SpawnLevel(int world)
	{
		if (env != null)
		{
			UnityEngine.Object.Destroy(env);
		}
		string path = "world" + (world + 1) + "/";
		env = UnityEngine.Object.Instantiate(Resources.Load(path + "env") as GameObject) as GameObject;
		env.transform.parent = ObjectManager.getGameObject("worldRoot").transform;
		groundCollider = env.GetComponent<BoxCollider>();
		env.transform.localPosition = new Vector3(0f, 0f, 0f);
		StartCoroutine(TurnDownTheLights());
		SpawnChargers();
	}

	/// <summary>
	/// Waiting until the end of the frame lets the newly spawned environment finish its first frame
	/// before the halo lights are switched off.
	/// </summary>
	private IEnumerator TurnDownTheLights()
	{
		yield return new WaitForEndOfFrame();
		ObjectManager.getGameObject("haloLight1").SetActive(false);
		ObjectManager.getGameObject("haloLight2").SetActive(false);
	}

	/// <summary>
	/// Destroying any existing pair first keeps repeated calls from stacking chargers. Zeroing the
	/// local position and rotation snaps each charger onto its anchor.
	/// </summary>
	public void SpawnChargers()
	{
		DestroyChargers();
		chargerLeft = UnityEngine.Object.Instantiate(Resources.Load("charger") as GameObject) as GameObject;
		chargerRight = UnityEngine.Object.Instantiate(Resources.Load("charger") as GameObject) as GameObject;
		chargerLeft.transform.parent = ObjectManager.getGameObject("ChargerPositionLeft").transform;
		chargerRight.transform.parent = ObjectManager.getGameObject("ChargerPositionRight").transform;
		chargerLeft.transform.localPosition = Vector3.zero;
		chargerRight.transform.localPosition = Vector3.zero;
		chargerLeft.transform.ResetLocalRotation();
		chargerRight.transform.ResetLocalRotation();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The fields are nulled after Destroy, so later null checks see them as gone at once rather
	/// than after Unity's deferred destruction.
	/// </summary>
	public void DestroyChargers()
	{
		if (chargerLeft != null)
		{
			UnityEngine.Object.Destroy(chargerLeft);
		}
		if (chargerRight != null)
		{
			UnityEngine.Object.Destroy(chargerRight);
		}
		chargerLeft = null;
		chargerRight = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Chargers are respawned for every non-tutorial start; tutorial starts leave the chargers as
	/// they are.
	/// </summary>
	private void GameStart(int world, int checkPoints, bool tutorial)
	{
		if (!tutorial)
		{
			if (GamePlayController.instance.IsFakeInductionRound())
			{
				SpawnChargers();
			}
			else
			{
				SpawnChargers();
			}
		}
	}

	/// <summary>
	/// The career badge shows checkpoints reached minus those already presented, for example 5 − 3
	/// = 2. DontRequireReceiver keeps SendMessage from logging an error if nothing on the object
	/// handles "Set".
	/// </summary>
	public void MainMenu()
	{
		SetMainHighscoreLabel();
		Singleton<AppRequestManager>.instance.getApprequestsViaOpenGraph();
		CompetitionGui(Singleton<CompetitionManager>.instance.isCompetitionAvailable());
		ObjectManager.getGameObject("careerCountMainMenu").SendMessage("Set", Singleton<GameGlobalsInduction>.instance.checkPoints.eValue - Singleton<GameGlobalsInduction>.instance.checkPointsPresented.eValue, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Returns quietly when the main-menu button is not present, for example outside the main menu.
	/// The banner text is looked up per language through the competition data key.
	/// </summary>
	private void CompetitionGui(bool available)
	{
		GameObject compButton = ObjectManager.getGameObject("mainButtonComp");
		if (compButton == null)
		{
			return;
		}
		if (available)
		{
			compButton.SetActive(true);
			ObjectManager.getGameObject("labelCompetizione").GetComponent<UILabel>().text = Singleton<CompetitionManager>.instance.getCompData("bannerText_big_" + langManager.getLangID());
		}
		else
		{
			compButton.SetActive(false);
		}
		DebugManager.cBug(this, "CompetitionGui(bool available " + available + " )");
	}

	public void RenewFriendsData()
	{
		Singleton<FacebookFriends>.instance.GetUserScores();
	}

	public void SetMainHighscoreLabel()
	{
		ObjectManager.getGameObject("label_mainGui_highScore_value").GetComponent<UILabel>().text = hlpManager.nummeric.delimiter(highScore.eValue.ToString());
	}

	/// <summary>
	/// One-shot check: it returns true only the first time gamesStarted reaches 4 or more. The flag
	/// is saved at once, so the hint box never shows again, even after a restart.
	/// </summary>
	public bool CheckInductionShopHintBox()
	{
		if (gamesStarted >= 4 && inductionShopHintBoxDone == 0)
		{
			inductionShopHintBoxDone = 1;
			SaveGame();
			return true;
		}
		return false;
	}

	/// <summary>
	/// When the gift applies, the start of the game is deferred to InductionGiftBoxResult, which
	/// the dialog calls back by name on this object. Otherwise the game starts straight away.
	/// </summary>
	public void FakeRoundBox()
	{
		if (gamesStarted >= roundsNeededForInductionGift && fakeInductionRoundDone == 0)
		{
			Singleton<dBoxManager>.instance.createDialogBox("inductionGiftBox", base.gameObject, "InductionGiftBoxResult", "gift", "inductionGift", "WIRELESSACCU");
		}
		else
		{
			GamePlayController.instance.guiStateMachine.SendEvent("startGameEvent");
		}
	}

	/// <summary>
	/// Only the "next" result starts the special round and the game and marks the gift as done. Any
	/// other result leaves the state untouched and sends no start event here.
	/// </summary>
	public void InductionGiftBoxResult(string result)
	{
		if (result == "next")
		{
			GamePlayController.instance.FakeInductionRound();
			GamePlayController.instance.guiStateMachine.SendEvent("startGameEvent");
			fakeInductionRoundDone = 1;
			SaveGame();
		}
	}

	public void ShowCareerLaderFromMain()
	{
		ObjectManager.getGameObject("carrerLadderGui").SendMessage("ShowCareerLadder", SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// Old tweens are removed and scale and colour are reset first, so repeated failed purchases
	/// restart the flash from a clean state. Otherwise a new tween would begin from a half-scaled,
	/// reddish label. StopAnim ends the ping-pong after half a second.
	/// </summary>
	private void CantBuyItemBecauseOfResources()
	{
		ObjectManager.getGameObject("coinLabelShop").transform.localScale = new Vector3(1f, 1f, 1f);
		ObjectManager.getGameObject("coinLabelShop").GetComponent<UILabel>().color = Color.white;
		if (ObjectManager.getGameObject("coinLabelShop").GetComponent<TweenScale>() != null)
		{
			ObjectManager.getGameObject("coinLabelShop").RemoveComponent<TweenScale>();
		}
		if (ObjectManager.getGameObject("coinLabelShop").GetComponent<TweenColor>() != null)
		{
			ObjectManager.getGameObject("coinLabelShop").RemoveComponent<TweenColor>();
		}
		UITweener scaleTween = TweenScale.Begin(ObjectManager.getGameObject("coinLabelShop"), 0.06f, new Vector3(1.35f, 1.35f, 1.35f));
		scaleTween.style = UITweener.Style.PingPong;
		UITweener colorTween = TweenColor.Begin(ObjectManager.getGameObject("coinLabelShop"), 0.25f, Color.red);
		colorTween.style = UITweener.Style.PingPong;
		StartCoroutine(StopAnim());
	}

	/// <summary>
	/// Removes both tweens and restores the scale and colour, because a PingPong tween would
	/// otherwise keep running indefinitely.
	/// </summary>
	private IEnumerator StopAnim()
	{
		yield return new WaitForSeconds(0.5f);
		ObjectManager.getGameObject("coinLabelShop").RemoveComponent<TweenScale>();
		ObjectManager.getGameObject("coinLabelShop").RemoveComponent<TweenColor>();
		ObjectManager.getGameObject("coinLabelShop").transform.localScale = new Vector3(1f, 1f, 1f);
		ObjectManager.getGameObject("coinLabelShop").GetComponent<UILabel>().color = Color.white;
	}

	/// <summary>
	/// Builds a query string v1 to v9 from the run results, app version, coin count and unlocked
	/// worlds. It then AES-encrypts the string with a passphrase joined from three gCodec fields,
	/// URL-escapes the result and opens it as a page parameter. The local passphrase and the
	/// builder are cleared after use.
	/// </summary>
	public void PostHighScore(int calcScore, int calcScrews, int calcBuilds, int calcChecksPoints, int randValue, int timePlayed)
	{
		StringBuilder stringBuilder = new StringBuilder();
		Debug.Log("PostHighScore timePlayed " + timePlayed);
		stringBuilder.Append("v1=" + calcScrews);
		stringBuilder.Append("&v2=" + calcBuilds);
		stringBuilder.Append("&v3=" + calcChecksPoints);
		stringBuilder.Append("&v4=" + calcScore);
		stringBuilder.Append("&v5=" + Singleton<Preferences>.instance.appVersion);
		stringBuilder.Append("&v6=" + randValue);
		stringBuilder.Append("&v7=" + timePlayed);
		stringBuilder.Append("&v8=" + Singleton<ResourceManager>.instance.getResourceValue("coin").ToString());
		stringBuilder.Append("&v9=" + Singleton<GameGlobalsInduction>.instance.unlockedWorlds.ToString());
		string passPhrase = Singleton<gCodec>.instance.p1 + Singleton<gCodec>.instance.p2 + Singleton<gCodec>.instance.p3;
		string text = Crypto.AesEncrypt(stringBuilder.ToString(), passPhrase);
		passPhrase = string.Empty;
		text = WWW.EscapeURL(text);
		cGlobals.showWebPage("http://campaign.example/infinite-power-rvw/form?code=" + text);
		stringBuilder.Remove(0, stringBuilder.Length);
		EventTracker.LogEvent("Participate_Touch");
	}

	/// <summary>
	/// Only renderers are switched off, so the environment's colliders and scripts stay active
	/// while it is hidden. ActWorld re-enables every child renderer, including any that were off
	/// before DeactWorld.
	/// </summary>
	public void DeactWorld()
	{
		if (env != null)
		{
			Renderer[] renderers = env.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = false;
			}
		}
	}

	public void ActWorld()
	{
		if (env != null)
		{
			Renderer[] renderers = env.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = true;
			}
		}
	}
}
