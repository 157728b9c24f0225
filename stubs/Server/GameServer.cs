// Stand-in for the game's servers (news, competition data, leaderboard, ad info, pictures, bundles, log upload):
// serves the files of the folder www/ beside this file on 127.0.0.1 and keeps what is posted to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

public static class GameServer
{
	public const int port = 8642;
	public static readonly string address = "http://127.0.0.1:" + port + "/";
	public static readonly List<KeyValuePair<string, string>> posts = new List<KeyValuePair<string, string>>();
	static HttpListener listener;

	/// <summary>The served folder: stubs/Server/www of the project.</summary>
	public static string root
	{
		get { return Path.Combine(UnityEngine.Application.dataPath, "..", "stubs", "Server", "www"); }
	}

	public static void Start()
	{
		if (listener != null)
			return;
		listener = new HttpListener();
		listener.Prefixes.Add(address);
		try { listener.Start(); }
		catch (HttpListenerException) { Console.WriteLine("GameServer: " + address + " is served by another run"); listener = null; return; }
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Stop()
	{
		if (listener == null)
			return;
		listener.Close();
		listener = null;
	}

	static void Serve()
	{
		HttpListener l = listener;
		while (l.IsListening)
		{
			HttpListenerContext c;
			try { c = l.GetContext(); }
			catch (Exception) { return; }
			try { Answer(c); }
			catch (Exception e) { Console.WriteLine("GameServer: " + e.Message); }
		}
	}

	static void Answer(HttpListenerContext c)
	{
		string path = Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/');
		byte[] body = new byte[0];
		if (c.Request.HttpMethod == "POST")
		{
			string text = new StreamReader(c.Request.InputStream).ReadToEnd();
			lock (posts)
				posts.Add(new KeyValuePair<string, string>(path, text));
			Console.WriteLine("GameServer: POST /" + path + " (" + text.Length + " bytes) kept");
		}
		else
		{
			string file = Path.Combine(root, path);
			if (!File.Exists(file))
				c.Response.StatusCode = 404;
			else
				body = File.ReadAllBytes(file);
		}
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}
}
