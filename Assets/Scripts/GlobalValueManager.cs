/*
 * Static string-to-string store shared by all callers; getStringValue returns an empty string for
 * any key never added.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalValueManager {
	static Dictionary<string, string> stringValues = new Dictionary<string, string>();

	public static void addStringValue(string key, string str){
		stringValues.AddOrUpdate(key, str);
	}
	public static string getStringValue(string key){
		if(stringValues.ContainsKey(key)){
			return stringValues[key];
		}
		return string.Empty;
	}
}
