// Stand-in for Prime31 Etcetera's EtceteraAndroid: native alert and review dialogs that stay open until the player answers them,
// and SMS and e-mail composers that record what they were given.
using System;
using System.Collections.Generic;

public class EtceteraAndroid
{
	// A native dialog: its title, message and buttons; review dialogs list rate, remind-me-later and don't-ask-again.
	public class Dialog
	{
		public bool review;
		public string title;
		public string message;
		public string[] buttons;

		public override string ToString() { return "[" + title + "] " + message + " (" + string.Join(" | ", buttons) + ")"; }
	}

	// The dialog on screen, null when none.
	public static Dialog dialog;
	// What the composers were given: "SMS: <body>" and "E-mail to <address>: <subject> / <text>".
	public static List<string> composed = new List<string>();
	public static bool smsAvailable = true;
	// The app's store page, which the review dialog's rate button opens.
	public static string storeAddress = "market://details?id=com.example.game";
	static string[] reviewTitles = { "Remind me later", "No, thanks", "Rate it now" };

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		dialog = new Dialog { title = title, message = message, buttons = Array.FindAll(new[] { positiveButton, negativeButton }, b => !string.IsNullOrEmpty(b)) };
	}

	public static void askForReviewSetButtonTitles(string remindMeLaterTitle, string dontAskAgainTitle, string rateItTitle)
	{
		reviewTitles = new[] { remindMeLaterTitle, dontAskAgainTitle, rateItTitle };
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		dialog = new Dialog { review = true, title = title, message = message, buttons = new[] { reviewTitles[2], reviewTitles[0], reviewTitles[1] } };
	}

	public static bool isSMSComposerAvailable() { return smsAvailable; }

	public static void showSMSComposer(string body) { composed.Add("SMS: " + body); }

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		composed.Add("E-mail to " + toAddress + ": " + subject + " / " + text);
	}

	// Answers the open dialog with a button, by its label (any case) or number (1 = first); null cancels it (the back key).
	// Raises EtceteraAndroidManager's event as the device would. False when no dialog is open or no button matches.
	public static bool answerAlert(string button)
	{
		Dialog d = dialog;
		if (d == null)
			return false;
		int i = -1, n;
		if (button != null)
		{
			i = Array.FindIndex(d.buttons, b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
			if (i < 0 && int.TryParse(button, out n) && n >= 1 && n <= d.buttons.Length)
				i = n - 1;
			if (i < 0)
				return false;
		}
		dialog = null;
		EtceteraAndroidManager.answered(d, i);
		return true;
	}
}
