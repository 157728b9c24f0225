using System.Collections;
using UnityEngine;
using Xunit;
using static TestGame;

public class ShopTests
{
	// From the main menu's shop: three taps on Next page three rows; buying the save-me booster asks first, then takes its
	// 1000 coins and saves step 1 under "SaveMeSt" beside the coins; the row shows the next step's cost.
	[Fact]
	public void APurchaseTakesTheCoinsAndSavesTheStatus()
	{
		OpenShop(3000);
		try
		{
			for (int i = 0; i < 6; i++)
				Player.Command(i % 2 == 0 ? "click buttonNext" : "wait 0.5");
			Assert.Equal(300f, GameObject.Find("shop/list/rows").transform.localPosition.y);
			Player.Command("click rowSaveMe(Clone)/buy");
			Player.Command("wait 0.5");
			Assert.Contains("label Label_txt: Do you really want to buy this item?", Player.Screen(null));
			Player.Command("click btn_yes");
			Player.Command("wait 0.5");

			Assert.Equal(2000, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Equal(1, Singleton<ShopManager>.instance.getShopItemStatus("SaveMe"));
			Hashtable saved = gCodec.load("sval");
			Assert.Equal(1, (int)saved["SaveMeSt"]);
			Assert.Equal(2000, (int)saved["coin"]);
			Assert.Contains("label coinLabelShop: 2000", Player.Screen(null));
			Assert.Contains("label buy: 2.500", Player.Screen(GameObject.Find("rowSaveMe(Clone)")));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// With 500 coins the 1000 coin booster is refused: no ask box, the coin label pulses, nothing is taken or saved.
	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		OpenShop(500);
		try
		{
			GameObject coinLabel = ObjectManager.getGameObject("coinLabelShop");
			Player.Command("click rowSaveMe(Clone)/buy");
			for (int i = 0; i < 20 && coinLabel.GetComponent<TweenColor>() == null; i++)
				EngineLoop.Frame();
			Assert.NotNull(coinLabel.GetComponent<TweenColor>());
			Player.Command("wait 1");

			Assert.DoesNotContain("label Label_txt: Do you really want to buy this item?", Player.Screen(null));
			Assert.Equal(500, Singleton<ResourceManager>.instance.getResourceValue("coin"));
			Assert.Equal(0, Singleton<ShopManager>.instance.getShopItemStatus("SaveMe"));
			Assert.False(gCodec.load("sval").ContainsKey("SaveMeSt"));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// Buying the save-me booster's last step turns its buy button off; the item's description, which turns the shop's
	// buttons off and on again, leaves it off: a tap on it gives no press feedback (the button does not shrink).
	[Fact]
	public void ACompletedItemsBuyButtonStaysOff()
	{
		OpenShop(5000, ";SaveMeSt=2");
		try
		{
			Player.Command("click rowSaveMe(Clone)/buy");
			Player.Command("wait 0.5");
			Player.Command("click btn_yes");
			Player.Command("wait 0.5");
			Assert.Equal(3, Singleton<ShopManager>.instance.getShopItemStatus("SaveMe"));
			Player.Command("click rowSaveMe(Clone)/headline");
			Player.Command("wait 1");
			Player.Command("click btn_ok");
			Player.Command("wait 1");

			Player.Command("click rowSaveMe(Clone)/buy");
			Assert.Equal(1f, GameObject.Find("rowSaveMe(Clone)/buy").transform.localScale.x);
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// The shop's back request with only the main menu shown so far keeps the main menu and throws nothing (a logged
	// exception would post the debug log).
	[Fact]
	public void BackWithNoEarlierScreenKeepsTheMainMenu()
	{
		StartGame(Save());
		try
		{
			int posts = GameServer.posts.Count;
			Player.Command("send GUIManager showGUI [historyBack]");
			Served(() => GameServer.posts.Count > posts, 40);
			Assert.Equal(posts, GameServer.posts.Count);
			Assert.Contains("label label_start: Start", Player.Screen(null));
		}
		finally
		{
			GameServer.Stop();
		}
	}

	// A returning player with the coins (and the saved values) given, in the open shop.
	static void OpenShop(int coins, string values = "")
	{
		StartGame(Save("coin=" + coins + values));
		Player.Command("click buttonShop");
		Player.Command("wait 1");
	}
}
