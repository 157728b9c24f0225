using System.Collections;
using UnityEngine;
using Xunit;
using static TestGame;

public class RoundEndTests
{
	// A round with one finished piece (30 hits: 10 screws, 100 coins), then misses until the queue explodes: the score
	// screen counts up to (10 + 100 x 1 piece) x 1 checkpoint = 110, the new high score.
	[Fact]
	public void ScoreScreenCountsUpToTheRoundsFigures()
	{
		string save = Save();
		try
		{
			Player.Start(save);
			PlayAPieceAndLose();
			Assert.Contains("label label_screws_value: 10", Player.Screen(null));
			Assert.Contains("label label_builds_value: 100", Player.Screen(null));
			Assert.Contains("label label_builds: 1 builds", Player.Screen(null));
			Assert.Contains("label label_checkPoints_value: 1", Player.Screen(null));
			Assert.Contains("label label_score_value: 110", Player.Screen(null));
			Assert.Contains("label label_coins_collected: 100", Player.Screen(null));
			Assert.Contains("label label_highScoer_value: 110", Player.Screen(null));
			Assert.Equal(110, (int)gCodec.load("sval")["highScore"]);
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The round's high score and coins, and world 2 unlocked in the round (its tenth checkpoint: eight added as the
	// gameplay console's cheat adds them, then the piece, with the game's test values of one piece per checkpoint; the
	// score screen's career badge counts the nine new ones), are saved and read back by a new start of the engine on the
	// same saved prefs.
	[Fact]
	public void ProgressSurvivesARestart()
	{
		string save = Save();
		try
		{
			Player.Start(save);
			Singleton<Preferences>.instance.useTestValues = true;
			PlayAPieceAndLose(8);
			GameGlobalsInduction progress = Singleton<GameGlobalsInduction>.instance;
			Assert.Equal(1, progress.unlockedWorlds);
			Assert.Equal(10, progress.checkPoints.eValue);
			int highScore = progress.highScore.eValue, coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
			Assert.Equal(1100, highScore);
			Assert.Contains("label countLabel: 9", Player.Screen(ObjectManager.getGameObject("careerCountSS")));

			StartGame(save);
			progress = Singleton<GameGlobalsInduction>.instance;
			Assert.Equal(highScore, progress.highScore.eValue);
			Assert.Equal(1, progress.unlockedWorlds);
			Assert.Equal(10, progress.checkPoints.eValue);
			Assert.Equal(coins, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Contains("label label_mainGui_highScore_value: 1.100", Player.Screen(null));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// Reset from the options: cancelling the dialog keeps everything, accepting it wipes the saved tables and reloads the
	// scene with the first-start values (the tutorial is on again).
	[Fact]
	public void ResetWipesTheProgress()
	{
		string save = Save();
		gCodec.createNewTable();
		gCodec.addValue("highScore", 5000);
		gCodec.addValue("checkPoints", 12);
		gCodec.addValue("unlockedWorlds", 1);
		gCodec.addValue("coin", 3000);
		gCodec.save("sval");
		try
		{
			StartGame(save);
			Player.Command("click buttonOptions");
			Player.Command("wait 1");
			Player.Command("click buttonReset");
			Player.Command("wait 1");
			Assert.Contains("label Label_txt: Do you really want to delete all progress?", Player.Screen(null));
			Player.Command("click btn_no");
			Player.Command("wait 1");
			Assert.DoesNotContain("label Label_txt: Do you really want to delete all progress?", Player.Screen(null));
			Assert.Equal(5000, Singleton<GameGlobalsInduction>.instance.highScore.eValue);
			Assert.Equal(3000, Singleton<ResourceManager>.instance.getResourceValue("coin"));

			Player.Command("click buttonReset");
			Player.Command("wait 1");
			Player.Command("click btn_yes");
			Player.Command("wait 1");
			GameGlobalsInduction progress = Singleton<GameGlobalsInduction>.instance;
			Assert.Equal(0, progress.highScore.eValue);
			Assert.Equal(1, progress.checkPoints.eValue);
			Assert.Equal(0, progress.unlockedWorlds);
			Assert.Equal(0, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.True(Singleton<TutorialManager>.instance.tutorialOn);
			Hashtable saved = gCodec.load("sval");
			Assert.Equal(0, (int)saved["highScore"]);
			Assert.False(saved.ContainsKey("tutDone"));
			Assert.Contains("label label_mainGui_highScore_value: 0", Player.Screen(null));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The pause button stops the round: the pause menu shows and the belt holds; resume moves it on.
	[Fact]
	public void PauseHoldsTheBeltUntilResume()
	{
		try
		{
			Player.Start(Save());
			StartRound();
			Transform belt = ObjectManager.getGameObject("procLevelManager").transform;
			Player.Command("click buttonPause");
			Player.Command("wait 1");
			float z = belt.position.z;
			Assert.Contains("label label_paused: Paused", Player.Screen(null));
			Player.Command("wait 1");
			Assert.Equal(z, belt.position.z);
			Player.Command("click buttonResume");
			Player.Command("wait 1");
			Assert.NotEqual(z, belt.position.z);
		}
		finally
		{
			GameServer.Stop();
		}
	}
}
