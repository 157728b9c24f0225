/*
 * Turns a downloaded XML news feed into per-language page strings and tracks which entries the
 * player has already seen. When DownloadManager reports that the value named by globalValname is
 * ready, parseXml deserializes it into a NewsContainer. checkNews then flattens each entry into a
 * newsEntry keyed by id, taking its unread flag from the saved read list. createPageString
 * publishes the result as the "news" global value and broadcasts NewsCreated. markAsRead and
 * language changes rebuild the string, and read ids persist in PlayerPrefs as a comma-separated
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using UnityEngine;

public class NewsManager : Singleton<NewsManager>
{
	public string globalValname;

	/// <summary>
	/// Holds the last deserialized feed and is replaced on every parse.
	/// </summary>
	NewsContainer news = new NewsContainer();
	/// <summary>
	/// Ids read in earlier sessions, loaded once from PlayerPrefs; checkNews uses them to decide
	/// each entry's unread flag.
	/// </summary>
	List<int> allreadyRead = new List<int>();
	/// <summary>
	/// Flattened entries keyed by feed id; Dictionary.Add throws if the feed repeats an id.
	/// </summary>
	Dictionary<int, newsEntry> newsEntrys = new Dictionary<int, newsEntry>();

	void OnEnable()
	{
		DownloadManager.downLoadReadyEvent += downloadReady;
		langManager.languageDidChangeEvent += languageDidChange;
	}
	
	void OnDisable()
	{
		DownloadManager.downLoadReadyEvent -= downloadReady;
		langManager.languageDidChangeEvent -= languageDidChange;
	}

	void Awake()
	{
		Init();		
	}
	
	public override void Init()
	{
		if (initialized) return;
		DontDestroyOnLoad(this);
		DebugManager.cBug(this, "Awake");
		loadSavedData();
		initialized = true;
	}

	void loadSavedData()
	{
		// "-1" is the default returned when the key was never written, so both the absent and the
		// empty case skip parsing instead of handing Int32.Parse an empty item.
		if(PlayerPrefs.GetString("allreadyReadNews", "-1") != "-1" && PlayerPrefs.GetString("allreadyReadNews") != string.Empty)
		{
			string [] idStrings = PlayerPrefs.GetString("allreadyReadNews").Split(',');
			foreach(string idString in idStrings) allreadyRead.Add(Int32.Parse(idString));
		}
	}
	
	/// <summary>
	/// Writes the ids of the loaded entries, e.g. keys 3 and 7 give "3,7"; the count check leaves
	/// no comma after the last id. The same ids are also added to allreadyRead in memory.
	/// </summary>
	void saveData()
	{
		string data = string.Empty;
		int count = 0;
		foreach(int id in newsEntrys.Keys)
		{
			data += id.ToString();
			if(count+1 < newsEntrys.Count)
							data += ",";
			count ++;
			if(allreadyRead.Contains(id) == false) allreadyRead.Add(id);
		} 		
		PlayerPrefs.SetString("allreadyReadNews", data);
	}

	void downloadReady(string input)
	{
		DebugManager.cBug(this, input);
		// Every finished download raises this event, so only the configured value is parsed.
		if(input == globalValname) 
			parseXml();	
	}
	
	void parseXml()
	{	
		DebugManager.cBug(this, "parse");
		var serializer = new XmlSerializer(typeof(NewsContainer));
		TextReader reader = new StringReader(GlobalValueManager.getStringValue(globalValname));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With a null resolver, the reader does not fetch external DTDs or entities referenced by
		// the feed.
		settings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(reader, settings);
		
		news.entrys.Clear();
		news = serializer.Deserialize(xmlReader) as NewsContainer;		
		// Cleared before checkNews so that parsing a feed again does not add duplicate keys.
		newsEntrys.Clear();
		checkNews();
	}

	void checkNews()
	{
		foreach(entry input in news.entrys)
		{
			newsEntry data = new newsEntry();
			// Any nonzero isLive counts as live.
			if(input.isLive == 0) data.isLive =  false; else data.isLive = true;
			data.date = input.date;
			// The localized arrays are later indexed by language number, so the feed's item order
			// must follow langManager's language order.
			data.title = new string[input.title.Count];
			int c = 0;
			foreach(localizedTitel temp in input.title)
			{
				data.title[c] = temp.text;
				c++;
			}
			c = 0;
			data.content = new string[input.content.Count];
			foreach(localizedContent temp in input.content)
			{
				data.content[c] = temp.text;
				c++;
			}
			
			c = 0;
			
			data.image = new string[input.image.Count];
			foreach(localizedImage temp in input.image)
			{
				data.image[c] = temp.path;
				c++;
			}

			if(allreadyRead.Contains(input.id))
				data.unread = false;
			else 
				data.unread = true;

			data.link = input.link;
			
			newsEntrys.Add(input.id, data);
		}	
		createPageString();
	}

	/// <summary>
	/// Builds one section per language, joined by "|", each a ";"-separated list of key=value pairs
	/// numbered by a running counter c. For one live unread entry with a link and image "null":
	/// title_0=..., title_small_1=&lt;date&gt; &lt;new label&gt;, text_2=..., link_3=..., after
	/// which c ends at 4.
	/// </summary>
	void createPageString()
	{
		int c = 0;
		string pageString = string.Empty;
		
		// With no live entry, nothing is published or broadcast and the previous "news" value
		// stays.
		if(!newsEntrys.Values.Any(data => data.isLive)) return;
		
		for(int lang = 0; lang < langManager.instance.getLangCount(); lang++)
		{	
			foreach(newsEntry data in newsEntrys.Values)
			{
				if(data.isLive)
				{

					pageString += "title_"+c+"="+data.title[lang] +";";
					c++;
					if(data.unread)
						pageString += "title_small_"+c+"="+data.date +" "+ langManager.instance.getText("dbox", "newsNew") + ";";
					else
						pageString += "title_small_"+c+"="+data.date+";";
					c++;
					pageString += "text_"+c+"="+data.content[lang];
					// The literal string "null" in the feed marks an absent link or image, which
					// then gets no key.
					if(data.link != "null")
					{
						c++;
						pageString += ";";
						pageString += "link_"+c+"="+data.link;
					}
					if(data.image[lang] != "null")
					{
						c++;
						pageString += ";";
						pageString += "image_"+c+"="+data.image[lang];
					}			
					c++;
					pageString += ";";
				}
			}		
			// Drops the last entry's trailing ";" before adding the language separator; c is reset
			// so each language's keys start at title_0.
			pageString = pageString.Substring(0, pageString.Length-1);
			pageString += "|";
			c = 0;

		}
		// Removes the final "|" after the last language.
		pageString = pageString.Substring(0, pageString.Length-1);
		DebugManager.cBug(this, "pageString = " + pageString);
		GlobalValueManager.addStringValue("news", pageString);
		Messenger.Broadcast(EventName.NewsManager.NewsCreated);
	}

	public int getUnreadNewsCount()
	{
		int unreadCount = 0;
		
		foreach(newsEntry value in newsEntrys.Values)
		{
			// Unread entries that are not live are not counted, matching what createPageString
			// shows.
			if(value.unread && value.isLive)
			{
				unreadCount++;
			}
		}		
		return unreadCount;
	}

	/// <summary>
	/// Clears unread on every entry, then saves the ids and republishes so the "new" label
	/// disappears from the page string.
	/// </summary>
	public void markAsRead()
	{
		foreach(newsEntry value in newsEntrys.Values)
		{
			value.unread = false;
		}		
		saveData();
		createPageString();
	}


	void languageDidChange()
	{
		createPageString();
	}

	
	/// <summary>
	/// Expected shape: &lt;feed&gt;&lt;newsEntrys&gt;&lt;entry id="..."&gt; with date, isLive, link
	/// and the three localized lists as child elements.
	/// </summary>
	[XmlRoot("feed")]
	public class NewsContainer
	{
		[XmlArray("newsEntrys"), XmlArrayItem("entry")]
		public List<entry> entrys = new List<entry>();
	}
	
	public class entry
	{
		[XmlAttribute("id")]
		public int id;
		public string date;
		public int isLive;
		
		public string link;
		
		[XmlArray("title"), XmlArrayItem("localizedTitel")]
		public List<localizedTitel> title = new List<localizedTitel>();
		
		[XmlArray("content"), XmlArrayItem("localizedContent")]
		public List<localizedContent> content = new List<localizedContent>();
		
		[XmlArray("image"), XmlArrayItem("localizedImage")]
		public List<localizedImage> image = new List<localizedImage>();
	}
	
	public class localizedTitel
	{
		public string text;
	}
	
	public class localizedContent
	{
		public string text;
	}
	
	public class localizedImage
	{
		public string path;
	}

	public class newsEntry
	{
		public string date;
		public bool isLive;
		public bool unread;
		public string[] title;
		public string[] content;
		public string[] image;
		
		public string link;
	}
}
