using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class DebugTests
{
	// Starts the player on a save past the intro and the tutorial, and runs it into the game scene.
	static void StartGame()
	{
		string save = Path.Combine(Path.GetTempPath(), "debugtests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.save("sval");
		Player.Start(save);
		for (int i = 0; i < 300 && Application.loadedLevelName != "inductionGame"; i++)
			EngineLoop.Frame();
		EngineLoop.Frames(5);
	}

	// Runs frames, letting real time pass for the server stand-in, until done holds (at most ~5 s).
	static void FramesUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 100 && !done(); i++)
		{
			EngineLoop.Frame();
			Thread.Sleep(50);
		}
	}

	[Fact]
	public void ConsoleButtonsAddCoinsAndPostTheLog()
	{
		GameServer.Start();
		StartGame();
		int coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
		Player.Command("click Open Game Console");
		EngineLoop.Frame();
		Player.Command("click Resource Manager");
		Assert.Contains("Button: Add coins 5000", GUILayout.lastDrawn);
		Player.Command("click Add coins 5000");
		Assert.Equal(coins + 5000, Singleton<ResourceManager>.instance.getResourceValue("coin"));
		Assert.Equal(coins + 5000, (int)gCodec.load("sval")["coin"]);

		int posts = GameServer.posts.Count;
		Player.Command("click Debug Manager Data");
		Player.Command("click Post Debug");
		FramesUntil(() => GameServer.posts.Count > posts);
		Assert.Equal("debuglog/upload", GameServer.posts[posts].Key);
		Assert.Contains("log=", GameServer.posts[posts].Value);
	}

	[Fact]
	public void BundleDownloadsWithItsProgressAndGivesItsAsset()
	{
		GameServer.Start();
		Caching.CleanCache();
		StartGame();
		AssetBundleManager bundles = AssetBundleManager.instance;
		UISprite progress = GameObject.Find("BundleProgress").GetComponent<UISprite>();
		Assert.Equal(0f, progress.fillAmount);

		Player.Command("send AssetBundleManager downloadAssetBundles");
		FramesUntil(() => progress.fillAmount == 1f);
		Assert.True(bundles.isDownloadDone("debugbundle"));
		Assert.True(bundles.isAssetBundleCached("debugbundle"));

		// "note" is in Resources (debug/debugbundle/note), so it comes from there; "crate" only from the bundle.
		Assert.IsType<TextAsset>(bundles.loadResource("debug/", "note", "debugbundle"));
		Object crate = bundles.loadResource("debug/", "crate", "debugbundle");
		Assert.Equal("crate", crate.name);
		Assert.Null(bundles.loadResource("debug/", "missing", "debugbundle"));
	}
}
