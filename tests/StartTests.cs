using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class StartTests
{
	// The project's Assets folder, found from this file (a build with --artifacts-path runs outside the project).
	static string Assets([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..", "Assets");
	}

	// A returning player (intro seen, tutorials done, high score 12345) starts the player: FirstInit sends him
	// straight to inductionGame, which wakes at its main menu showing the saved high score and the menu's buttons.
	[Fact]
	public void ReturningPlayerStartsAtTheMainMenuWithHisHighScore()
	{
		Application.dataPath = Assets();
		string save = Path.Combine(Path.GetTempPath(), "starttests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("highScore", 12345);
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.save("sval");

		Player.Start(save);
		for (int i = 0; i < 300 && Application.loadedLevelName != "inductionGame"; i++)
			EngineLoop.Frame();
		Player.Command("wait 1");

		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(GameGlobals.GameStatus.MAINMENU, GameGlobals.instance.getGameStatus());
		Assert.Contains("label label_mainGui_highScore_value: 12.345", Player.Screen(null));
		Assert.Contains("label label_start: Start", Player.Screen(null));
		// With the shop tutorial done the buttons stay on screen (HideMainMenuAtFirstStart parks them at x 2000 otherwise).
		Assert.Equal(0f, ObjectManager.getGameObject("containerButtonsMove").transform.localPosition.x);
	}
}
