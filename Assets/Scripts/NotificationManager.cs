using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-game notifications: an icon and a localized text (langManager category "global"), shown for
/// some seconds of game time. Placeholders such as [friend] are filled from textParser.
/// </summary>
public static class NotificationManager
{
	public class TextParser
	{
		Dictionary<string, string> values = new Dictionary<string, string>();

		public void AddKeyValue(string key, string value)
		{
			values[key] = value;
		}

		/// <summary>
		/// Replaces the keys in text; they are used for this one text only.
		/// </summary>
		public string Parse(string text)
		{
			foreach (KeyValuePair<string, string> entry in values)
				text = text.Replace(entry.Key, entry.Value);
			values.Clear();
			return text;
		}
	}

	public static string textCategory = "global";
	public static TextParser textParser = new TextParser();

	/// <summary>
	/// The icon of the notification shown last.
	/// </summary>
	public static string currentIcon;
	static string text;
	static float hideTime;

	/// <summary>
	/// The text of the notification on screen, or null when none is shown.
	/// </summary>
	public static string currentText
	{
		get { return Time.time < hideTime ? text : null; }
	}

	/// <summary>
	/// Shows the text of textId for the given seconds; it replaces a notification still shown.
	/// </summary>
	public static void showNotification(string iconName, string textId, float seconds)
	{
		currentIcon = iconName;
		text = textParser.Parse(Singleton<langManager>.instance.getText(textCategory, textId));
		hideTime = Time.time + seconds;
		Debug.Log("Notification: " + text);
	}
}
