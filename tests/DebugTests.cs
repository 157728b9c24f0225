using UnityEngine;
using Xunit;
using static TestGame;

public class DebugTests
{
	[Fact]
	public void ConsoleButtonsAddCoinsAndPostTheLog()
	{
		GameServer.Start();
		StartGame(Save(), false);
		EngineLoop.Frames(5);
		int coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
		Player.Command("click Open Game Console");
		EngineLoop.Frame();
		Player.Command("click Resource Manager");
		Assert.Contains("Button: Add coins 5000", GUILayout.lastDrawn);
		Player.Command("click Add coins 5000");
		Assert.Equal(coins + 5000, Singleton<ResourceManager>.instance.getResourceValue("coin"));
		Assert.Equal(coins + 5000, (int)gCodec.load("sval")["coin"]);

		Player.Command("click Saved Values");
		Player.Command("type 0 dbg");
		Player.Command("type 1 coin");
		Player.Command("type 2 777");
		Player.Command("click Save");
		Assert.Equal(777, (int)gCodec.load("dbg")["coin"]);

		int posts = GameServer.posts.Count;
		Player.Command("click Debug Manager Data");
		Player.Command("click Post Debug");
		Served(() => GameServer.posts.Count > posts);
		Assert.Equal("debuglog/upload", GameServer.posts[posts].Key);
		Assert.Contains("log=", GameServer.posts[posts].Value);

		Player.Command("send DebugManager UploadHardCrashLog boom");
		Served(() => GameServer.posts.Count > posts + 1);
		Assert.Equal("weblog/crashlog/upLog.php", GameServer.posts[posts + 1].Key);
		Assert.Contains("lg=boom", GameServer.posts[posts + 1].Value);
	}

	[Fact]
	public void BundleDownloadsWithItsProgressAndGivesItsAsset()
	{
		GameServer.Start();
		Caching.CleanCache();
		StartGame(Save(), false);
		EngineLoop.Frames(5);
		AssetBundleManager bundles = AssetBundleManager.instance;
		UISprite progress = GameObject.Find("BundleProgress").GetComponent<UISprite>();
		Assert.Equal(0f, progress.fillAmount);

		// With the server away the download fails: nothing is done and nothing is completed.
		bool completed = false;
		Messenger.AddListener(EventName.AssetBundleManager.AssetBundlesDownloadCompleted, () => completed = true);
		Player.Command("server stop");
		Player.Command("send AssetBundleManager downloadAssetBundles");
		Player.Command("wait 1");
		Assert.False(completed);
		Assert.Equal(0f, progress.fillAmount);
		Player.Command("server start");

		Player.Command("send AssetBundleManager downloadAssetBundles");
		Served(() => progress.fillAmount == 1f);
		Assert.True(bundles.isDownloadDone("debugbundle"));
		Assert.True(bundles.isAssetBundleCached("debugbundle"));

		// "note" is in Resources (debug/debugbundle/note), so it comes from there; "crate" only from the bundle.
		Assert.IsType<TextAsset>(bundles.loadResource("debug/", "note", "debugbundle"));
		Object crate = bundles.loadResource("debug/", "crate", "debugbundle");
		Assert.Equal("crate", crate.name);
		Assert.Null(bundles.loadResource("debug/", "missing", "debugbundle"));

		// A reload unloads the bundle loaded before and gives its asset from the new one.
		AssetBundle first = bundles.assetBundlesDict["debugbundle"].assetBundle;
		Player.Command("send AssetBundleManager ReloadAssetBundles");
		Player.Command("wait 1");
		Assert.True(first == null);
		Assert.Equal("crate", bundles.loadResource("debug/", "crate", "debugbundle").name);
	}

	// A Unity error whose text holds the last debug line is an entry of its own in the log it posts.
	[Fact]
	public void AUnityErrorAfterADebugLineIsPostedWithIt()
	{
		GameServer.Start();
		StartGame(Save(), false);
		EngineLoop.Frames(5);
		int posts = GameServer.posts.Count;
		DebugManager.cBug(AssetBundleManager.instance, "Init");
		Debug.LogError("Init of the level failed");
		Served(() => GameServer.posts.Count > posts);
		Assert.Equal("debuglog/upload", GameServer.posts[posts].Key);
		Assert.Contains("??Unity??Init of the level failed??Error??", WWW.UnEscapeURL(GameServer.posts[posts].Value));
	}

	// Seven seconds away with a whole interval (5 s) left give one life, and the next one 3 s later.
	[Fact]
	public void TimeAwayGivesLivesAndKeepsTheRestOfTheInterval()
	{
		StartGame(Save());
		int lives = LifeManager.instance.GetLifeCount();
		TimerManager.setTime("lifeTimeLeft", 5);
		PlayerPrefs.SetString("timeLeftApp", (System.DateTime.Now.Ticks - System.TimeSpan.FromSeconds(7).Ticks).ToString());
		Player.Command("send TimeManager OnApplicationPause False");
		Assert.Equal(lives + 1, LifeManager.instance.GetLifeCount());
		Player.Command("wait 2.5");
		Assert.Equal(lives + 1, LifeManager.instance.GetLifeCount());
		Player.Command("wait 1");
		Assert.Equal(lives + 2, LifeManager.instance.GetLifeCount());
	}
}
