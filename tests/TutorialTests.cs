using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

public class TutorialTests
{
	// A first start: the round is the tutorial (layouts of world_4), played through its phases as a finger plays them at
	// the rings; then the shop tutorial (buy item 4, Save me) completes it. A second start on the same save is normal.
	[Fact]
	public void FirstStartRunsTheTutorialAndACompletedOneIsNotShownAgain()
	{
		string save = Folder();
		try
		{
			StartGame(save);
			Assert.Equal(2000f, GameObject.Find("containerButtonsMove").transform.localPosition.x);
			Player.Command("click buttonStart");
			Player.Command("wait 1");
			Assert.True(GamePlayController.instance.IsTutorialOn());

			Tap("circleM", 0f);
			Assert.Contains("label tutorialTouch: Tap the symbol in the ring!", Player.Screen(null));
			NextAtRing(0f);
			Assert.Contains("label tutorialHold: Hold the symbol until the line has passed!", Player.Screen(null));
			Player.Command("touch 0 circleM");
			Player.Command("wait 1.5");
			Player.Command("release 0 circleM");
			Assert.Equal(TutorialManager.TutStatus.Double, TutorialManager.instance.GetTutorialStatus());
			Tap("circleL", -1f, "circleR");
			Tap("circleM", 0f);
			Tap("circleM", 0f);
			Assert.Contains("label tutorialError: Every miss raises the queue!", Player.Screen(null));

			// The fever demo, then taps until the tutorial's checkpoint; its hints run out and the score screen points at
			// the shop.
			Player.Command("wait 12");
			while (true)
			{
				GameObject next = null;
				Until(() => GameObject.Find("tutFinished") != null || (next = AtRing("touch(Clone)", null, played)) != null);
				if (next == null)
					break;
				Tap(new[] { "circleL", "circleM", "circleR" }[Mathf.RoundToInt(next.transform.position.x) + 1], next.transform.position.x);
			}
			Player.Command("wait 25");
			Until(() => GameObject.Find("shopArrow") != null);
			Player.Command("click buttonShop");
			Player.Command("wait 1");
			Assert.Contains("label boosterArrow: Buy this booster!", Player.Screen(null));
			Player.Command("click rowSaveMe(Clone)/buy");
			Player.Command("wait 1");
			Player.Command("click btn_yes");
			Player.Command("wait 1");
			Hashtable sval = gCodec.load("sval");
			Assert.Equal(1, (int)sval["tutDone"]);
			Assert.Equal(1, (int)sval["shopTutorDone"]);
			Assert.Equal(1, (int)sval["lPlayed"]);
			Assert.Equal(1, (int)sval["builds"]);

			StartGame(save);
			Assert.Equal(0f, GameObject.Find("containerButtonsMove").transform.localPosition.x);
			Player.Command("click buttonStart");
			Player.Command("wait 12");
			Assert.False(GamePlayController.instance.IsTutorialOn());
			Assert.DoesNotContain(Player.Screen(null), l => l.StartsWith("label tutorial"));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	static readonly HashSet<GameObject> played = new HashSet<GameObject>();

	static void NextAtRing(float lane)
	{
		GameObject at = null;
		Until(() => (at = AtRing("touch(Clone)", lane, played)) != null);
		played.Add(at);
	}

	// Taps the next symbol at the ring of the lane; a second ring is tapped with it.
	static void Tap(string ring, float lane, string ring2 = null)
	{
		NextAtRing(lane);
		Player.Command("touch 0 " + ring);
		if (ring2 != null)
			Player.Command("touch 1 " + ring2);
		Player.Command("release 0 " + ring);
		if (ring2 != null)
			Player.Command("release 1 " + ring2);
	}
}
