/*
 * Inspector-set feature flags, debug switches and app data, reached through
 * Singleton<Preferences>.instance; RateManager, for example, reads isRatingActivated from it. Init
 * only optionally keeps the object alive across scene loads.
 */
using UnityEngine;

public class Preferences : Singleton<Preferences> {

	public string buildHint1 = null;
	public string buildHint2 = null;
	public string buildHint3 = null;

	/// <summary>
	/// The private spaceN booleans hold no data; they exist to carry the Space headers that group
	/// the following fields in the Inspector.
	/// </summary>
	[SerializeField, Space("Common")]
	private bool space0;
	public bool dontDestroyOnLoad;
	public bool isChineseBuild = false;
	public bool isRatingActivated = false;
	public bool isOfferActivated = false;
	public bool isMegaOfferActivated = false;
	public bool isInAppPurchaseActivated = false;
	public bool isShopActivated = false;
	public bool isAchievementsActivated = false;
	public bool isCompetitionActivated = false;
	public bool isGameCenterActivated = false;
	public bool isFacebookActivated = false;
	public bool isFlurryActivated = false;
	public bool newsSystemActivated = false;
	public bool isEveryPlayActivated = false;


	[SerializeField, Space("Performance")]
	private bool space3;
	public bool isFillRateBound = false;
	
		
	/// <summary>
	/// Fields under this header are labelled as ones to switch off before a public build.
	/// </summary>
	[SerializeField, Space("Turn off for Public Build")]
	private bool space1;
	public bool showVariablesConsole = false;
	public bool isGameConsoleActivated = false;
	public bool isTutorialAlwaysOn = false;
	public bool isDebugManagerActivated = false;
	public bool debugLogOnStartAwake = false;

	public bool showDebugNews = false;

	public bool useTestValues = false;
	public bool godMode = false;
	public bool vfCheckDbErrors = false;

	[SerializeField, Space("App Data")]
	private bool space2;
	public int appVersion;
	public string appVersionCheck = null;
	public string appRedirectLink = null;
	public string stringVersion = null;


	public bool cacheServerData = true;
	public float scrollMultiplier = 1.0f;

	public LayerMask DummyDimensionLayer;
	public Shader androidGuiShader;



	void Awake()
	{
		Init();		
	}
	
	public override void Init()
	{
		if (initialized) return;
		// Set before the DontDestroyOnLoad check, so the second Init call (from Awake or
		// Singleton.createInstance) returns early.
		initialized = true;

		if(dontDestroyOnLoad) DontDestroyOnLoad(this);
	}
	
}
