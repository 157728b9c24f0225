using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	static string Root([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..");
	}

	// No native dialog left open by an earlier test.
	public ServicesTests()
	{
		EtceteraAndroid.dialog = null;
	}

	// Starts the player on a fresh save past the intro and the tutorials, with the rounds counted so far, at the main menu.
	static void StartGame(int roundsCounted)
	{
		Application.dataPath = Path.Combine(Root(), "Assets");
		string save = Path.Combine(Path.GetTempPath(), "servicestests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.addValue("lPlayed", roundsCounted);
		gCodec.save("sval");
		Player.Start(save);
		for (int i = 0; i < 300 && Application.loadedLevelName != "inductionGame"; i++)
			EngineLoop.Frame();
		Player.Command("wait 1");
	}

	// Four rounds counted before: the fifth round's end opens the device's review prompt, and "never" is saved.
	[Fact]
	public void RatePromptOpensAfterTheFifthRound()
	{
		try
		{
			StartGame(4);
			Assert.Null(EtceteraAndroid.dialog);
			Player.Command("click buttonStart");
			for (int i = 0; i < 3000 && EtceteraAndroid.dialog == null; i++)
				EngineLoop.Frame();

			Assert.True(EtceteraAndroid.dialog.review);
			Assert.Equal(new[] { "Rate now", "Later", "Never" }, EtceteraAndroid.dialog.buttons);
			Player.Command("alert Never");
			Assert.Equal(1, (int)gCodec.load("sval")["rated"]);
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The back key pauses and asks; the second button closes the alert and the game goes on.
	[Fact]
	public void QuitAlertResumesOnItsSecondButton()
	{
		try
		{
			StartGame(0);
			Player.Command("key Escape");
			Assert.Equal("Quit", EtceteraAndroid.dialog.title);
			Assert.True(GameGlobals.instance.isMasterGamePause());

			Player.Command("alert 2");
			Assert.Null(EtceteraAndroid.dialog);
			Assert.False(GameGlobals.instance.isMasterGamePause());
			Assert.False(Application.quitRequested);
			Player.Command("wait 1");
			Assert.Contains("label label_start: Start", Player.Screen(null));
		}
		finally
		{
			GameServer.Stop();
		}
	}
}
