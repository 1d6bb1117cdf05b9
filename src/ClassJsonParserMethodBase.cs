/*
 * Fills an object's fields, arrays and lists from parsed JSON values using reflection. The field
 * lookups resolve a name against the public instance fields of the object's runtime type.
 * SetFieldValue, CreateNewArrayInstance and CreateNewListInstance pass each value through
 * ConvertValue before storing it. ConvertValue returns a value that already has the target type
 * unchanged; any other value is converted from its invariant-culture text, so the device locale
 * does not change the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// ClassJsonParser的底層: 欄位的查找與讀寫, 陣列/List的元素型別, 以及由JSON值建立實體.
/// Only public instance fields take part, as ClassJsonParser writes them.
/// </summary>
public class ClassJsonParserMethodBase
{
    protected const BindingFlags FieldFlags = BindingFlags.Public | BindingFlags.Instance;

    protected static string CombineString(params object[] items)
    {
        return Method.CombineString(items);
    }

    protected static FieldInfo[] GetAllFieldInfo(object data)
    {
        // A null object gives an empty array, so callers can loop over the result without checking
        // for null.
        return data == null ? new FieldInfo[0] : data.GetType().GetFields(FieldFlags);
    }

    protected static FieldInfo GetFieldInfo(object data, string name)
    {
        // The name must match the field's name exactly, including case, because the flags do not
        // include IgnoreCase.
        return data == null ? null : data.GetType().GetField(name, FieldFlags);
    }

    protected static object GetFieldValue(object data, string name)
    {
        FieldInfo info = GetFieldInfo(data, name);
        // A missing field and a field that holds null both give null, so callers cannot tell the
        // two apart.
        return info == null ? null : info.GetValue(data);
    }

    /// <summary>把JSON的值轉成欄位型別後塞入; 轉不了的值記錄錯誤並略過</summary>
    protected static void SetFieldValue(object data, string name, object value)
    {
        FieldInfo info = GetFieldInfo(data, name);
        // A JSON key with no matching field is skipped without any log entry.
        if (info == null)
        {
            return;
        }
        try
        {
            // ConvertValue throws on text it cannot parse, for example "abc" for an int field; the
            // catch below logs it and leaves the field unchanged.
            info.SetValue(data, ConvertValue(value, info.FieldType));
        }
        catch (Exception e)
        {
            Debug.LogError(name + " : " + e.Message);
        }
    }

    protected static bool IsArrayType(FieldInfo info)
    {
        return info.FieldType.IsArray;
    }

    protected static bool IsListType(FieldInfo info)
    {
        // Only a field declared exactly as List<T> counts here; a field typed as IList<T> is not
        // treated as a list.
        return info.FieldType.IsGenericType && info.FieldType.GetGenericTypeDefinition() == typeof(List<>);
    }

    protected static Type GetArrayElementType(FieldInfo info)
    {
        return IsArrayType(info) ? info.FieldType.GetElementType() : null;
    }

    protected static Type GetListElementType(FieldInfo info)
    {
        return IsListType(info) ? info.FieldType.GetGenericArguments()[0] : null;
    }

    protected static object CreateNewInstance(Type type)
    {
        try
        {
            // A reference type without a public parameterless constructor fails here, which is
            // logged and gives null.
            return Activator.CreateInstance(type);
        }
        catch (Exception e)
        {
            Debug.LogError(type + " : " + e.Message);
            return null;
        }
    }

    protected static Array CreateNewArrayInstance(Type elementType, List<object> items)
    {
        // Unlike SetFieldValue, an element that fails to convert throws out of this method and no
        // array is returned.
        Array array = Array.CreateInstance(elementType, items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            array.SetValue(ConvertValue(items[i], elementType), i);
        }
        return array;
    }

    protected static IList CreateNewListInstance(Type elementType, List<object> items)
    {
        IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
        foreach (object item in items)
        {
            list.Add(ConvertValue(item, elementType));
        }
        return list;
    }

    /// <summary>JSON的數字/字串轉成欄位型別; 向量與顏色以"x,y,z"的字串表示</summary>
    protected static object ConvertValue(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        // For example, the double 1.5 becomes "1.5" here even on a device whose locale writes
        // "1,5".
        string text = Convert.ToString(value, CultureInfo.InvariantCulture);
        if (type.IsEnum)
        {
            // Text is parsed by name ignoring case, so "PNG" gives AppFileType.png; a number is
            // taken as the enum's value, so 4 gives AppFileType.mp3.
            return value is string ? Enum.Parse(type, text, true) : Enum.ToObject(type, Convert.ToInt64(value));
        }
        if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Color32))
        {
            // Components that are missing take the fallback given in each call below: "0.5,0.5" as
            // a Color gives (0.5, 0.5, 1, 1), and "255,0,0" as a Color32 gives (255, 0, 0, 255).
            float[] numbers = ParseFloats(text);
            float Get(int i, float fallback) => i < numbers.Length ? numbers[i] : fallback;
            if (type == typeof(Vector2)) return new Vector2(Get(0, 0), Get(1, 0));
            if (type == typeof(Vector3)) return new Vector3(Get(0, 0), Get(1, 0), Get(2, 0));
            if (type == typeof(Vector4)) return new Vector4(Get(0, 0), Get(1, 0), Get(2, 0), Get(3, 0));
            if (type == typeof(Color)) return new Color(Get(0, 1), Get(1, 1), Get(2, 1), Get(3, 1));
            // The byte casts drop any fractional part, so "127.9" becomes 127.
            return new Color32((byte)Get(0, 255), (byte)Get(1, 255), (byte)Get(2, 255), (byte)Get(3, 255));
        }
        // A JSON number read as the double 3 becomes "3" and converts to an int, but 3.5 gives
        // "3.5", which throws for an int field.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static float[] ParseFloats(string text)
    {
        // "(1, 2, 3)" loses its parentheses and outer spaces here and splits into three parts.
        string[] parts = text.Trim('(', ')', ' ').Split(',');
        float[] result = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // Any part that is not a number throws a FormatException, including the empty part in
            // "1,,2" or an empty string as the whole text.
            result[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
        }
        return result;
    }
}
