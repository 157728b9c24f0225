using UnityEngine;
using Xunit;
using static TestGame;

public class NewsTests
{
	// Statics start fresh as in a new process: no page string yet, and no game console left open by an earlier test.
	public NewsTests()
	{
		GlobalValueManager.addStringValue("news", "");
		cButton.ignoreButtonActions = false;
	}

	// The served feed (stubs/Server/www/news/news_en.xml) becomes the page string: the live entries per language,
	// unread ones tagged "new", links and images only where given; the button counts the two unread live entries. An
	// answer with no live entry then throws nothing (a logged exception would post the debug log).
	[Fact]
	public void NewsFileBecomesThePageString()
	{
		StartGame(Save(), false);
		Served(() => GlobalValueManager.getStringValue("news") != "");
		Player.Command("wait 1.5");

		Assert.Equal("title_0=Welcome to the factory;title_small_1=01.03. new;text_2=The new season starts now.;image_3=http://127.0.0.1:8642/news/season.png;"
			+ "title_4=New tools in the shop;title_small_5=15.03. new;text_6=Try the induction screwdriver.;link_7=http://127.0.0.1:8642/news/tools.html|"
			+ "title_0=Willkommen in der Fabrik;title_small_1=01.03. new;text_2=Die neue Saison beginnt jetzt.;image_3=http://127.0.0.1:8642/news/season.png;"
			+ "title_4=Neue Werkzeuge im Shop;title_small_5=15.03. new;text_6=Probier den Induktionsschrauber aus.;link_7=http://127.0.0.1:8642/news/tools.html",
			GlobalValueManager.getStringValue("news"));
		Assert.Contains("label countLabel: 2", Player.Screen(null));

		int posts = GameServer.posts.Count;
		GlobalValueManager.addStringValue("newsFeed", GlobalValueManager.getStringValue("newsFeed").Replace("<isLive>1", "<isLive>0"));
		Player.Command("send NewsManager downloadReady newsFeed");
		Served(() => GameServer.posts.Count > posts, 40);
		Assert.Equal(posts, GameServer.posts.Count);
	}

	// The language button in the options switches to German: the button labels get their German text and font,
	// and the choice is saved; the hidden menu's labels take it when shown.
	[Fact]
	public void LanguageSwitchChangesButtonLabels()
	{
		StartGame(Save());
		Player.Command("click buttonOptions");
		Player.Command("wait 1");
		Assert.Contains("label label_language: Language: English", Player.Screen(null));

		Player.Command("click buttonLanguage");
		Player.Command("wait 0.5");

		Assert.Contains("label label_language: Sprache: Deutsch", Player.Screen(null));
		Assert.Contains("label label_back: Zurück", Player.Screen(null));
		Assert.Equal("menu_de", Player.Find("label_language").GetComponent<UILabel>().font.name);
		Assert.Equal(1, PlayerPrefs.GetInt("cl"));
		Player.Command("click optionsBack");
		Player.Command("wait 1");
		Assert.Contains("label label_friends: Freunde", Player.Screen(null));
	}
}
