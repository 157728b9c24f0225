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

		Player.Command("send AssetBundleManager downloadAssetBundles");
		Served(() => progress.fillAmount == 1f);
		Assert.True(bundles.isDownloadDone("debugbundle"));
		Assert.True(bundles.isAssetBundleCached("debugbundle"));

		// "note" is in Resources (debug/debugbundle/note), so it comes from there; "crate" only from the bundle.
		Assert.IsType<TextAsset>(bundles.loadResource("debug/", "note", "debugbundle"));
		Object crate = bundles.loadResource("debug/", "crate", "debugbundle");
		Assert.Equal("crate", crate.name);
		Assert.Null(bundles.loadResource("debug/", "missing", "debugbundle"));
	}
}
