using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Static helpers, grouped by what they work on.
/// </summary>
public static class hlpManager
{
	public static class nummeric
	{
		public static string delimiter(string number)
		{
			return delimiter(number, ".");
		}

		/// <summary>
		/// Groups every run of more than three digits by thousands, so affixes around the number
		/// stay as they are: "12345 coins" gives "12.345 coins".
		/// </summary>
		public static string delimiter(string number, string delimiterChar)
		{
			if (number == null)
				return number;
			return Regex.Replace(number, "\\d{4,}", m => Regex.Replace(m.Value, "(?<=\\d)(?=(\\d{3})+$)", delimiterChar));
		}
	}

	public static class valueMapper
	{
		/// <summary>
		/// Maps value linearly from [fromMin, fromMax] to [toMin, toMax], e.g. 0.5 of 0..1 to -191..191 gives 0.
		/// </summary>
		public static float rangeMapper(float value, float fromMin, float fromMax, float toMin, float toMax)
		{
			return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
		}
	}

	public static class rotation
	{
		/// <summary>
		/// A rotation looking from the direction "from" toward "to", turned by the share speed per
		/// second of this frame, with up kept up.
		/// </summary>
		public static Quaternion sphericalRotation(Vector3 from, Vector3 to, float speed, Vector3 up)
		{
			return Quaternion.LookRotation(Vector3.Lerp(from.normalized, to.normalized, speed * Time.deltaTime), up);
		}
	}

	public static class list
	{
		/// <summary>
		/// Parses "key=value;key=value" (the server strings); a value may itself hold "=".
		/// </summary>
		public static Dictionary<string, string> createDictionaryFromString(string text)
		{
			return parse(text, ';');
		}

		/// <summary>
		/// Parses a text asset of "key=value" lines (the language texts).
		/// </summary>
		public static Dictionary<string, string> createDictionaryFromTextAsset(TextAsset textAsset)
		{
			return parse(textAsset.text, '\n');
		}

		static Dictionary<string, string> parse(string text, char separator)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			if (text == null)
				return result;
			foreach (string entry in text.Split(separator))
			{
				int split = entry.IndexOf('=');
				if (split > 0)
					result[entry.Substring(0, split).Trim()] = entry.Substring(split + 1).TrimEnd('\r');
			}
			return result;
		}

		public static List<object> genericListToObjectList<T>(List<T> list)
		{
			List<object> result = new List<object>();
			foreach (T item in list)
				result.Add(item);
			return result;
		}
	}

	public static class time
	{
		/// <summary>
		/// How many whole spans fit into fullTime; rest is what is left over (1400 s in 600 s spans: 2, rest 200).
		/// </summary>
		public static int getTimeSpanCountWithRest(float span, float fullTime, out float rest)
		{
			int count = Mathf.FloorToInt(fullTime / span);
			rest = fullTime - count * span;
			return count;
		}

		/// <summary>
		/// The UTC time of a unix timestamp in seconds.
		/// </summary>
		public static DateTime TimeFromUnixTimestamp(int unixTimestamp)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimestamp);
		}
	}

	public static class vector
	{
		public static Vector3 getWorldToScreen(Vector3 worldPos, Camera cam)
		{
			return cam.WorldToScreenPoint(worldPos);
		}
	}

	public static class gObject
	{
		/// <summary>
		/// The game object of the manager of this type: a singleton's instance (found or created the
		/// singleton's way), otherwise a new object carrying the component.
		/// </summary>
		public static GameObject initializeManager(Type type)
		{
			return ((Component)initializeManagerAndGetScript(type)).gameObject;
		}

		public static object initializeManagerAndGetScript(Type type)
		{
			PropertyInfo instance = type.GetProperty("instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
			if (instance != null)
				return instance.GetValue(null, null);
			return new GameObject(type.Name).AddComponent(type);
		}
	}

	public static class serialization
	{
		/// <summary>
		/// The value of the field or property named variableName on source.
		/// </summary>
		public static object getValueByReflection(object source, string variableName)
		{
			Type type = source.GetType();
			FieldInfo field = type.GetField(variableName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (field != null)
				return field.GetValue(source);
			PropertyInfo property = type.GetProperty(variableName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			return property != null ? property.GetValue(source, null) : null;
		}
	}
}
