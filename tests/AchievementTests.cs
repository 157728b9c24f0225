using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

public class AchievementTests
{
	// Two taps on symbols in a round complete tapTouch1 (target 2 in the scene): the award adds 250 coins, the count is
	// saved, and a new start of the engine on the same save reads it back as completed.
	[Fact]
	public void TapsInARoundCompleteAnAchievement()
	{
		string save = Save();
		try
		{
			StartGame(save);
			Player.Command("click buttonStart");
			int coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
			for (int tap = 0; tap < 2; tap++)
			{
				Until(() => AtRing("touch(Clone)", -1f) == null);
				Until(() => AtRing("touch(Clone)", -1f) != null);
				Player.Command("touch 0 circleL");
				Player.Command("release 0 circleL");
			}
			Assert.False(Singleton<AchievementManager>.instance.isAchievementActive("tapTouch1"));
			Assert.Equal(coins + 250, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Equal(2, (int)gCodec.load("achval")["tapTouch1"]);

			StartGame(save, false);
			Assert.False(Singleton<AchievementManager>.instance.isAchievementActive("tapTouch1"));
			Assert.True(Singleton<AchievementManager>.instance.isAchievementActive("playGames1"));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The gift adds its 500 coins once; a second tap in a row the same day (with the menu shown, as showing it clears the
	// tapped button) reaches the game's check and adds nothing. The day the game reads is the machine's local date
	// (TimeManager.GetLocalTime, DateTime.Now): moving the time zone from UTC-12 to UTC+14 puts the clock 26 hours on, so
	// the next start of the game is on a later date and the gift can be taken again.
	[Fact]
	public void DailyGiftIsGrantedOnceADay()
	{
		string save = Save();
		try
		{
			Zone("Etc/GMT+12");
			StartGame(save);
			Player.Command("wait 1");
			Player.Command("click buttonDailyGift");
			Player.Command("wait 1");
			Assert.Equal(500, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			Player.Command("click buttonDailyGift");
			Player.Command("wait 1");
			Assert.Contains("give Gift! awardKey exist!", log.ToString());
			Assert.Equal(500, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Contains("label coins: 500", Player.Screen(null));

			Zone("Etc/GMT-14");
			StartGame(save);
			Assert.False(Singleton<DailyGiftManager>.instance.IsGiftAlreadyGivenToday("daily"));
			Player.Command("click buttonDailyGift");
			Player.Command("wait 1");
			Assert.Equal(1000, Singleton<ResourceManager>.instance.getResourceValue("coin"));
		}
		finally
		{
			Zone(null);
			GameServer.Stop();
		}
	}

	static void Zone(string tz)
	{
		Environment.SetEnvironmentVariable("TZ", tz);
		TimeZoneInfo.ClearCachedData();
	}
}
