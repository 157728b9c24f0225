using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

public class NewsTests
{
	static string Assets([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..", "Assets");
	}

	// Starts the player on a fresh save past the intro and the tutorials and runs it to the main menu.
	static void StartGame()
	{
		Application.dataPath = Assets();
		string save = Path.Combine(Path.GetTempPath(), "newstests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(save);
		PlayerPrefs.filePath = Path.Combine(save, "PlayerPrefs.txt");
		PlayerPrefs.SetInt("veryFirstStart", 1);
		gCodec.createNewTable();
		gCodec.addValue("tutDone", 1);
		gCodec.addValue("shopTutorDone", 1);
		gCodec.save("sval");
		// Statics start fresh as in a new process: no page string yet, and no game console left open by an earlier test.
		GlobalValueManager.addStringValue("news", "");
		cButton.ignoreButtonActions = false;
		Player.Start(save);
		for (int i = 0; i < 300 && Application.loadedLevelName != "inductionGame"; i++)
			EngineLoop.Frame();
	}

	// The served feed (stubs/Server/www/news/news_en.xml) becomes the page string: the live entries per language,
	// unread ones tagged "new", links and images only where given; the button counts the two unread live entries.
	[Fact]
	public void NewsFileBecomesThePageString()
	{
		StartGame();
		for (int i = 0; i < 100 && GlobalValueManager.getStringValue("news") == ""; i++)
		{
			EngineLoop.Frame();
			Thread.Sleep(50);
		}
		Player.Command("wait 1.5");

		Assert.Equal("title_0=Welcome to the factory;title_small_1=01.03. new;text_2=The new season starts now.;image_3=http://127.0.0.1:8642/news/season.png;"
			+ "title_4=New tools in the shop;title_small_5=15.03. new;text_6=Try the induction screwdriver.;link_7=http://127.0.0.1:8642/news/tools.html|"
			+ "title_0=Willkommen in der Fabrik;title_small_1=01.03. new;text_2=Die neue Saison beginnt jetzt.;image_3=http://127.0.0.1:8642/news/season.png;"
			+ "title_4=Neue Werkzeuge im Shop;title_small_5=15.03. new;text_6=Probier den Induktionsschrauber aus.;link_7=http://127.0.0.1:8642/news/tools.html",
			GlobalValueManager.getStringValue("news"));
		Assert.Contains("label countLabel: 2", Player.Screen(null));
	}

	// The language button in the options switches to German: the button labels get their German text and font,
	// and the choice is saved.
	[Fact]
	public void LanguageSwitchChangesButtonLabels()
	{
		StartGame();
		Player.Command("wait 1");
		Player.Command("click buttonOptions");
		Player.Command("wait 1");
		Assert.Contains("label label_language: Language: English", Player.Screen(null));

		Player.Command("click buttonLanguage");
		Player.Command("wait 0.5");

		Assert.Contains("label label_language: Sprache: Deutsch", Player.Screen(null));
		Assert.Contains("label label_back: Zurück", Player.Screen(null));
		Assert.Equal("menu_de", Player.Find("label_language").GetComponent<UILabel>().font.name);
		Assert.Equal(1, PlayerPrefs.GetInt("cl"));
	}
}
