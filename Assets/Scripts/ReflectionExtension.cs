/*
 * Reflection helpers that read and write fields and properties by name, including non-public
 * members, and turn a few primitive values into text. The name-based methods look up the member on
 * the runtime type on every call, while the FieldInfo and PropertyInfo overloads reuse a member
 * already looked up, for instance with GetFieldInfoFast. Lookups that find nothing return null or
 * do nothing instead of throwing.
 */
using UnityEngine;
using System.Reflection;

public static class ReflectionExtension
{
    public static string ObjectToString(this object source)
    {
        if (source != null)
        {
            // Types are compared exactly, so only string and the listed integer and floating types
            // are converted; bool, byte, decimal, enums and every other type fall through to the
            // placeholder.
            if (source.GetType() == typeof(string))
                return source as string;

            if (source.GetType() == typeof(System.Int16))
                return source.ToString();

            if (source.GetType() == typeof(System.Int32))
                return source.ToString();

            if (source.GetType() == typeof(System.Int64))
                return source.ToString();

            if (source.GetType() == typeof(System.UInt16))
                return source.ToString();

            if (source.GetType() == typeof(System.UInt32))
                return source.ToString();

            if (source.GetType() == typeof(System.UInt64))
                return source.ToString();

            // Single and Double use the default ToString, which formats with the current culture,
            // so 1.5 can come out as 1,5.
            if (source.GetType() == typeof(System.Single))
                return source.ToString();

            if (source.GetType() == typeof(System.Double))
                return source.ToString();
        }

        // Null input also yields this placeholder.
        return "...";
    }

    /// <summary>
    /// Finds public and non-public, instance and static fields on the type; without
    /// FlattenHierarchy, private fields of base classes and inherited static fields are not found.
    /// Returns null when nothing matches.
    /// </summary>
    public static FieldInfo GetFieldInfoFast(this System.Type source, string fieldName)
    {
        return source.GetField(fieldName, BindingFlags.Instance
                                        | BindingFlags.NonPublic
                                        | BindingFlags.Public
                                        | BindingFlags.Static);
    }

    public static object GetFieldValueFast(this object source, string fieldName)
    {
        object value = null;

        // A null source, a missing field and a field holding null all give the same null result.
        if (source == null)
            return value;

        var type = source.GetType();

        FieldInfo fieldInfo = type.GetField(fieldName, BindingFlags.Instance
                                                     | BindingFlags.NonPublic
                                                     | BindingFlags.Public
                                                     | BindingFlags.Static);

        if (fieldInfo != null)
        {
            // Static fields are read with a null target so the value comes from the type, not from
            // source.
            if (fieldInfo.IsStatic)
            {
                value = fieldInfo.GetValue(null);
            }
            else
            {
                value = fieldInfo.GetValue(source);
            }
        }

        return value;
    }

    public static void SetFieldValueFast(this object source, string fieldName, object value)
    {
        if (source == null)
            return;

        var type = source.GetType();

        FieldInfo fieldInfo = type.GetField(fieldName, BindingFlags.Instance
                                                     | BindingFlags.NonPublic
                                                     | BindingFlags.Public
                                                     | BindingFlags.Static);

        if (fieldInfo != null)
        {
            if (fieldInfo.IsStatic)
            {
                fieldInfo.SetValue(null, value);
            }
            else
            {
                fieldInfo.SetValue(source, value);
            }
        }
    }

    /// <summary>
    /// For static fields source is ignored and may be null.
    /// </summary>
    public static object GetValueFast(this FieldInfo fieldInfo, object source)
    {
        object value = null;

        if (fieldInfo != null)
        {
            if (fieldInfo.IsStatic)
            {
                value = fieldInfo.GetValue(null);
            }
            else
            {
                value = fieldInfo.GetValue(source);
            }
        }

        return value;
    }

    public static void SetValueFast(this FieldInfo fieldInfo, object source, object value)
    {
        if (fieldInfo != null)
        {
            if (fieldInfo.IsStatic)
            {
                fieldInfo.SetValue(null, value);
            }
            else
            {
                fieldInfo.SetValue(source, value);
            }
        }
    }

    public static object GetPropertyValueFast(this object source, string fieldName)
    {
        object value = null;

        if (source == null)
            return value;

        var type = source.GetType();

        // Static is not in the flags, so static properties are not found and end in the log below.
        var propInfo = type.GetProperty(fieldName, BindingFlags.NonPublic
                                                 | BindingFlags.Public
                                                 | BindingFlags.Instance);

        if (propInfo != null)
        {
            // GetGetMethod(true) also returns a private or protected getter, so non-public read
            // access works.
            value = propInfo.GetGetMethod(true).Invoke(source, null);
        }
        else
        {
            Debug.Log("propInfo: " + fieldName + " is null!");
        }

        return value;
    }

    public static void SetPropertyValueFast(this object source, string fieldName, object value)
    {
        if (source == null)
            return;

        var type = source.GetType();

        var propInfo = type.GetProperty(fieldName, BindingFlags.NonPublic
                                                 | BindingFlags.Public
                                                 | BindingFlags.Instance);

        if (propInfo != null)
        {
            // The value is passed as the single setter argument; a missing property only logs and
            // leaves source unchanged.
            propInfo.GetSetMethod(true).Invoke(source, new object[] { value });
        }
        else
        {
            Debug.Log("propInfo: " + fieldName + " is null!");
        }
    }

    public static object GetValueFast(this PropertyInfo propInfo, object source)
    {
        object value = null;

        if (propInfo != null)
        {
            value = propInfo.GetValue(source, null);
        }

        return value;
    }

    public static void SetValueFast(this PropertyInfo propInfo, object source, object value)
    {
        if (propInfo != null)
        {
            propInfo.SetValue(source, value, null);
        }
    }
}
