using System;
using System.Security.Cryptography;
using UnityEngine;

public static class StringExtension
{
    /// <summary>
    /// A whitespace-only string counts as non-empty.
    /// </summary>
    public static bool notNullOrEmpty(this string val)
    {
        if (val != null && val != string.Empty)
            return true;
        
        return false;
    }
    
    public static bool isNullOrEmpty(this string val)
    {
        if (val == null)
            return true;
        
        if (val == string.Empty)
            return true;
        
        return false;
    }

    /// <summary>
    /// perform string.split and get last element
    /// </summary>
    /// <param name="val"></param>
    /// <param name="splitChar"></param>
    /// <returns></returns>
    public static string getLastStringAfterSplit(this string val, char splitChar)
    {
        // val must not be null. Split always yields at least one element, the whole string when
        // splitChar is absent. "a/b/c" gives "c"; "a/b/" gives an empty string.
        var splitArr = val.Split(splitChar);

        if (splitArr.Length > 0)
            return splitArr[splitArr.Length - 1];
        
        return string.Empty;
    }

    /// <summary>
    /// perform string.split and get first element
    /// </summary>
    /// <param name="val"></param>
    /// <param name="splitChar"></param>
    /// <returns></returns>
    public static string getFirstStringAfterSplit(this string val, char splitChar)
    {
        // "a/b/c" split on '/' gives "a". With no '/' in it, the whole string comes back.
        var splitArr = val.Split(splitChar);

        if (splitArr.Length > 0)
            return splitArr[0];
        
        return string.Empty;
    }

    /// <summary>
    /// perform string.split and get string by given index
    /// </summary>
    /// <param name="val"></param>
    /// <param name="splitChar"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string getStringByIndexAfterSplit(this string val, char splitChar, int index)
    {
        // "a/b/c", '/', 1 gives "b". An index outside 0..2 gives string.Empty, which looks the
        // same as an empty segment.
        var splitArr = val.Split(splitChar);

        if (splitArr.Length > 0 && index >= 0 && index < splitArr.Length)
            return splitArr[index];
        
        return string.Empty;
    }
}
