using System;
using UnityEngine;
using Xunit;
using static TestGame;

public class MissesTests
{
	// A round left to run: the symbols leave the belt untouched, each counted miss raises the queue, the fourth level
	// blows it up and the round ends once, with the score screen's event.
	[Fact]
	public void MissesUntilTheQueueExplodesEndTheRound()
	{
		StartGame(Save());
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
		StartGame(Save("SaveMeSt=1;coin=300"));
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

	static GameGlobals.GameStatus Status()
	{
		return Singleton<GameGlobals>.instance.getGameStatus();
	}
}
