using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

public class CompetitionTests
{
	// The server stand-in's answer (stubs/Server/www/competition/data.txt) reaches the banner and the competition screen.
	[Fact]
	public void BannerAndCompetitionScreenShowTheServersAnswer()
	{
		StartGame(Save(), false);
		// The banner is read only once the manager reports a competition.
		Served(() => CompetitionManager.instance.isCompetitionAvailable());
		Player.Command("wait 1");
		Assert.Contains("label labelCompetizione: Win a wireless charger!", Player.Screen(null));

		Player.Command("click mainButtonComp");
		Served(() => Player.Screen(null).Contains("label name: Clara S."));
		// The dump is limited to the panel that holds label_winner, so these checks see that
		// panel's labels only.
		List<string> screen = Player.Screen(ObjectManager.getGameObject("label_winner").transform.parent.gameObject);
		Assert.Contains("label label_serverMonth_act: June 2014", screen);
		Assert.Contains("label label_winner: Anna K.", screen);
		Assert.Contains("label label_highScore_data: 1.234.567", screen);
		Assert.Contains("label label_highScore_info_data: A wireless charger for the best score of the month", screen);
		Assert.DoesNotContain("label label_noWinner: No winner last month", screen);
		// Rows appear in rank order, so Clara S., the name waited for above, comes last.
		Assert.Equal(new[] { "label rank: 1", "label name: Anna K.", "label rank: 2", "label name: Ben M.", "label rank: 3", "label name: Clara S." },
			screen.FindAll(l => l.StartsWith("label rank") || l.StartsWith("label name")));
	}

	// An answer with a version above the app's (100) opens the update dialog; participating from the score screen
	// then shows the versionUpdate notification and opens no campaign page.
	[Fact]
	public void ParticipationIsRefusedForANewerServerVersion()
	{
		string save = Save();
		StartGame(save, false);
		Served(() => CompetitionManager.instance.isCompetitionAvailable());
		string answer = Path.Combine(save, "answer.txt");
		File.WriteAllText(answer, File.ReadAllText(Path.Combine(Root(), "stubs", "Server", "www", "competition", "data.txt")).Replace("version=100;", "version=101;"));
		CompetitionManager.instance.url = new Uri(answer).AbsoluteUri;
		CompetitionManager.instance.clearCachedData();
		// A resume triggers the refetch, and the wait below proves that the new version was
		// stored.
		Player.Command("send Managers/CompetitionManager OnApplicationPause False");
		Served(() => GlobalValueManager.getStringValue("version") == "101");
		EngineLoop.Frame();
		Assert.Contains("label Label_headline: A new version is available. Please update the game.", Player.Screen(null));

		// The console is restored in finally, so a failing step leaves no capture behind.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Player.Command("send GUIManager showGUI scoreScreen");
			Player.Command("send ScoreScreen ClickParticipate");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("Please update the game to take part", NotificationManager.currentText);
		// No OpenURL in the log means no campaign page was opened.
		Assert.DoesNotContain("OpenURL", log.ToString());
	}
}
