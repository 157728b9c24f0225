using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class MissesTests
{
	// A round left to run: the symbols leave the belt untouched, each counted miss raises the queue, the fourth level
	// blows it up and the round ends once, with the score screen's event.
	[Fact]
	public void MissesUntilTheQueueExplodesEndTheRound()
	{
		Begin("");
		try
		{
			int ends = 0, topQueue = 0;
			GameGlobals.gameEndEvent += () => ends++;
			Player.Command("click buttonStart");
			GamePlayController round = GamePlayController.instance;
			Until(() =>
			{
				topQueue = Math.Max(topQueue, round.queue);
				return ends > 0;
			});
			Assert.Equal(4, topQueue);
			Assert.Equal("scoreScreen", GUIManager.instance.GetComponent<PlayMakerFSM>().ActiveStateName);
			Player.Command("wait 5");
			Assert.Equal(1, ends);
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// A save-me bought in the booster menu: at the queue's explosion it takes the queue back one level and the round
	// goes on, until the next counted miss ends it.
	[Fact]
	public void ASaveMeCarriesTheRoundOnAfterTheExplosion()
	{
		Begin("SaveMeSt=1;coin=300");
		try
		{
			int saved = -1, ends = 0;
			GamePlayController.SaveMeEvent += n => saved = n;
			GameGlobals.gameEndEvent += () => ends++;
			Player.Command("click buttonStart");
			Player.Command("wait 0.5");
			Player.Command("click booster_saveMe");
			Player.Command("wait 0.5");
			Assert.Equal(50, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			GamePlayController round = GamePlayController.instance;
			Until(() => saved >= 0);
			Assert.Equal(1, saved);
			Assert.Equal(3, round.queue);
			Assert.Contains("label savedLabel: Saved!", Player.Screen(null));
			float z = round.mainMover.transform.position.z;
			Player.Command("wait 2");
			Assert.Equal(GameGlobals.GameStatus.PlayerControl, Status());
			Assert.True(round.mainMover.transform.position.z < z - 2f);
			Assert.Equal(0, ends);
			Until(() => ends > 0);
			Assert.Equal(4, round.queue);
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// A returning player whose tutorial is done, with the saved values given ("key=value;..."), at the main menu.
	static void Begin(string values)
	{
		Application.dataPath = Path.Combine(Path.GetDirectoryName(Here()), "..", "Assets");
		string save = Path.Combine(Path.GetTempPath(), "missestests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		foreach (string pair in values.Split(';', StringSplitOptions.RemoveEmptyEntries))
			gCodec.addValue(pair.Split('=')[0], int.Parse(pair.Split('=')[1]));
		gCodec.save("sval");
		Player.Start(save);
		Until(() => Application.loadedLevelName == "inductionGame");
		Player.Command("wait 1");
	}

	static string Here([CallerFilePath] string here = "")
	{
		return here;
	}

	static GameGlobals.GameStatus Status()
	{
		return Singleton<GameGlobals>.instance.getGameStatus();
	}

	static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 3000 && !condition(); i++)
			EngineLoop.Frame();
		Assert.True(condition());
	}
}
