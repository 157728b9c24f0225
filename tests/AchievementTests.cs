using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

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
			Player.Start(save);
			Until(() => Application.loadedLevelName == "inductionGame");
			Player.Command("wait 1");
			Player.Command("click buttonStart");
			int coins = Singleton<ResourceManager>.instance.getResourceValue("coin");
			for (int tap = 0; tap < 2; tap++)
			{
				Until(() => !AtRing("touch(Clone)", -1f));
				Until(() => AtRing("touch(Clone)", -1f));
				Player.Command("touch 0 circleL");
				Player.Command("release 0 circleL");
			}
			Assert.False(Singleton<AchievementManager>.instance.isAchievementActive("tapTouch1"));
			Assert.Equal(coins + 250, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Equal(2, (int)gCodec.load("achval")["tapTouch1"]);

			Player.Start(save);
			Until(() => Application.loadedLevelName == "inductionGame");
			Assert.False(Singleton<AchievementManager>.instance.isAchievementActive("tapTouch1"));
			Assert.True(Singleton<AchievementManager>.instance.isAchievementActive("playGames1"));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The gift adds its 500 coins once; a second tap the same day adds nothing. The day the game reads is the machine's
	// local date (TimeManager.GetLocalTime, DateTime.Now): moving the time zone from UTC-12 to UTC+14 puts the clock 26
	// hours on, so the next start of the game is on a later date and the gift can be taken again.
	[Fact]
	public void DailyGiftIsGrantedOnceADay()
	{
		string save = Save();
		try
		{
			Zone("Etc/GMT+12");
			Player.Start(save);
			Until(() => Application.loadedLevelName == "inductionGame");
			Player.Command("wait 1");
			Player.Command("click buttonDailyGift");
			Player.Command("wait 1");
			Assert.Equal(500, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Player.Command("click coins");
			Player.Command("click buttonDailyGift");
			Player.Command("wait 1");
			Assert.Equal(500, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Contains("label coins: 500", Player.Screen(null));

			Zone("Etc/GMT-14");
			Player.Start(save);
			Until(() => Application.loadedLevelName == "inductionGame");
			Player.Command("wait 1");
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

	// A returning player (intro seen, tutorial done), as the game itself saves it.
	static string Save([CallerFilePath] string here = "")
	{
		Application.dataPath = Path.Combine(Path.GetDirectoryName(here), "..", "Assets");
		string save = Path.Combine(Path.GetTempPath(), "achievementtests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.save("sval");
		return save;
	}

	static void Zone(string tz)
	{
		Environment.SetEnvironmentVariable("TZ", tz);
		TimeZoneInfo.ClearCachedData();
	}

	static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 3000 && !condition(); i++)
			EngineLoop.Frame();
		Assert.True(condition());
	}

	static bool AtRing(string name, float lane)
	{
		return EngineLoop.AllObjects().Any(g => g.name == name && g.activeInHierarchy
			&& Math.Abs(g.transform.position.x - lane) < 0.1f && Math.Abs(g.transform.position.z + 4.5f) < 0.3f);
	}
}
