// Stand-in for Prime31's Facebook Graph client: answers the Graph paths the game uses from a small social graph read from
// stubs/Prime31/facebook-data.json (the local user, friends with pictures and scores, app requests, user-owned objects),
// keeps what the game posts and deletes, as a server does, in facebook-data.json in the save folder (read back from there at
// the next start), and answers on the next frame with (error, null) or (null, result).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Prime31
{
	public enum HTTPVerb { GET, POST, DELETE }

	public enum FacebookSessionDefaultAudience { Friends }

	public class Facebook
	{
		static Facebook theInstance = new Facebook();
		public static Facebook instance { get { return theInstance; } }

		// The data file; found by walking up from the program to the folder holding stubs/ unless set before the first request.
		public static string dataFile;
		// Every write: "POST path {params}", "DELETE path" and "dialog type {options}", in order.
		public static List<string> posted = new List<string>();
		static JsonObject graph;
		// The graph as the game changed it, in the save folder of the running game.
		static string savedFile;

		static JsonObject data
		{
			get
			{
				string saved = Path.Combine(UnityEngine.Application.persistentDataPath, "facebook-data.json");
				if (graph == null || savedFile != saved)
				{
					savedFile = saved;
					graph = (JsonObject)Json.read(File.ReadAllText(File.Exists(saved) ? saved : dataFile ?? findDataFile()));
				}
				return graph;
			}
		}

		static void save() { File.WriteAllText(savedFile, Json.write(graph)); }

		static string findDataFile()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string path = Path.Combine(d.FullName, "stubs", "Prime31", "facebook-data.json");
					if (File.Exists(path))
						return path;
				}
			}
			throw new FileNotFoundException("stubs/Prime31/facebook-data.json not found above " + AppContext.BaseDirectory);
		}

		public void graphRequest(string path, Action<string, object> completionHandler)
		{
			graphRequest(path, HTTPVerb.GET, null, completionHandler);
		}

		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
		{
			graphRequest(path, verb, null, completionHandler);
		}

		/// <summary>
		/// Every request is answered from the local graph data instead of over the network: no HTTP
		/// call reaches the Graph API, and a POST or DELETE changes only the saved file, not
		/// anything on Facebook's servers.
		/// </summary>
		public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			string error = null;
			object result = null;
			if (!FacebookAndroid.isSessionValid())
				error = "An active access token must be used to query information.";
			else if ((result = answer(path, verb, parameters)) == null)
				error = "Unsupported " + verb.ToString().ToLowerInvariant() + " request: " + path;
			else if (verb != HTTPVerb.GET)
				save();
			// The handler is queued through FacebookManager.later instead of running when a server
			// reply comes in.
			FacebookManager.later(() => { if (completionHandler != null) completionHandler(error, result); });
		}

		public void getScores(string userId, Action<string, object> completionHandler)
		{
			graphRequest(userId + "/scores", completionHandler);
		}

		public void postScore(int score, Action<bool> completionHandler)
		{
			graphRequest("me/scores", HTTPVerb.POST, new Dictionary<string, object> { { "score", score } }, (e, r) => completionHandler(e == null));
		}

		static object answer(string path, HTTPVerb verb, Dictionary<string, object> parameters)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				foreach (string pair in path.Substring(q + 1).Split('&'))
				{
					int e = pair.IndexOf('=');
					args[e < 0 ? pair : pair.Substring(0, e)] = e < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(e + 1));
				}
				path = path.Substring(0, q);
			}
			if (parameters != null)
				foreach (KeyValuePair<string, object> p in parameters)
					args[p.Key] = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
			if (verb != HTTPVerb.GET)
				posted.Add(verb + " " + path + " " + Json.write(args));

			string[] seg = path.Trim('/').Split('/');
			JsonObject who = user(seg[0]);
			string fields;
			args.TryGetValue("fields", out fields);
			if (verb == HTTPVerb.GET)
			{
				if (seg[0] == "fql")
					return fql(args.ContainsKey("q") ? args["q"] : string.Empty);
				if (who == null)
					return seg.Length == 1 ? request(seg[0]) : null;
				if (seg.Length == 1)
					return project(who, fields ?? "id,name,first_name,last_name", true);
				if (seg[1] == "friends")
					return list(friends.Where(f => true.Equals(f["is_app_user"])).Select(f => project(f, fields ?? "id,name", true)));
				if (seg[1] == "scores")
					return list(scores(who));
				// <user>/<namespace>:<action>/<object type>: the objects of type <namespace>:<object type> the user owns.
				if (seg.Length == 3 && seg[1].Contains(":"))
				{
					string type = seg[1].Split(':')[0] + ":" + seg[2];
					return list(array("objects").Cast<JsonObject>().Where(o => o["owner"].Equals(who["id"]) && o["type"].Equals(type)));
				}
				return null;
			}
			if (verb == HTTPVerb.DELETE)
			{
				// <request>_<recipient>
				JsonObject r = seg.Length == 1 ? request(seg[0]) : null;
				if (r == null)
					return null;
				array("apprequests").Remove(r);
				return success();
			}
			if (who == null || seg.Length < 2)
				return null;
			if (seg[1] == "scores" && args.ContainsKey("score"))
			{
				who["score"] = int.Parse(args["score"], CultureInfo.InvariantCulture);
				return success();
			}
			if (seg[1] == "notifications")
			{
				array("notifications").Add(new JsonObject { { "to", who["id"] }, { "href", args.ContainsKey("href") ? args["href"] : string.Empty }, { "template", args.ContainsKey("template") ? args["template"] : string.Empty } });
				return success();
			}
			if (seg[1] == "objects" && seg.Length == 3 && args.ContainsKey("object"))
			{
				JsonObject o = (JsonObject)Json.read(args["object"]);
				o["id"] = newId();
				o["owner"] = who["id"];
				o["type"] = seg[2];
				o["created_time"] = o["updated_time"] = now();
				array("objects").Add(o);
				return new JsonObject { { "id", o["id"] } };
			}
			if (seg.Length == 2 && seg[1].Contains(":"))
			{
				JsonObject story = new JsonObject { { "id", newId() }, { "owner", who["id"] }, { "type", seg[1] }, { "publish_time", now() } };
				JsonObject storyData = new JsonObject();
				foreach (KeyValuePair<string, string> a in args)
					storyData[a.Key] = a.Value;
				story["data"] = storyData;
				array("actions").Add(story);
				return new JsonObject { { "id", story["id"] } };
			}
			return null;
		}

		// A dialog confirmed by the user: an app request goes to its recipients; the address is the one Facebook completes with.
		internal static string dialog(string type, Dictionary<string, string> options)
		{
			posted.Add("dialog " + type + " " + Json.write(options));
			string id = newId();
			if (type == "feed")
				return "fbconnect://success?post_id=" + me["id"] + "_" + id;
			if (type != "apprequests")
				return "fbconnect://success";
			string to, filters, message, requestData;
			options.TryGetValue("filters", out filters);
			options.TryGetValue("message", out message);
			options.TryGetValue("data", out requestData);
			IEnumerable<JsonObject> recipients = options.TryGetValue("to", out to)
				? to.Split(',').Select(u => user(u.Trim())).Where(u => u != null)
				: friends.Where(f => filters != "app_users" && filters != "app_non_users" || true.Equals(f["is_app_user"]) == (filters == "app_users"));
			string url = "fbconnect://success?request=" + id;
			int n = 0;
			foreach (JsonObject r in recipients.ToList())
			{
				array("apprequests").Add(new JsonObject { { "id", id }, { "from", new JsonObject { { "id", me["id"] }, { "name", me["name"] } } },
					{ "to", new JsonObject { { "id", r["id"] }, { "name", r["name"] } } }, { "message", message ?? string.Empty },
					{ "data", requestData ?? string.Empty }, { "created_time", now() } });
				url += "&to%5B" + n++ + "%5D=" + r["id"];
			}
			save();
			return url;
		}

		static JsonObject me { get { return (JsonObject)data["me"]; } }

		static IEnumerable<JsonObject> friends { get { return array("friends").Cast<JsonObject>(); } }

		static JsonArray array(string name)
		{
			if (!data.ContainsKey(name))
				data[name] = new JsonArray();
			return (JsonArray)data[name];
		}

		static JsonObject user(string id)
		{
			if (id == "me" || me["id"].Equals(id))
				return me;
			return friends.FirstOrDefault(f => f["id"].Equals(id));
		}

		static string recipient(JsonObject request)
		{
			return request.ContainsKey("to") ? (string)((JsonObject)request["to"])["id"] : (string)me["id"];
		}

		// A request by "<id>" or "<id>_<recipient>".
		static JsonObject request(string id)
		{
			string[] parts = id.Split('_');
			return array("apprequests").Cast<JsonObject>().FirstOrDefault(r => r["id"].Equals(parts[0]) && (parts.Length == 1 || recipient(r) == parts[1]));
		}

		static IEnumerable<JsonObject> scores(JsonObject u)
		{
			if (u.ContainsKey("score"))
				yield return new JsonObject { { "score", u["score"] }, { "user", new JsonObject { { "name", u["name"] }, { "id", u["id"] } } } };
		}

		// The asked fields of a user record (Graph adds the id; FQL rows name it uid and the picture pic_square).
		static JsonObject project(JsonObject u, string fields, bool graphApi)
		{
			JsonObject o = new JsonObject();
			foreach (string f in fields.Split(',').Select(s => s.Trim()))
			{
				object v;
				u.TryGetValue(f, out v);
				if (f == "uid")
					v = u["id"];
				else if (f == "pic_square")
					v = u["picture"];
				else if (f == "picture")
					v = new JsonObject { { "data", new JsonObject { { "url", u["picture"] }, { "is_silhouette", false } } } };
				else if (f == "apprequests")
				{
					JsonArray mine = new JsonArray();
					foreach (JsonObject r in array("apprequests").Cast<JsonObject>().Where(x => recipient(x) == (string)u["id"]))
					{
						JsonObject c = new JsonObject();
						foreach (KeyValuePair<string, object> kv in r)
							c[kv.Key] = kv.Value;
						c["id"] = r["id"] + "_" + u["id"];
						mine.Add(c);
					}
					v = mine.Count > 0 ? new JsonObject { { "data", mine } } : null;
				}
				if (v != null)
					o[f] = v;
			}
			if (graphApi && !o.ContainsKey("id"))
				o["id"] = u["id"];
			return o;
		}

		// FQL: "SELECT now() ..." gives the server time as data[0].anon; "SELECT <columns> FROM user ..." the local user's friends.
		static JsonObject fql(string query)
		{
			Match m = Regex.Match(query, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)", RegexOptions.IgnoreCase);
			if (!m.Success)
				return null;
			if (m.Groups[1].Value.Trim() == "now()")
				return list(new[] { new JsonObject { { "anon", DateTimeOffset.UtcNow.ToUnixTimeSeconds() } } });
			if (m.Groups[2].Value != "user")
				return null;
			// Any WHERE clause is ignored and every friend is returned, whereas FQL keeps only the
			// rows that match it.
			return list(friends.Select(f => project(f, m.Groups[1].Value, false)));
		}

		static JsonObject list(IEnumerable<JsonObject> items)
		{
			JsonArray a = new JsonArray();
			a.AddRange(items);
			return new JsonObject { { "data", a } };
		}

		static JsonObject success() { return new JsonObject { { "success", true } }; }

		static string newId()
		{
			int id = data.ContainsKey("next_id") ? (int)data["next_id"] : 900001;
			data["next_id"] = id + 1;
			return id.ToString(CultureInfo.InvariantCulture);
		}

		static string now() { return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture); }
	}
}
