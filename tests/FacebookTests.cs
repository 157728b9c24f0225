using System.IO;
using Prime31;
using UnityEngine;
using Xunit;
using static TestGame;

// Each test runs in a process of its own (tests/run.sh), so the Facebook stand-in's graph starts as facebook-data.json has it.
public class FacebookTests
{
	// The Graph stand-in's data, found from this project.
	public FacebookTests()
	{
		Facebook.dataFile = Path.Combine(Root(), "stubs", "Prime31", "facebook-data.json");
	}

	// The player logs in from the options; the friends' pictures come over HTTP from the server stand-in.
	static void LogIn()
	{
		Player.Command("click buttonOptions");
		Player.Command("wait 0.5");
		Player.Command("click buttonFbLogin");
		Served(() => FacebookFriends.instance.isFriendsDataReady, 200, 20);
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
		string save = Save();
		StartGame(save);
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

		StartGame(save);
		Player.Command("wait 3");
		Assert.True(SocialNetworkingInterface.instance.isSessionValidAndFacebookActivatedByUser());
		Assert.Equal(5000, Coins());
	}

	// The board lists the app-using friends and the player as the Graph stand-in answers them: names, scores (best
	// first) and the pictures downloaded from stubs/Server/www/pictures (4x4 placeholders, not the default picture).
	[Fact]
	public void FriendsBoardIsFilledFromTheGraph()
	{
		StartGame(Save());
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
		string save = Save();
		StartGame(save);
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
		StartGame(save);
		Player.Command("wait 2");
		Player.Command("click buttonOptions");
		Player.Command("wait 0.5");
		Player.Command("click optionsBack");
		Player.Command("wait 4");
		Assert.Equal(7500, Coins());
	}
}
