using Xunit;
using static TestGame;

public class RoundTests
{
	// A round from the main menu, played as a finger plays it at the rings (z -4.5): a tap, a tap on an empty lane,
	// a hold to the end of its chain and a slide each way.
	[Fact]
	public void HitsCompleteAPieceAndPayItsCoins()
	{
		try
		{
			Player.Start(Save());
			int coins = 0;
			PlayAPieceAndLose(step =>
			{
				GamePlayController round = GamePlayController.instance;
				if (step == 0)
					coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
				if (step == 1)
					Assert.Equal(2, round.queue);
				if (step > 1)
					Assert.Equal(new[] { 18, 24, 30 }[step - 2], round.successfullyTouchedElements.eValue);
				if (step < 4)
					return;
				Assert.Equal(coins + 100, Singleton<ResourceManager>.instance.getResourceValue("coin"));
				Assert.Contains("hud text: +100", Player.Screen(null));
				Assert.Contains("label label_checkPoints: 1/2", Player.Screen(null));
			});
		}
		finally
		{
			GameServer.Stop();
		}
	}
}
