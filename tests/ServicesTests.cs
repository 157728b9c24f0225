using UnityEngine;
using Xunit;
using static TestGame;

public class ServicesTests
{
	// No native dialog left open by an earlier test.
	public ServicesTests()
	{
		EtceteraAndroid.dialog = null;
	}

	// Four rounds counted before: the fifth round's end opens the device's review prompt, and "never" is saved.
	[Fact]
	public void RatePromptOpensAfterTheFifthRound()
	{
		try
		{
			StartGame(Save("lPlayed=4"));
			Assert.Null(EtceteraAndroid.dialog);
			Player.Command("click buttonStart");
			Until(() => EtceteraAndroid.dialog != null);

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
			StartGame(Save("lPlayed=0"));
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
