using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/**
 * Klasse zum debuggen aller möglichen Ereignisse. 
 * Die Klasse basiert auf Debug Layers. Für jeden gewünschten Debug Type sollte es einen eigenen Layer geben.
 * Mittels des Layer Namens schtzt das Debug Mangement dann die Spezifikationen des Layers aus dem Inspector aus und gibt die
 * Entpsrechende Nachricht aus.
 * */

public class DebugManager : Singleton<DebugManager>
{
	public string seperationLine;
	public debugClass[] debugLayer;
	public string htmlDebugLink;
	public string crashLogLink = "http://crashlog.example/weblog/crashlog/upLog.php";
	public string debugName;
	public string htmlPrefix;
	public string htmlSuffix;
	public colorExeption[] colorExeptions;
	public int onlineProjectId;
	public bool uploadOnUnityError;

	/// <summary>
	/// Inspector settings for one layer, looked up by name. Messages for a missing or inactive
	/// layer are dropped.
	/// </summary>
	[System.Serializable]
	public class debugClass
	{
		public string name;
		public debugType debugType = debugType.NORMAL;
		public string prefix;
		public string suffix;
		public bool active = true;
		public bool showType = true;
		public bool showInHtml = true;
		public string htmlLayerColor = "#009cf0";
		public bool allowExeptionColor = true;
	}
	[System.Serializable]
	public class colorExeption
	{
		public string scriptName;
		public string htmlColor = "#009cf0";
	}
	/// <summary>
	/// One entry of the upload history. caller is "-" when it matches the previous entry's caller.
	/// </summary>
	[System.Serializable]
	public class cDebug
	{
		public string layer;
		public string caller;
		public string msg;
		public string type;
		public float time;
		public string htmlColor;
		public string stack;
	}
	public enum debugType {NORMAL, WARNING, ERROR};

	private string lastCaller;
	private string lastMsg;
	private cDebug lastCDebug;

	/// <summary>
	/// Filled with Add in Init, so two layers with the same name throw there. The same applies to
	/// colorExeptions.
	/// </summary>
	private Dictionary<string, debugClass> debugLayers = new Dictionary<string, debugClass>();
	private Dictionary<string, string> scriptColorExeptions = new Dictionary<string, string>();

	private List<cDebug> cDebugs = new List<cDebug>();
	private string debugMangerVersion = "200";
	private string platform;
	private StringBuilder strBuilder;

	/// <summary>
	/// Exact log strings that handleUnityLog ignores. debug() adds each caller prefix line here so
	/// its echo is not recorded a second time.
	/// </summary>
	private List<string> excludeList = new List<string>();

	private int padding;
	public int collectionDebugPadding = 25;

	// Use this for initialization
	void Awake ()
	{
		Init();
	}

	public override void Init()
	{
		// Awake and other callers may both reach Init; the guard keeps the dictionaries from being
		// filled twice.
		if (this.initialized) return;
		initialized = true;
		DontDestroyOnLoad(this);

		foreach(debugClass layer in debugLayer)
		{
			debugLayers.Add(layer.name, layer);
		}
		
		foreach(colorExeption scriptColor in colorExeptions)
		{
			scriptColorExeptions.Add(scriptColor.scriptName, scriptColor.htmlColor);
		}
		
		// Checked only once here, so switching the preference on later does not capture Unity
		// logs.
		if(Singleton<Preferences>.instance.isDebugManagerActivated)
			Application.RegisterLogCallback(handleUnityLog);

		platform = "UNITY_ANDROID";
	}

	void OnDisable ()
	{
		Application.RegisterLogCallback(null);
	}

