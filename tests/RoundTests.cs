using Xunit;
using static TestGame;

public class RoundTests
{
	// A round from the main menu, played as a finger plays it at the rings (z -4.5): a tap, a tap on an empty lane,
	// a hold to the end of its chain and a slide each way; then the round is left while the piece slides out.
	[Fact]
	public void HitsCompleteAPieceAndPayItsCoins()
	{
		try
		{
			Player.Start(Save());
			StartRound();
			GamePlayController round = GamePlayController.instance;
			int coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
			TapBothSides();
			Assert.Equal(2, round.queue);
			HoldTheMiddle();
			Assert.Equal(18, round.successfullyTouchedElements.eValue);
			Slide("circleL", -1f, 0);
			Assert.Equal(24, round.successfullyTouchedElements.eValue);
			Slide("circleR", 1f, 1);
			Assert.Equal(30, round.successfullyTouchedElements.eValue);
			Assert.Equal(1, round.piecesBuild.eValue);
			Assert.Equal(coins + 100, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Contains("hud text: +100", Player.Screen(null));
			Assert.Contains("label label_checkPoints: 1/2", Player.Screen(null));

			// Leaving the round from the pause menu while the finished piece still slides out takes it away, crane and all.
			Build done = Singleton<BuildManager>.instance.exitObject;
			Player.Command("click buttonPause");
			Player.Command("wait 1");
			Player.Command("click buttonPauseMenu");
			Player.Command("wait 1");
			Assert.True(done.gO == null && done.crane == null);
		}
		finally
		{
			GameServer.Stop();
		}
	}
}
