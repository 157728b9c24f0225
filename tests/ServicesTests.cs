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

	// A round is logged to both analytics trackers from its start to its end, and recorded: the score screen's replay
	// button plays it.
	[Fact]
	public void ARoundIsTrackedAndRecorded()
	{
		try
		{
			string save = Save();
			PlayerPrefs.SetInt("everyPlayActivatedByUser", 1);
			StartGame(save);
			Player.Command("click buttonStart");
			Player.Command("wait 1");
			Assert.True(Everyplay.IsRecording());
			Until(() => GameGlobals.instance.getGameStatus() == GameGlobals.GameStatus.SCORESCREEN);
			Player.Command("wait 4");
			string end = " {checkPoint=1, checkPointsReached=0, screws=0, builds=0, score=0, coinsCollected=0, coinsTotal=0, world=0, timePlayed=17}";
			Assert.Equal(new[] { "session FLURRYKEY0000001", "logEvent GameStarted", "logEvent GameEnd" + end }, FlurryAndroid.events);
			Assert.Equal(new[] { "gamsta", "gamend" + end }, AdjustSdk.Adjust.events);
			Assert.False(Everyplay.IsRecording());
			Player.Command("click replayButton");
			Player.Command("wait 1");
			Assert.Equal(new[] { "play last recording" }, Everyplay.shown);
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// With the ad info from the server, the main network netB has no ad to give: AdManager's ad goes to its fallback.
	[Fact]
	public void AnAdWithoutFillGoesToTheFallback()
	{
		try
		{
			StartGame(Save());
			Player.Command("send AdManager LoadOnlineData");
			Served(() => AdNetworkProvider.record.Contains("netB: fallbacks image netA, video netA"));
			AdNetworkProvider.record.Clear();
			Player.Command("send AdManager ShowAd menu");
			Assert.Equal(new[] { "netB: no fill for image ad menu, fallback netA", "netA: show image ad menu" }, AdNetworkProvider.record);
		}
		finally
		{
			GameServer.Stop();
		}
	}
}
