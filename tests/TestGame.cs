// What the tests share: a save folder (a returning player's), a start of the player to the main menu, frames until a
// condition, and the symbols at the rings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	// The project folder, found from this file (a build with --artifacts-path runs outside the project).
	public static string Root([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..");
	}

	// A fresh save folder, with the project's Assets as the data path.
	public static string Folder()
	{
		Application.dataPath = Path.Combine(Root(), "Assets");
		string save = Path.Combine(Path.GetTempPath(), "tests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		return save;
	}

	// A returning player (intro seen, tutorials done, as the game itself saves them) in a fresh save folder, with the
	// saved values given ("key=value;...").
	public static string Save(string values = "")
	{
		string save = Folder();
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		foreach (string pair in values.Split(';', StringSplitOptions.RemoveEmptyEntries))
			gCodec.addValue(pair.Split('=')[0], int.Parse(pair.Split('=')[1]));
		gCodec.save("sval");
		return save;
	}

	// Starts the player on the save and runs it to the main menu.
	public static void StartGame(string save, bool wait = true)
	{
		Player.Start(save);
		ToMainMenu(wait);
	}

	// Runs the started player into the game scene (its main menu), then a second more unless told not to.
	public static void ToMainMenu(bool wait = true)
	{
		Until(() => Application.loadedLevelName == "inductionGame");
		if (wait)
			Player.Command("wait 1");
	}

	public static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 6000 && !condition(); i++)
			EngineLoop.Frame();
		Assert.True(condition());
	}

	// Runs frames, letting real time pass for the server stand-in, until done holds (at most ~5 s).
	public static void Served(Func<bool> done, int frames = 100, int sleep = 50)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineLoop.Frame();
			Thread.Sleep(sleep);
		}
	}

	// An active object of the name at the rings (z -4.5) of the lane (of any lane when lane is null), not among those
	// played.
	public static GameObject AtRing(string name, float? lane, HashSet<GameObject> played = null)
	{
		return EngineLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && (played == null || !played.Contains(g))
			&& (lane == null || Math.Abs(g.transform.position.x - lane.Value) < 0.1f) && Math.Abs(g.transform.position.z + 4.5f) < 0.3f);
	}

	// From the main menu: a tap on each side, a hold to the end of its chain and a slide each way finish world 1's first
	// piece (its first part holds exactly these symbols); then nothing more is hit until the score screen has counted up.
	public static void PlayAPieceAndLose(int cheatedCheckpoints = 0)
	{
		StartRound();
		GamePlayController.instance.checkPointsReached.eValue += cheatedCheckpoints;
		TapBothSides();
		HoldTheMiddle();
		Slide("circleL", -1f, 0);
		Slide("circleR", 1f, 1);
		Assert.Equal(1, GamePlayController.instance.piecesBuild.eValue);
		Until(() => Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.SCORESCREEN);
		Player.Command("wait 4");
	}

	// From the main menu to the round's first symbol at the rings.
	public static void StartRound()
	{
		ToMainMenu();
		Player.Command("click buttonStart");
		Until(() => AtRing("touch(Clone)", -1f) != null);
	}

	// A tap on the left symbol, and one on the right lane, which is empty.
	public static void TapBothSides()
	{
		Player.Command("touch 0 circleL");
		Player.Command("release 0 circleL");
		Player.Command("touch 1 circleR");
		Player.Command("release 1 circleR");
	}

	// A hold on the middle symbol to the end of its chain.
	public static void HoldTheMiddle()
	{
		Until(() => AtRing("touch(Clone)", 0f) != null);
		Player.Command("touch 0 circleM");
		Player.Command("wait 2.2");
		Player.Command("release 0 circleM");
	}

	// A press on the slide at the ring, then a swipe of 120 pixels over three frames.
	public static void Slide(string ring, float lane, int finger)
	{
		Until(() => AtRing("slideSymbol", lane) != null);
		Player.Command("touch " + finger + " " + ring);
		Vector3 at = Camera.main.WorldToScreenPoint(GameObject.Find(ring).transform.position);
		for (int i = 1; i <= 3; i++)
			Player.Command(string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2}", finger, at.x + lane * 40f * i, at.y));
		Player.Command(string.Format(CultureInfo.InvariantCulture, "release {0} {1} {2}", finger, at.x + lane * 120f, at.y));
	}
}
