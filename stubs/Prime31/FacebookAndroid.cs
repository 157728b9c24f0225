// Stand-in for Prime31's FacebookAndroid plug-in: a session for the one local user of the Graph stand-in, permissions as asked,
// dialogs that complete as confirmed; the answers come through FacebookManager's events on the next frame.
using System;
using System.Collections.Generic;
using Prime31;

public static class FacebookAndroid
{
	// 0: logins succeed; any other number: every login fails with that error code. FB_FAIL_LOGIN=<code> sets it at start.
	public static int failLogin;
	// The address the app was opened with (e.g. "...?request_ids=700001&ref=notif"); empty for a plain start.
	public static string launchUrl = string.Empty;
	static bool session;
	static List<object> permissions = new List<object>();

	static FacebookAndroid()
	{
		int.TryParse(Environment.GetEnvironmentVariable("FB_FAIL_LOGIN"), out failLogin);
	}

	public static void init(bool printKeyHash) { }
	public static bool isSessionValid() { return session; }
	public static string getAppLaunchUrl() { return launchUrl; }
	public static List<object> getSessionPermissions() { return new List<object>(permissions); }

	public static void login()
	{
		if (failLogin != 0)
		{
			FacebookManager.loginFailed(error(failLogin, "Login failed"));
			return;
		}
		session = true;
		if (!permissions.Contains("public_profile"))
			permissions.Add("public_profile");
		FacebookManager.sessionOpened();
	}

	public static void logout()
	{
		session = false;
		permissions.Clear();
	}

	public static void reauthorizeWithReadPermissions(string[] permissions) { reauthorize(permissions); }

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience) { reauthorize(permissions); }

	static void reauthorize(string[] asked)
	{
		if (!session)
		{
			FacebookManager.reauthorizationFailed(error(1, "No open session"));
			return;
		}
		foreach (string p in asked)
			if (!permissions.Contains(p))
				permissions.Add(p);
		FacebookManager.reauthorizationSucceeded();
	}

	// The dialog is confirmed at once; its result address is what Facebook hands back, e.g. "fbconnect://success?request=...".
	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		if (!session)
			FacebookManager.dialogFailed(error(1, "No open session"));
		else
			FacebookManager.dialogCompletedWithUrl(Facebook.dialog(dialogType, options));
	}

	static P31Error error(int code, string message)
	{
		return new P31Error { code = code, domain = "com.facebook.sdk", message = message, userInfo = new Dictionary<string, object>() };
	}
}
