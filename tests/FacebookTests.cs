using System.IO;
using System.Text.RegularExpressions;
using Prime31;
using UnityEngine;
using Xunit;
using static TestGame;

// Each test starts on a fresh save folder, so the Facebook stand-in's graph starts as facebook-data.json has it.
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

	// The Graph stand-in answers from a copy of its data with the edit made.
	static void EditGraph(System.Func<string, string> edit)
	{
		string data = Path.Combine(Folder(), "facebook-data.json");
		File.WriteAllText(data, edit(File.ReadAllText(Facebook.dataFile)));
		Facebook.dataFile = data;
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
	// Given another row prefab, the board's next build uses it.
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

		// A board given another row prefab builds its next rows from it: the competition's rows carry no picture.
		Player.Command("send gridViewFriendsList setElementPath competition/participantRow");
		Player.Command("click friendsBack");
		Player.Command("wait 1");
		Player.Command("click buttonFriends");
		Player.Command("wait 1");
		Assert.Empty(content.GetComponentsInChildren<GridViewFbUserPic>());
		Assert.Equal(4, Player.Screen(content).FindAll(l => l.StartsWith("label name")).Count);
	}

	// Carl (900) challenged the player, whose Facebook score is 1500: 2500 coins at the login. A round of 43 pieces (as
	// the Induction console's cheat adds them) scores 4300 and beats Bea (4200): the score screen pays 2500 once, though
	// the requests it fetches at its end arrive while her coins are counted. A restart on a copy of the save (so that
	// nothing in memory carries over) pays nothing more and reads the posted score back from the graph.
	[Fact]
	public void LowerScoreChallengePaysOnce()
	{
		string save = Save();
		StartGame(save);
		LogIn();
		Player.Command("click optionsBack");
		Player.Command("wait 4");
		Assert.Equal(7500, Coins());

		Player.Command("click buttonStart");
		Until(() => AtRing("touch(Clone)", -1f) != null);
		GamePlayController.instance.piecesBuild.eValue = 43;
		Until(() => GameGlobals.instance.getGameStatus() == GameGlobals.GameStatus.SCORESCREEN);
		Player.Command("wait 8");
		Assert.Equal(10000, Coins());

		string again = Folder();
		foreach (string file in Directory.GetFiles(save))
			File.Copy(file, Path.Combine(again, Path.GetFileName(file)));
		StartGame(again);
		Player.Command("wait 4");
		Assert.Equal(10000, Coins());
		Assert.Equal(4300, FacebookFriends.instance.fbFriends["100001"].fbScore);
	}

	// A challenge sent from the friends board registers its object, titled with the friend's name, and posts its story.
	[Fact]
	public void AChallengeIsPostedToTheGraph()
	{
		StartGame(Save());
		LogIn();
		Player.Command("click optionsBack");
		Player.Command("wait 4");
		Player.Command("click buttonFriends");
		Player.Command("wait 2");
		Player.Command("click 3/uid");
		Player.Command("wait 2");
		Assert.Contains(Facebook.posted, p => p.StartsWith("POST me/objects/induction:challenge ") && p.Contains("Carl Novak"));
		Assert.Contains(Facebook.posted, p => p.StartsWith("POST me/induction:send "));
	}

	// The Graph's /scores answer gives the score as a numeric string: the friends' scores are read as numbers.
	[Fact]
	public void ScoresGivenAsStringsAreRead()
	{
		EditGraph(text => Regex.Replace(text, "\"score\": (\\d+)", "\"score\": \"$1\""));
		StartGame(Save());
		LogIn();
		Assert.Equal(4200, FacebookFriends.instance.fbFriends["100002"].fbScore);
	}

	// The game opens from Bea's challenge, whose message holds a semicolon; after a restart on a copy of the save it is
	// still her pending challenge, message and all.
	[Fact]
	public void ALaunchRequestIsRestoredWhole()
	{
		EditGraph(text => text.Replace("Beat my score!", "Beat my score; if you can!"));
		FacebookAndroid.launchUrl = "fbconnect://authorize?request_ids=700002&ref=notif";
		string save = Save();
		StartGame(save);
		LogIn();
		Player.Command("wait 4");
		FacebookAndroid.launchUrl = string.Empty;

		string again = Folder();
		foreach (string file in Directory.GetFiles(save))
			File.Copy(file, Path.Combine(again, Path.GetFileName(file)));
		StartGame(again);
		Player.Command("wait 4");
		fbRequest request = AppRequestManager.instance.getRequestById("700002");
		Assert.NotNull(request);
		Assert.Equal("challenge", request.data);
		Assert.Equal("Beat my score; if you can!", request.msg);
	}

	// After the game is reset from the options, the next friends reload saves no invited friend back.
	[Fact]
	public void ResetInvitesStayEmpty()
	{
		string save = Save();
		PlayerPrefs.SetString("FriendsInviteManager-invitedFriends", "100005");
		PlayerPrefs.Save();
		StartGame(save);
		Player.Command("click buttonOptions");
		Player.Command("wait 1");
		Player.Command("click buttonReset");
		Player.Command("wait 1");
		Player.Command("click btn_yes");
		Player.Command("wait 1");
		LogIn();
		Assert.Equal(string.Empty, PlayerPrefs.GetString("FriendsInviteManager-invitedFriends"));
	}
}
