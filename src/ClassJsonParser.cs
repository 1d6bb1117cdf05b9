/*
 * Turns plain objects and string-keyed dictionaries into JSON text by building strings, and fills
 * existing objects from JSON text. On the writing side, ConvertClassToJson and ConvertClassType
 * call HandleConvertFieldInfo once per reflected field. That method returns either an empty string
 * or a fragment ending in a comma, and RemoveLastCommon trims the final comma. Reading goes from a
 * TextAsset, WWW or string into MiniJSON's Json.Deserialize, after which HandleParseDicType
 * matches each key to a field and recurses into nested dictionaries. Field lookup, instance
 * creation, value assignment and string joining come from inherited helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using MiniJSON;

/// <summary>
/// 資料轉為Json類型
/// </summary>
public class ClassJsonParser : ClassJsonParserMethodBase
{
    /// <summary>
    /// 符號
    /// </summary>
    static char Symbol = '"';

    /// <summary>
    /// Null文字
    /// </summary>
    static string NullStringResult;

    #region 轉換 dictionary 為類別

    /// <summary>
    /// 轉換 dictionary 為類別
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    public static string ConvertDictionaryToJsonText(Dictionary<string, object> dic)
    {
        // A null dictionary yields null rather than "{}"; an empty one yields "{}".
        if (dic == null)
        {
            return null;
        }

        string result = "{";
        foreach (var kvp in dic)
        {
            if (kvp.Value == null)
            {
                result += CombineString(Symbol, kvp.Key, Symbol, ": null", ",");
            }
            else if (kvp.Value is IList)
            {
                result += CombineString(Symbol, kvp.Key, Symbol, ": [");

                // Only a List<object> is walked; any other IList fails the cast, the exception is
                // swallowed, and the key is written as an empty array.
                List<object> tempList = null;
                try
                {
                    tempList = (List<object>)kvp.Value;
                }
                catch (Exception)
                { }
                if (tempList != null)
                {
                    for (int i = 0, dataCount = tempList.Count; i < dataCount; i++)
                    {
                        if (tempList[i] != null)
                        {
                            // Only dictionary elements are written, recursively; null, scalar and
                            // nested-list elements are left out of the array.
                            Dictionary<string, object> dicValue = null;
                            try
                            {
                                dicValue = (Dictionary<string, object>)tempList[i];
                            }
                            catch (Exception)
                            { }
                            if (dicValue != null)
                            {
                                result += CombineString(ConvertDictionaryToJsonText(dicValue), ",");
                            }
                        }
                    }
                }

                // Removes the comma after the last element; for an empty array nothing is removed
                // because the text ends in "[".
                result = RemoveLastCommon(result);
                result = CombineString(result, "]", ",");
            }
            else if (kvp.Value is IDictionary)
            {
                // A dictionary value that is not Dictionary<string, object> fails the cast and its
                // key is omitted entirely.
                Dictionary<string, object> item = null;
                try
                {
                    item = (Dictionary<string, object>)kvp.Value;
                }
                catch (Exception)
                { }
                if (item != null)
                {
                    result += CombineString(Symbol, kvp.Key, Symbol, ": ", ConvertDictionaryToJsonText(item), ",");
                }
            }
            else
            {
                // Every scalar, numbers and booleans included, is written as a quoted string, e.g.
                // 3 becomes "3".
                result += CombineString(Symbol, kvp.Key, Symbol, ": ", Symbol, EscapeText(kvp.Value), Symbol, ",");
            }

        }

        result = RemoveLastCommon(result);
        result = CombineString(result, "}");

        return result;
    }
    #endregion

    #region class 轉換 json text

    /// <summary>
    /// 轉換class型別
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string ConvertClassToJson<T>(T data) where T : class
    {
        // Each fragment from HandleConvertFieldInfo ends in a comma or is empty. The last comma is
        // trimmed once after the final field, and with no fields the result is "{}".
        string result = "{";

        FieldInfo[] infos = GetAllFieldInfo(data);
        for (int i = 0, infoCount = infos.Length; i < infoCount; i++)
        {
            result = CombineString(result, HandleConvertFieldInfo(infos[i], data));

            // Trimming runs only after the final field is appended. If that field produced an
            // empty fragment, the comma left by the field before it is still trimmed here.
            if (i == infoCount - 1)
            {
                result = RemoveLastCommon(result);
            }
        }

        result = CombineString(result, "}");

        return result;
    }

    /// <summary>
    /// Returns an empty string for null values, skipped types and empty arrays; otherwise a "name":
    /// value fragment ending in a comma, except after nested objects, where ConvertClassType's
    /// trailing comma serves instead.
    /// </summary>
    private static string HandleConvertFieldInfo<T>(FieldInfo info, T data) where T : class
    {
        string result = "";

        var infoValue = info.GetValue(data);
        if (infoValue != null)
        {
            if (infoValue is IList)
            {
                IList tempList = infoValue as IList;

                if (tempList != null)
                {

                    //取得陣列的類別
                    Type elementType = GetListElementType(info);
                    // Checks the List<T> element type first and falls back to the array element
                    // type. If neither is found, the field is skipped.
                    if (elementType == null)
                    {
                        elementType = GetArrayElementType(info);
                    }

                    if (elementType != null)
                    {
                        string itemValue = "";
                        string arrayValue = "";
                        string elementTypeName = (elementType != null) ? elementType.Name : "";

                        // Enum, bool and string elements are quoted and escaped, e.g. a bool list
                        // [true,false] becomes "True","False".
                        if (elementType.IsEnum || (elementTypeName == "Boolean") || (elementTypeName == "String"))
                        {
                            foreach (var item in tempList)
                            {
                                arrayValue += CombineString(Symbol, EscapeText(item), Symbol, ",");
                            }
                            arrayValue = RemoveLastCommon(arrayValue);
                        }
                        else if (elementTypeName == "Vector2")
                        {
                            // Each vector becomes one quoted "x,y" string. A failed cast is caught
                            // and keeps the entries built so far.
                            try
                            {
                                Vector2 v = Vector2.zero;
                                foreach (var item in tempList)
                                {
                                    v = (Vector2)item;
                                    arrayValue += CombineString(Symbol, v.x, ",", v.y, Symbol, ",");
                                }
                                arrayValue = RemoveLastCommon(arrayValue);
                            }
                            catch (Exception)
                            { }
                        }
                        else if (elementTypeName == "Vector3")
                        {
                            try
                            {
                                Vector3 v = Vector3.zero;
                                foreach (var item in tempList)
                                {
                                    v = (Vector3)item;
                                    arrayValue += CombineString(Symbol, v.x, ",", v.y, ",", v.z, Symbol, ",");
                                }
                                arrayValue = RemoveLastCommon(arrayValue);
                            }
                            catch (Exception)
                            { }
                        }
                        else if (elementTypeName == "Color")
                        {
                            try
                            {
                                Color c = Color.white;
                                foreach (var item in tempList)
                                {
                                    c = (Color)item;
                                    arrayValue += CombineString(Symbol, c.r, ",", c.g, ",", c.b, ",", c.a, Symbol, ",");
                                }
                                arrayValue = RemoveLastCommon(arrayValue);
                            }
                            catch (Exception)
                            { }
                        }
                        else if (elementTypeName == "Color32")
                        {
                            try
                            {
                                foreach (var item in tempList)
                                {
                                    Color32 c = (Color32)item;
                                    arrayValue += CombineString(Symbol, c.r, ",", c.g, ",", c.b, ",", c.a, Symbol, ",");
                                }
                                arrayValue = RemoveLastCommon(arrayValue);
                            }
                            catch (Exception)
                            { }
                        }
                        else if ((elementType is IDictionary)
                            || (elementTypeName == "Texture2D")
                            || (elementTypeName == "AudioClip")
                            || (elementTypeName == "WWW")
                            || (elementTypeName == "Font")
                            || (elementTypeName == "GameObject")
                            || (elementTypeName == "Transform")
                            || (elementTypeName == "MonoBehaviour"))
                        {
                        }
                        else if (elementType.IsClass)
                        {
                            // Items whose conversion throws give an empty string from
                            // ConvertClassType and are left out.
                            foreach (var item in tempList)
                            {
                                // ConvertClassType already ends each item with "},", and the last
                                // comma is stripped after the loop.
                                itemValue = ConvertClassType(item);
                                if (!string.IsNullOrEmpty(itemValue))
                                {
                                    arrayValue += CombineString(itemValue);
                                }
                            }
                            arrayValue = RemoveLastCommon(arrayValue);
                        }
                        else
                        {
                            // Remaining element types, such as int or float, are written unquoted,
                            // so [1,2,3] becomes 1,2,3.
                            foreach (var item in tempList)
                            {
                                arrayValue += CombineString(item, ",");
                            }

                            arrayValue = RemoveLastCommon(arrayValue);
                        }
                        // Arrays made only of spaces, commas and braces are dropped. For example,
                        // a list of objects with no fields yields "{  }" and the field is omitted.
                        if (!IsNullString(arrayValue))
                        {
                            result += CombineString(Symbol, info.Name, Symbol, ": [ ", arrayValue, " ],");
                        }
                    }
                }
            }
            else
            {
                // These scalars are quoted like the list case, so an int field of 5 is written as
                // "5".
                if (info.FieldType.IsEnum
                    || infoValue is bool
                    || infoValue is byte
                    || infoValue is int
                    || infoValue is float
                    || infoValue is double
                    || infoValue is string)
                {
                    result += CombineString(Symbol, info.Name, Symbol, ": ", Symbol, EscapeText(infoValue), Symbol, ",");
                }
                else if (infoValue is Vector2)
                {
                    Vector2 v = (Vector2)infoValue;
                    // Uses four decimals and strips the parentheses, so (1, 2) is written as
                    // "1.0000, 2.0000".
                    result += CombineString(Symbol, info.Name, Symbol, ": ", Symbol, v.ToString("F4").Replace("(", "").Replace(")", ""), Symbol, ",");
                }
                else if (infoValue is Vector3)
                {
                    Vector3 v = (Vector3)infoValue;
                    result += CombineString(Symbol, info.Name, Symbol, ": ", Symbol, v.ToString("F4").Replace("(", "").Replace(")", ""), Symbol, ",");
                }
                else if (infoValue is Color || infoValue is Color32)
                {
                    // The "RGBA(" prefix and ")" are stripped, leaving the comma-separated
                    // channels inside the quotes.
                    result += CombineString(Symbol, info.Name, Symbol, ": ", Symbol, infoValue.ToString().Replace("RGBA(", "").Replace(")", ""), Symbol, ",");
                }
                else if ((infoValue is IDictionary)
                    || (infoValue is Texture2D)
                    || (infoValue is AudioClip)
                    || (infoValue is WWW)
                    || (infoValue is Font)
                    || (infoValue is GameObject)
                    || (infoValue is Transform)
                    || (infoValue is MonoBehaviour))
                {
                }
                else
                {
                    // Any other value is treated as an object and recursed into; an empty result,
                    // meaning the conversion threw, omits the field.
                    string convertDicStr = ConvertClassType(infoValue);
                    if (!string.IsNullOrEmpty(convertDicStr))
                    {
                        result += CombineString(Symbol, info.Name, Symbol, ": ", convertDicStr);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Strips spaces, commas and braces into the shared static NullStringResult and reports whether
    /// nothing is left.
    /// </summary>
    private static bool IsNullString(string tempString)
    {
        NullStringResult = tempString.Replace(" ", "");
        NullStringResult = NullStringResult.Replace(",", "");
        NullStringResult = NullStringResult.Replace("{", "");
        NullStringResult = NullStringResult.Replace("}", "");
        return string.IsNullOrEmpty(NullStringResult);
    }

    /// <summary>
    /// Wraps the fields in "{ " and " }," and trims the inner trailing comma. Any exception during
    /// reflection or recursion makes the whole object return "".
    /// </summary>
    private static string ConvertClassType(object infoValue)
    {
        bool isSuccess = true;
        string convertDicStr = "";

        try
        {
            convertDicStr = CombineString(convertDicStr, "{ ");

            System.Reflection.FieldInfo[] infos = GetAllFieldInfo(infoValue);
            for (int i = 0, infoCount = infos.Length; i < infoCount; i++)
            {
                convertDicStr = CombineString(convertDicStr, HandleConvertFieldInfo(infos[i], infoValue));
            }

            convertDicStr = RemoveLastCommon(convertDicStr);

            convertDicStr = CombineString(convertDicStr, " },");
        }
        catch (Exception)
        {
            isSuccess = false;
        }
        if (!isSuccess)
        {
            return "";
        }
        return convertDicStr;
    }

    /// <summary>
    /// Non-string values pass through untouched for CombineString to format.
    /// </summary>
    private static object EscapeText(object value)
    {
        string text = value as string;
        if (text == null)
        {
            return value;
        }
        // Backslashes are escaped first so the backslashes added by later replacements are not
        // doubled; a"b becomes a\"b.
        return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
    }

    /// <summary>
    /// Removes at most one trailing comma.
    /// </summary>
    private static string RemoveLastCommon(string str)
    {
        if (str.EndsWith(","))
        {
            return str.Substring(0, str.Length - 1);
        }
        return str;
    }
    #endregion

    #region class 轉換 json object

    /// <summary>
    /// 把TextAsset的json檔解析出來, 塞值到實現的class裡面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="docAsset"></param>
    /// <param name="data"></param>
    public static void ParseText<T>(TextAsset docAsset, ref T data) where T : class
    {
        // A null asset leaves data untouched.
        if (docAsset == null)
        {
            return;
        }

        ParseText(docAsset.text, ref data);
    }

    /// <summary>
    /// 把WWW取得的json檔解析出來, 塞值到實現的class裡面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="jsonWWW"></param>
    /// <param name="data"></param>
    public static void ParseText<T>(WWW jsonWWW, ref T data) where T : class
    {
        // When the request reports an error, the method returns without logging and leaves data
        // unchanged.
        if (string.IsNullOrEmpty(jsonWWW.error))
        {
            string realText = "";
            bool isSuccess = false;

            // Tries four decodings in order: the text property, UTF-8 after dropping the first
            // three bytes, UTF-8 of all bytes, and the platform default encoding. The flag is set
            // true when an attempt does not deserialize to a dictionary or throws, and the loop
            // stops at the first attempt that leaves it false.
            for (int i = 0; i < 4; i++)
            {
                isSuccess = false;
                try
                {
                    switch (i)
                    {
                        case 0:
                            realText = jsonWWW.text;
                            break;
                        case 1:
                            // With fewer than three bytes this throws, which the catch treats as a
                            // failed attempt.
                            realText = System.Text.Encoding.UTF8.GetString(jsonWWW.bytes, 3, jsonWWW.bytes.Length - 3);
                            break;
                        case 2:
                            realText = System.Text.Encoding.UTF8.GetString(jsonWWW.bytes);
                            break;
                        case 3:
                            realText = System.Text.Encoding.Default.GetString(jsonWWW.bytes);
                            break;
                    }

                    isSuccess = Json.Deserialize(realText) as Dictionary<string, object> == null;
                }
                catch (Exception)
                {
                    realText = "";
                    isSuccess = true;
                }

                if (!isSuccess)
                {
                    break;
                }
            }

            // Still true here means all four attempts failed, so data is not touched.
            if (isSuccess)
            {
                Debug.LogError("轉換Json失敗");
                return;
            }

            // The chosen text is deserialized again inside this overload.
            ParseText(realText, ref data);
        }
    }

    /// <summary>
    /// 把Json String解析出來, 塞值到實現的class裡面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="jsonText"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool ParseText<T>(string jsonText, ref T data) where T : class
    {
        // Although named isSuccess, this flag records failure; the method returns its negation, so
        // true means data was filled.
        bool isSuccess = false;
        if (!string.IsNullOrEmpty(jsonText))
        {
            Dictionary<string, object> jsonItems = null;

            try
            {
                //轉換為項目類型
                jsonItems = Json.Deserialize(jsonText) as Dictionary<string, object>;

                // Input that parses to something other than an object, such as a top-level array,
                // counts as a failure.
                isSuccess = (jsonItems == null);
            }
            catch (Exception)
            {
                isSuccess = true;
            }

            if (isSuccess)
            {
                Debug.LogError("轉換Json失敗：\n" + jsonText);
                return !isSuccess;
            }
            HandleParseDicType(jsonItems, ref data);
        }
        else
        {
            // Null or empty text returns false without logging.
            isSuccess = true;
        }

        return !isSuccess;
    }

    /// <summary>
    /// Fills fields of data whose names match keys in dic; keys with no matching field are ignored.
    /// Nested objects and arrays are handled by recursion.
    /// </summary>
    private static void HandleParseDicType<T>(Dictionary<string, object> dic, ref T data) where T : class
    {
        if (dic == null)
        {
            return;
        }
        if (data == null)
        {
            Debug.LogError("DATA = NULL");
            return;
        }

        // Each entry is dispatched by the runtime type of its value: list, dictionary, or scalar.
        foreach (var item in dic)
        {
            if (item.Value is IList)
            {
                FieldInfo tempInfo = GetFieldInfo(data, item.Key);
                if (tempInfo != null)
                {
                    #region 取得此FieldInfo的類型
                    //此欄位類型
                    int fieldType = -1;
                    //泛型類型
                    Type elementType = null;
                    // Array fields are checked before List fields; a field that is neither leaves
                    // fieldType at -1 and the JSON list is ignored.
                    if (IsArrayType(tempInfo))
                    {
                        fieldType = 0; //代表是陣列
                        elementType = GetArrayElementType(tempInfo);
                    }
                    else if (IsListType(tempInfo))
                    {
                        fieldType = 1; //代表是List
                        elementType = GetListElementType(tempInfo);
                    }
                    #endregion

                    if (fieldType >= 0)
                    {
                        // Only a List<object> value is read; MiniJSON produces that type for JSON
                        // arrays.
                        List<object> tempItems = item.Value as List<object>;
                        if (tempItems != null)
                        {
                            List<object> tempList = new List<object>();

                            #region 依類別塞值
                            foreach (object dicValue in tempItems)
                            {
                                if (dicValue != null)
                                {
                                    if (dicValue is IDictionary)
                                    {
                                        Dictionary<string, object> itemDic = dicValue as Dictionary<string, object>;
                                        if (itemDic != null && elementType != null)
                                        {
                                            // Dictionary elements become new elementType instances
                                            // filled recursively. If elementType is unknown, the
                                            // element is dropped.
                                            object createObj = CreateNewInstance(elementType);
                                            if (createObj != null)
                                            {
                                                HandleParseDicType(itemDic, ref createObj);
                                            }

                                            tempList.Add(createObj);

                                        }
                                    }
                                    else if (dicValue is IList)
                                    {
                                        // Arrays nested inside arrays are not converted; they are
                                        // logged and skipped.
                                        UnityEngine.Debug.LogError("未寫解析ILIST形式：" + item.Key);
                                    }
                                    else
                                    {
                                        // Scalars are added as the deserializer returned them, and
                                        // CreateNewArrayInstance or CreateNewListInstance must
                                        // handle the conversion.
                                        tempList.Add(dicValue);
                                    }
                                }
                            }
                            #endregion

                            // An empty or fully skipped JSON array leaves the field's current
                            // value unchanged.
                            if (tempList.Count > 0)
                            {
                                //填入陣列
                                if (fieldType == 0)
                                {
                                    //取得陣列
                                    Array itemArray = CreateNewArrayInstance(elementType, tempList);
                                    //給陣列值
                                    try
                                    {
                                        tempInfo.SetValue(data, itemArray);
                                    }
                                    catch (Exception e)
                                    {
                                        UnityEngine.Debug.LogError(e);
                                    }
                                }
                                else if (fieldType == 1)
                                {
                                    //取得List
                                    IList tempList2 = CreateNewListInstance(elementType, tempList);
                                    //給List值
                                    try
                                    {
                                        tempInfo.SetValue(data, tempList2);
                                    }
                                    catch (Exception e)
                                    {
                                        UnityEngine.Debug.LogError(e);
                                    }
                                }
                            }
                            //移除值
                            tempList.Clear();
                        }
                    }
                }
            }
            else if (item.Value is IDictionary)
            {
                FieldInfo tempInfo = GetFieldInfo(data, item.Key);

                if (tempInfo != null && tempInfo.FieldType.IsClass)
                {
                    Dictionary<string, object> dicValue = item.Value as Dictionary<string, object>;
                    if (dicValue != null)
                    {
                        // An existing nested instance is reused, so its fields absent from the
                        // JSON keep their values; a new one is created only when the field is
                        // null.
                        object createObj = GetFieldValue(data, item.Key);
                        try
                        {
                            if (createObj == null)
                            {
                                createObj = CreateNewInstance(tempInfo.FieldType);
                            }

                            if (createObj != null)
                            {
                                HandleParseDicType(dicValue, ref createObj);
                                // The filled object is written back so a newly created instance
                                // ends up on the field.
                                SetFieldValue(data, item.Key, createObj);
                            }
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogError(item.Key + " : " + e);
                        }
                    }
                }
            }
            else
            {
                // Nulls and values whose text is empty are skipped, so an empty JSON string does
                // not overwrite the field's current value.
                if (item.Value != null && !string.IsNullOrEmpty(item.Value.ToString()))
                {
                    SetFieldValue(data, item.Key, item.Value);
                }
            }
        }
    }
    #endregion
}