	/// <summary>
	/// Unity calls this for every log, including the lines debug() itself writes with Debug.Log.
	/// </summary>
	public void handleUnityLog (string logString, string stackTrace, LogType type)
	{
		if(!excludeList.Contains(logString))
		{
			// debug() stores the entry first and then logs it, so its echo carries lastMsg and
			// only the stack trace is taken from it.
			if(lastMsg != null && logString.Contains(lastMsg)) // string kommt 2 mal im log...wir brauchen nur stack und type pusht den aber nur einmal
			{
				if(lastCDebug.msg.Contains(lastMsg)) // bearbeiten wir aber nur, wenn es außerdem vom Unity Log ist...schließluch currupted es sonst auch eigene debgs
				{
					lastCDebug.stack = stackTrace;
				}
			}
			else
			{
				// Unity logs use layers named after their LogType, e.g. "UnityError" or
				// "UnityWarning".
				string layerName = "Unity"+type.ToString();

				// Without a configured layer the defaults apply, so the entry is still recorded,
				// with a null layer name and the default colour.
				debugClass cDebugLayer = new debugClass();

				if(debugLayers.ContainsKey(layerName))
				{
					cDebugLayer = debugLayers[layerName];
				}

				if(cDebugLayer.active && cDebugLayer.showInHtml)
				{
					cDebug newCDebug = new cDebug();
					newCDebug.stack = stackTrace;
					newCDebug.caller = "Unity";
					newCDebug.msg = logString;
					newCDebug.type = type.ToString();
					newCDebug.layer = cDebugLayer.name;
					newCDebug.time = Time.realtimeSinceStartup;
					newCDebug.htmlColor = cDebugLayer.htmlLayerColor;
					
					cDebugs.Add(newCDebug);

					lastCaller = "Unity";
				}
			}

			// Runs even when the log was merged or not recorded.
			if(type == LogType.Error || type == LogType.Exception)
			{
				if(uploadOnUnityError)
				{
					if(!logString.Contains("Stale touch detected!")) // ausgeschlossen wegen anti-cheating
						postDebugData();
				}
			}
		}
	}
	
	public void clearDebugData ()
	{
		cDebugs.Clear();
	}

	/// Um den Aufwand im allgemeinen Script zu verkürzen, wurde für ähnliche Fälle der jeweilige Layer vorbelegt

	public static void cBug (object caller, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;

		DebugManager.instance.debug(caller, message); // ich muss hier instance nehmen. Ich mache es absichtlich nicht über das Interface, da ich es zur Laufzeit hät
	}

	public static void cBug (object caller, string layer, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;
		
		DebugManager.instance.debug(caller, layer, message);
	}
	
	public static void cBugError (object caller, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;

		DebugManager.instance.debug(caller, "errors", message); // ich muss hier instance nehmen. Ich mache es absichtlich nicht über das Interface, da ich es zur Laufzeit hät
	}
	
	public static void cBugErrorAndUpload (object caller, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;

		DebugManager.instance.debug(caller, "errors", message); // ich muss hier instance nehmen. Ich mache es absichtlich nicht über das Interface, da ich es zur Laufzeit hät
		// The entry is recorded first, so the error is part of the upload.
		DebugManager.instance.postDebugData();
	}

	public static void cBugWarning (object caller, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;
		
		DebugManager.instance.debug(caller, "warnings", message); // ich muss hier instance nehmen. Ich mache es absichtlich nicht über das Interface, da ich es zur Laufzeit hät
	}
	
	/// <param name="caller">Caller.</param>
	/// <param name="message">Message.</param>
	public void debug (object caller, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;

		debug(caller, "default", message);
	}

	public void debug (object caller, string layer, object message)
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;

		// The replacement text is a string, so this recursion stops after one step.
		if(message == null)
		{
			debug(caller, "errors", "debug: message object is null");
			return;
		}

