using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class RoundTests
{
	// A round from the main menu, played as a finger plays it at the rings (z -4.5): a tap, a tap on an empty lane,
	// a hold to the end of its chain and a slide each way. World 1's first part holds exactly these symbols.
	[Fact]
	public void HitsCompleteAPieceAndPayItsCoins()
	{
		Application.dataPath = Assets();
		string save = Path.Combine(Path.GetTempPath(), "roundtests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		// A returning player (intro seen) whose tutorial is done, as the tutorial itself marks it.
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.save("sval");
		try
		{
			Player.Start(save);
			Until(() => Application.loadedLevelName == "inductionGame");
			Player.Command("wait 1");
			Player.Command("click buttonStart");
			GamePlayController round = GamePlayController.instance;
			int coins = Singleton<ResourceManager>.instance.getResourceValue("coin");

			Until(() => AtRing("touch(Clone)", -1f));
			Player.Command("touch 0 circleL");
			Player.Command("release 0 circleL");
			Player.Command("touch 1 circleR");
			Player.Command("release 1 circleR");
			Assert.Equal(2, round.queue);

			Until(() => AtRing("touch(Clone)", 0f));
			Player.Command("touch 0 circleM");
			Player.Command("wait 2.2");
			Player.Command("release 0 circleM");
			Assert.Equal(18, round.successfullyTouchedElements.eValue);

			Slide("circleL", -1f, 0);
			Assert.Equal(24, round.successfullyTouchedElements.eValue);
			Slide("circleR", 1f, 1);

			Assert.Equal(30, round.successfullyTouchedElements.eValue);
			Assert.Equal(1, round.piecesBuild.eValue);
			Assert.Equal(coins + 100, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Contains("hud text: +100", Player.Screen(null));
			Assert.Contains("label label_checkPoints: 1/2", Player.Screen(null));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The project's Assets folder, found from this file (a build with --artifacts-path runs outside the project).
	static string Assets([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..", "Assets");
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

	// A press on the slide at the ring, then a swipe of 120 pixels over three frames.
	static void Slide(string ring, float lane, int finger)
	{
		Until(() => AtRing("slideSymbol", lane));
		Player.Command("touch " + finger + " " + ring);
		Vector3 at = Camera.main.WorldToScreenPoint(GameObject.Find(ring).transform.position);
		for (int i = 1; i <= 3; i++)
			Player.Command(string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2}", finger, at.x + lane * 40f * i, at.y));
		Player.Command(string.Format(CultureInfo.InvariantCulture, "release {0} {1} {2}", finger, at.x + lane * 120f, at.y));
	}
}
