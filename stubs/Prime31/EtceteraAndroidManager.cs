// Stand-in for Prime31 Etcetera's EtceteraAndroidManager: the events a native dialog raises when it is answered.
using System;

public class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewWillOpenMarketEvent;
	// Raised by a text prompt, which the game never opens.
#pragma warning disable 67
	public static event Action promptCancelledEvent;
	public static event Action<string> promptFinishedWithTextEvent;
#pragma warning restore 67

	// button: index into the dialog's buttons, -1 when cancelled; a cancelled review counts as "remind me later", rating opens
	// the store page.
	internal static void answered(EtceteraAndroid.Dialog d, int button)
	{
		if (!d.review && button >= 0)
		{
			if (alertButtonClickedEvent != null)
				alertButtonClickedEvent(d.buttons[button]);
			return;
		}
		Action a = !d.review ? alertCancelledEvent : button == 0 ? askForReviewWillOpenMarketEvent : button == 2 ? askForReviewDontAskAgainEvent : askForReviewRemindMeLaterEvent;
		if (a != null)
			a();
		if (d.review && button == 0)
			UnityEngine.Application.OpenURL(EtceteraAndroid.storeAddress);
	}
}
