// The player: does the engine's part. It loads the first scene, runs frames and turns typed commands into touches,
// clicks, typing, keys and messages; `show` prints the screen as text; `server stop|start` stops or starts the server
// stand-in. Commands come from standard input or a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		Start(Path.Combine(Path.GetDirectoryName(Application.dataPath), ".save"));
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null && Command(line)) { }
		GameServer.Stop();
	}

	/// <summary>Starts the engine on the saved state of the folder given and loads the first scene.</summary>
	public static void Start(string saveFolder)
	{
		EngineLoop.Reset();
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;
		PlayerPrefs.filePath = Path.Combine(saveFolder, "PlayerPrefs.txt");
		GameServer.Start();
		SceneLoader.Install();
		EngineLoop.StartLevel(Application.levelNames[0]);
		EngineLoop.Frame();
	}

	/// <summary>Runs one command; false once the game or the command ends the run.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Console.WriteLine("> " + line.Trim());
		switch (w[0])
		{
			case "frames": EngineLoop.Frames(int.Parse(w[1])); break;
			case "wait": EngineLoop.Frames((int)Math.Ceiling(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.frameStep)); break;
			case "click": Click(string.Join(" ", w.Skip(1))); break;
			case "type": GUILayout.Type(int.Parse(w[1]), string.Join(" ", w.Skip(2))); EngineLoop.Frame(); break;
			case "touch": Touch(w, TouchPhase.Began); break;
			case "move": Touch(w, TouchPhase.Moved); break;
			case "release": Touch(w, TouchPhase.Ended); break;
			case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); EngineLoop.Frame(); break;
			case "send": Send(w); break;
			case "show": Show(w.Length > 1 ? w[1] : null); break;
			case "alert": Console.WriteLine(EtceteraAndroid.answerAlert(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null) ? "answered" : "no such alert or button"); EngineLoop.Frame(); break;
			case "server": if (w[1] == "stop") GameServer.Stop(); else GameServer.Start(); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return !Application.quitRequested;
	}

	/// <summary>An object by ObjectManager name, path or name: active ones first.</summary>
	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) go = EngineLoop.AllObjects().FirstOrDefault(g => g.name == name);
		if (go == null) go = ObjectManager.getObject(name) as GameObject;
		return go;
	}

	static void Click(string name)
	{
		GameObject go;
		if (GUILayout.lastDrawn.Contains("Button: " + name)) GUILayout.Press(name);
		else if ((go = Find(name)) != null) UICamera.Tap(go);
		else Console.WriteLine("nothing to click: " + name);
		EngineLoop.Frame();
	}

	// touch|move|release ID (X Y | NAME): a finger at a screen point, or at the screen point of an object; without a point
	// the finger stays where it is.
	static void Touch(string[] w, TouchPhase phase)
	{
		Vector2 at;
		float x;
		if (w.Length > 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			at = new Vector2(x, float.Parse(w[3], CultureInfo.InvariantCulture));
		else if (w.Length == 2)
			at = Input.touches.First(t => t.fingerId == int.Parse(w[1])).position;
		else
		{
			GameObject go = Find(w[2]);
			Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
			at = new Vector2(p.x, p.y);
		}
		Input.SetTouch(int.Parse(w[1]), at, phase);
		EngineLoop.Frame();
	}

	// send NAME METHOD [ARGS]: one argument is read as the type the receiving method takes; a method taking as many
	// arguments as there are words after METHOD (two or more) is called directly, and what it returns is printed.
	static void Send(string[] w)
	{
		GameObject go = Find(w[1]);
		if (go == null) { Console.WriteLine("no object " + w[1]); return; }
		var call = w.Length > 4 ? Method(go, w[2], w.Length - 3) : null;
		if (call != null)
		{
			object r = call.Item2.Invoke(call.Item1, call.Item2.GetParameters().Select((p, i) => Convert.ChangeType(w[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			if (call.Item2.ReturnType != typeof(void)) Console.WriteLine("returned: " + (r == null ? "null" : r));
		}
		else if (w.Length < 4) go.SendMessage(w[2], SendMessageOptions.RequireReceiver);
		else
		{
			string arg = string.Join(" ", w.Skip(3));
			var m = Method(go, w[2], 1);
			Type t = m == null ? typeof(string) : m.Item2.GetParameters()[0].ParameterType;
			object value = t.IsEnum ? Enum.Parse(t, arg) : t == typeof(object) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
			go.SendMessage(w[2], value, SendMessageOptions.RequireReceiver);
		}
		EngineLoop.Frame();
	}

	// The first method of that name and parameter count on the object's own behaviours, with its behaviour.
	static Tuple<MonoBehaviour, MethodInfo> Method(GameObject go, string name, int parameters)
	{
		return go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go)
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == name && x.GetParameters().Length == parameters).Select(x => Tuple.Create(c, x)))
			.FirstOrDefault();
	}

	/// <summary>The screen as text: labels, drawn GUI controls, HUD texts, a notification, an open alert, composed shares.</summary>
	public static List<string> Screen(GameObject under)
	{
		List<string> lines = new List<string> { "scene " + Application.loadedLevelName + ", " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" };
		IEnumerable<GameObject> all = under != null ? under.GetComponentsInChildren<Transform>().Select(t => t.gameObject) : EngineLoop.AllObjects();
		foreach (GameObject go in all.Where(g => g.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.alpha > 0f && !string.IsNullOrEmpty(label.text)) lines.Add("label " + go.name + ": " + label.text);
			HUDText hud = go.GetComponent<HUDText>();
			if (hud != null) foreach (HUDText.Entry e in hud.entries) lines.Add("hud text: " + e.text);
		}
		foreach (string c in GUILayout.lastDrawn) lines.Add("gui " + c);
		if (NotificationManager.currentText != null) lines.Add("notification (" + NotificationManager.currentIcon + "): " + NotificationManager.currentText);
		if (EtceteraAndroid.dialog != null) lines.Add("alert " + EtceteraAndroid.dialog);
		if (cGlobals.activityViewShown) lines.Add("activity spinner");
		foreach (string m in EtceteraAndroid.composed) lines.Add("composed " + m.Replace("\n", "\\n"));
		return lines;
	}

	static void Show(string name)
	{
		GameObject under = name == null ? null : Find(name);
		if (name != null && under == null) { Console.WriteLine("no object " + name); return; }
		if (under != null) Console.WriteLine("object " + under.name + (under.activeInHierarchy ? "" : " (inactive)") + ": position " + under.transform.position + ", screen point " + Camera.main.WorldToScreenPoint(under.transform.position) + ", rotation " + under.transform.eulerAngles);
		foreach (string l in Screen(under)) Console.WriteLine(l);
	}
}
