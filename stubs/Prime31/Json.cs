// Stand-in for Prime31's JSON containers and P31Error: JsonObject and JsonArray hold parsed JSON and print it back as JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LitJson;

namespace Prime31
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString() { return Json.write(this); }
	}

	public class JsonArray : List<object>
	{
		public override string ToString() { return Json.write(this); }
	}

	public class P31Error
	{
		public int code { get; set; }
		public string domain { get; set; }
		public string message { get; set; }
		public Dictionary<string, object> userInfo { get; set; }
	}

	// Reads JSON text into JsonObject, JsonArray, string, bool, int, long or double; writes it back as {"key": value, ...}.
	static class Json
	{
		public static object read(string text) { return convert(JsonMapper.ToObject(text)); }

		static object convert(JsonData d)
		{
			if (d == null)
				return null;
			if (d.IsObject)
			{
				JsonObject o = new JsonObject();
				foreach (string k in d.Keys)
					o[k] = convert(d[k]);
				return o;
			}
			if (d.IsArray)
			{
				JsonArray a = new JsonArray();
				for (int i = 0; i < d.Count; i++)
					a.Add(convert(d[i]));
				return a;
			}
			if (d.IsString) return (string)d;
			if (d.IsBoolean) return (bool)d;
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (long)d;
			return (double)d;
		}

		public static string write(object v)
		{
			StringBuilder sb = new StringBuilder();
			write(sb, v);
			return sb.ToString();
		}

		static void write(StringBuilder sb, object v)
		{
			string sep = string.Empty;
			if (v == null)
				sb.Append("null");
			else if (v is bool)
				sb.Append((bool)v ? "true" : "false");
			else if (v is string)
			{
				sb.Append('"');
				foreach (char c in (string)v)
				{
					if (c == '"' || c == '\\') sb.Append('\\').Append(c);
					else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
				}
				sb.Append('"');
			}
			else if (v is IDictionary)
			{
				sb.Append('{');
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					sb.Append(sep);
					write(sb, e.Key.ToString());
					sb.Append(": ");
					write(sb, e.Value);
					sep = ", ";
				}
				sb.Append('}');
			}
			else if (v is IEnumerable)
			{
				sb.Append('[');
				foreach (object e in (IEnumerable)v)
				{
					sb.Append(sep);
					write(sb, e);
					sep = ", ";
				}
				sb.Append(']');
			}
			else
				sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
		}
	}
}