		// Unknown layer names are dropped without any output.
		if(debugLayers.ContainsKey(layer))
		{
			debugClass cDebugLayer = debugLayers[layer];

			if(cDebugLayer.active)
			{
				cDebug newCDebug = new cDebug();

				string debugMsg = string.Empty;

				// These are exact type checks, so a subclass of Hashtable or ArrayList is printed
				// with ToString.
				if(message.GetType() == typeof(string))
				{
					debugMsg = message as string;
				}
				else if (message.GetType() == typeof(Hashtable) || message.GetType() == typeof(ArrayList))
				{
					debugMsg = debugCollection(message);
				}
				else
				{
					debugMsg = message.ToString();
				}

				// Set before any Debug.Log below so handleUnityLog can recognise the echo.
				lastMsg = debugMsg;

				// Example: prefix "<b>", suffix "</b>" and a caller of type Player give
				// "<b>Player: </b>\n".
				string debugPrefix =  cDebugLayer.prefix + caller.GetType().ToString()+": "+cDebugLayer.suffix+"\n";

				if(!excludeList.Contains(debugPrefix))
				{
					excludeList.Add(debugPrefix);
				}

				string msgString = debugMsg;
			
				// The type name goes to the console only; the stored msg is kept without it.
				if(cDebugLayer.showType)
					msgString += "\n"+message.GetType().ToString();
			
				// This line is not in excludeList, so its echo reaches handleUnityLog like any
				// other Unity log.
				if(seperationLine.Length != 0 && lastCaller != caller.GetType().ToString()) // nicht leer und lastCaller hat sich geändert
					Debug.Log(seperationLine+"\n");
			
				if(lastCaller != caller.GetType().ToString()) // lastCaller hat sich geändert
					newCDebug.caller = caller.GetType().ToString();
				else
					newCDebug.caller = "-";
			
				newCDebug.msg = debugMsg;
				newCDebug.type = message.GetType().ToString();
				newCDebug.layer = layer;
				newCDebug.time = Time.realtimeSinceStartup;

				if(scriptColorExeptions.ContainsKey(caller.GetType().ToString()) && cDebugLayer.allowExeptionColor)
					newCDebug.htmlColor = scriptColorExeptions[caller.GetType().ToString()];
				else
					newCDebug.htmlColor = cDebugLayer.htmlLayerColor;

				// Added before the Debug.Log calls below, so their echo can attach its stack trace
				// to this entry through lastCDebug.
				cDebugs.Add(newCDebug);

				lastCDebug = newCDebug;

				if(cDebugLayer.debugType == debugType.NORMAL)
				{
					if(lastCaller != caller.GetType().ToString()) // lastCaller hat sich geändert
						Debug.Log(debugPrefix);

					Debug.Log(msgString);
				}
				else if(cDebugLayer.debugType == debugType.WARNING)
				{
					if(lastCaller != caller.GetType().ToString()) // lastCaller hat sich geändert
						Debug.Log(debugPrefix);

					Debug.LogWarning(msgString);
				}
				else if(cDebugLayer.debugType == debugType.ERROR)
				{
					if(lastCaller != caller.GetType().ToString()) // lastCaller hat sich geändert
						Debug.Log(debugPrefix);

					Debug.LogError(msgString);
				}

				// Updated only after logging, because the checks above compare against the
				// previous caller.
				lastCaller = caller.GetType().ToString();
				// The echo has been handled, so later Unity logs are not taken for it.
				lastMsg = null;
			}
		}
	}

	public void postDebugData()
	{
		debug(this, "Upload HTML Debug: "+cDebugs.Count);

		StartCoroutine(buildDbugData());
	}

	IEnumerator buildDbugData ()
	{
		/* Muss verzögert werden, da ansonsten im großen Projekt custom Tracker genullte Objekte bekommen.
		 * Das eigentliche Problem ist persistentsArray erzeugt einen neuen Tracker..kann er aber gar nicht, da ich bewusst nur den Start callen lassen... 
		 * Hat mit Singleton dataTracker zu tun. Da muss ich ran um da wirklich zum Problem zu kommen.
		 */
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// Entries are joined with "|" and fields with "??", and a null stack becomes empty, e.g.
		// "#009cf0??default??Player??hi??System.String??12.5??".
		StringBuilder builder = new StringBuilder();
		bool first = true;

		foreach(cDebug entry in cDebugs)
		{
			if(first)
			{
				first = false;
			}
			else
			{
				builder.Append("|");
			}

			string msg = entry.msg;

			// Keeps a "|" inside a message from splitting the entry.
			msg = msg.Replace('|', '/');

			builder.Append(entry.htmlColor+"??"+entry.layer+"??"+entry.caller+"??"+msg+"??"+entry.type+"??"+(entry.time)+"??"+entry.stack);
		}

		StartCoroutine(htmlDebug(builder.ToString()));
	}

	IEnumerator htmlDebug (string msg)
	{
		WWWForm HTMLDebugForm = new WWWForm();
		HTMLDebugForm.AddField("project", onlineProjectId);
		HTMLDebugForm.AddField("appversion", Singleton<Preferences>.instance.appVersion.ToString());
		HTMLDebugForm.AddField("log", msg); // custom query
		HTMLDebugForm.AddField("os", "ANDROID"); // custom query

		WWW upload = new WWW(htmlDebugLink, HTMLDebugForm);
		yield return upload;
		
		if (upload.error == null)
		{
			// Cleared only on success, so a failed upload keeps the history for the next try.
			// Entries added while the request ran are cleared too.
			cDebugs.Clear();

			// Logged after clearing, so it becomes the first entry of the new history.
			debug(this, "default", "debugUpload erfolgreich");
		}
		else
		{
			debug(this, "default", "debugUpload failed");
		}
	}

	/// <summary>
	/// Renders a Hashtable or ArrayList as HTML table rows. strBuilder and padding are fields
	/// shared with the recursion and are reset on each call.
	/// </summary>
	string debugCollection(object data)
	{
		strBuilder = new StringBuilder(string.Empty);

		padding = 0;

		strBuilder.Append("<table>");
		debugCollectionRecursively(string.Empty, data);
		strBuilder.Append("</table>");

		return strBuilder.ToString();
	}

	void debugCollectionRecursively(object key, object data)
	{
		if(data == null)
		{
			strBuilder.Append("collection is null");
			padding += collectionDebugPadding;
			return;
		}

		// Each level adds collectionDebugPadding and the parent subtracts it after every child.
		// With 25 the top level is at 25 px, its children at 50 and theirs at 75.
		padding += collectionDebugPadding;

		if(data.GetType() == typeof(Hashtable))
		{
			strBuilder.Append("<tr><td style=\"padding-left:"+padding+"px\">Hashtable:</td></tr>");

			Hashtable table = data as Hashtable;

			foreach(object entryKey in table.Keys)
			{
				debugCollectionRecursively(entryKey, table[entryKey]);

				padding -= collectionDebugPadding;
			}
		}
		else if(data.GetType() == typeof(ArrayList))
		{
			string keyText;
			if(key.GetType() == typeof(string))
			{
				keyText = key as string;
			}
			else
			{
				keyText = key.ToString();
			}

			strBuilder.Append("<tr><td style=\"padding-left:"+padding+"px\">"+keyText+": ArrayList:</td></tr>");
			
			ArrayList list = data as ArrayList;

			foreach(object item in list)
			{
				debugCollectionRecursively(string.Empty, item);
				
				padding -= collectionDebugPadding;
			}
		}
		else
		{
			string valueText;
			if(data.GetType() == typeof(string))
			{
				valueText = data as string;
			}
			else
			{
				valueText = data.ToString();
			}

			string keyText;
			if(key.GetType() == typeof(string))
			{
				keyText = key as string;
			}
			else
			{
				keyText = key.ToString();
			}

			string typeName = data.GetType().ToString();

			strBuilder.Append("<tr><td style=\"padding-left:"+padding+"px\">"+keyText+": </td><td>"+valueText+" - type: "+typeName+"</td></tr>");
		}
	}

	private float touchTime = 0;
	private bool lockTouch = false;

	/// <summary>
	/// Holding three or more fingers for over a second uploads once; lockTouch blocks repeats until
	/// every finger is lifted.
	/// </summary>
	void FixedUpdate ()
	{
		if(!Singleton<Preferences>.instance.isDebugManagerActivated)
			return;

		if(Input.touchCount >= 3 && lockTouch == false)
		{
			touchTime += Time.deltaTime;

			if(touchTime > 1.0f)
			{
				touchTime = 0.0f;
				Singleton<DebugManager>.instance.postDebugData();

				lockTouch = true;
			}
		}

		if(Input.touchCount == 0)
		{
			lockTouch = false;
			touchTime = 0.0f;
		}
	}
	
	/*
	 * Crashlogs
	 */
	public void UploadHardCrashLog(string log)
	{		
		StartCoroutine(UploadCrashLog(log));
	}
	
	/// <summary>
	/// Posts the given log to its own endpoint, not the recorded history, yet success still clears
	/// that history.
	/// </summary>
	IEnumerator UploadCrashLog (string log) 
	{
		WWWForm CrashLogForm = new WWWForm();
		 CrashLogForm.AddField("av", Singleton<Preferences>.instance.appVersion.ToString()); 
		 CrashLogForm.AddField("na", debugName);  
		CrashLogForm.AddField("os", "ANDROID");
		CrashLogForm.AddField("lg", log);

		WWW upload = new WWW(crashLogLink, CrashLogForm);
		
		yield return upload; 
		if (upload.error == null)
		{
			cDebugs.Clear();

			debug(this, "default", "CrashLog Upload erfolgreich");

		}
		else
		{
			debug(this, "default", "CrashLog Upload failed");

		}
	}
}
