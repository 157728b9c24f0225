using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

// Each test runs in a process of its own (tests/run.sh), so the Facebook stand-in's graph starts as facebook-data.json has it.
public class FacebookTests
{
	static string Root([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..");
	}

	// Starts the player on a fresh save past the intro and the tutorials and runs it to the main menu.
	static string StartGame()
	{
		Application.dataPath = Path.Combine(Root(), "Assets");
		string save = Path.Combine(Path.GetTempPath(), "facebooktests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.save("sval");
		Restart(save);
		return save;
	}

	static void Restart(string save)
	{
		Player.Start(save);
		Facebook.dataFile = Path.Combine(Root(), "stubs", "Prime31", "facebook-data.json");
		for (int i = 0; i < 300 && Application.loadedLevelName != "inductionGame"; i++)
			EngineLoop.Frame();
		Player.Command("wait 1");
	}

	// The player logs in from the options; the friends' pictures come over HTTP from the server stand-in.
	static void LogIn()
	{
		Player.Command("click buttonOptions");
		Player.Command("wait 0.5");
		Player.Command("click buttonFbLogin");
		for (int i = 0; i < 200 && !FacebookFriends.instance.isFriendsDataReady; i++)
		{
			EngineLoop.Frame();
			Thread.Sleep(20);
		}
	}

	static int Coins()
	{
		return ResourceManager.instance.getResourceValue("coin");
	}

	// 5000 coins with the loginReward notification on the first login; nothing more after logging out and in, nor
	// after a restart (which logs in again by itself).
	[Fact]
	public void LoginRewardIsPaidOnce()
	{
		string save = StartGame();
		LogIn();
		Assert.Equal(5000, Coins());
		Assert.Equal("Thanks for logging in: coins for you!", NotificationManager.currentText);
		Assert.Equal(1, ValueManagerIO.instance.GetValue("fbLoginReward"));

		Player.Command("wait 1");
		Player.Command("click buttonFbLogout");
		Player.Command("wait 0.5");
		Assert.Contains("label label_fbLogin: Log in with Facebook", Player.Screen(null));
		Player.Command("click buttonFbLogin");
		Player.Command("wait 3");
		Assert.Contains("label label_fbLogout: Log out of Facebook", Player.Screen(null));
		Assert.Equal(5000, Coins());

		Restart(save);
		Player.Command("wait 3");
		Assert.True(SocialNetworkingInterface.instance.isSessionValidAndFacebookActivatedByUser());
		Assert.Equal(5000, Coins());
	}

	// The board lists the app-using friends and the player as the Graph stand-in answers them: names, scores (best
	// first) and the pictures downloaded from stubs/Server/www/pictures (4x4 placeholders, not the default picture).
	[Fact]
	public void FriendsBoardIsFilledFromTheGraph()
	{
		StartGame();
		LogIn();
		Player.Command("click optionsBack");
		Player.Command("wait 1");
		Player.Command("click buttonFriends");
		Player.Command("wait 1");

		GameObject content = ObjectManager.getGameObject("gridViewFriendsList").GetComponent<GridView>().contentParent;
		Assert.Equal(new[] { "label name: Bea Miller", "label score: 4.200", "label name: Dana Okafor", "label score: 2.300",
			"label name: Sam Local", "label score: 1.500", "label name: Carl Novak", "label score: 900" },
			Player.Screen(content).FindAll(l => l.StartsWith("label name") || l.StartsWith("label score")));
		GridViewFbUserPic[] pictures = content.GetComponentsInChildren<GridViewFbUserPic>();
		Assert.Equal(4, pictures.Length);
		foreach (GridViewFbUserPic picture in pictures)
			Assert.Equal(4, picture.tex.mainTexture.width);
	}

	// Carl (900) challenged the player, whose Facebook score is 1500: back at the main menu the player gets the
	// socialChallengeWin notification and 2500 coins, Carl's request is deleted and kept as done; Bea (4200) pays
	// nothing. Neither another visit of the menu nor a restart pays again.
	[Fact]
	public void LowerScoreChallengePaysOnce()
	{
		string save = StartGame();
		LogIn();
		Player.Command("click optionsBack");
		Player.Command("wait 1");
		Assert.Equal("You beat Carl Novak: coins for you!", NotificationManager.currentText);
		Player.Command("wait 3");
		Assert.Equal(7500, Coins());
		Assert.Contains("DELETE 700001_100001 {}", Facebook.posted);
		Assert.Contains("700001;100003;N;N;N;1", P31Prefs.getString("AppRequestManager-Data"));
		Assert.Contains("700002;100002;Bea Miller;N;challenge;0", P31Prefs.getString("AppRequestManager-Data"));

		Player.Command("click buttonOptions");
		Player.Command("wait 0.5");
		Player.Command("click optionsBack");
		Player.Command("wait 4");
		Restart(save);
		Player.Command("wait 2");
		Player.Command("click buttonOptions");
		Player.Command("wait 0.5");
		Player.Command("click optionsBack");
		Player.Command("wait 4");
		Assert.Equal(7500, Coins());
	}
}
