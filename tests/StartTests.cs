using UnityEngine;
using Xunit;
using static TestGame;

public class StartTests
{
	// A returning player (intro seen, tutorials done, high score 12345) starts the player: FirstInit sends him
	// straight to inductionGame, which wakes at its main menu showing the saved high score and the menu's buttons.
	[Fact]
	public void ReturningPlayerStartsAtTheMainMenuWithHisHighScore()
	{
		StartGame(Save("highScore=12345"));

		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(GameGlobals.GameStatus.MAINMENU, GameGlobals.instance.getGameStatus());
		Assert.Contains("label label_mainGui_highScore_value: 12.345", Player.Screen(null));
		Assert.Contains("label label_start: Start", Player.Screen(null));
		// With the shop tutorial done the buttons stay on screen (HideMainMenuAtFirstStart parks them at x 2000 otherwise).
		Assert.Equal(0f, ObjectManager.getGameObject("containerButtonsMove").transform.localPosition.x);
	}
}
