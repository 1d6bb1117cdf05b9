/*
 * Provides protected helpers, inherited by MonoBehaviour subclasses, for reading typed values out
 * of string-keyed dictionaries from decoded JSON. The ParseDicTo* methods first check DicHasValue
 * and return a default (null, 0, "" or false) when the dictionary, key or value is missing. The
 * scalar ones then go through ParseObjText*, which formats the object as text and hands it to
 * ParseString*. These log parse failures and still return a default. Also includes name-based enum
 * conversion and a key/value log formatter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 解析API相關方法集
/// </summary>
public class ParseAPIMethod : MonoBehaviour
{
    #region 解析Dic
    /// <summary>
    /// 字典資訊解析為對應的List
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected List<object> ParseDicToList(Dictionary<string, object> dic, string key)
    {
        if (DicHasValue(dic, key))
        {
            // Returns null when the value exists but is not a List<object>.
            return dic[key] as List<object>;
        }
        return null;

    }

    /// <summary>
    /// 字典資訊解析為對應的Dic
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected Dictionary<string, object> ParseDicToDic(Dictionary<string, object> dic, string key)
    {
        if (DicHasValue(dic, key))
        {
            return dic[key] as Dictionary<string, object>;
        }
        return null;

    }

    /// <summary>
    /// 字典資訊解析為對應的Float
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected float ParseDicToFloat(Dictionary<string, object> dic, string key)
    {
        if (DicHasValue(dic, key))
        {
            return ParseObjTextToFloat(dic[key]);
        }
        return 0.0f;
    }

    /// <summary>
    /// 字典資訊解析為對應的Int
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected int ParseDicToInt(Dictionary<string, object> dic, string key)
    {
        if (DicHasValue(dic, key))
        {
            return ParseObjTextToInt(dic[key]);
        }
        return 0;
    }

    /// <summary>
    /// 字典資訊解析為對應的String
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected string ParseDicToString(Dictionary<string, object> dic, string key)
    {
        if (DicHasValue(dic, key))
        {
            // Any non-null value is accepted and formatted with ToString, e.g. a number 3 becomes
            // "3".
            return dic[key].ToString();
        }
        return "";
    }

    /// <summary>
    /// 字典資訊解析為對應的Bool
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected bool ParseDicToBool(Dictionary<string, object> dic, string key)
    {
        return DicHasValue(dic, key) && ParseObjTextToBool(dic[key]);
    }

    /// <summary>
    /// 判斷字典是否有Key對應
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected bool DicHasValue(Dictionary<string, object> dic, string key)
    {
        // False for a null dictionary, a missing key, or a key whose value is null.
        return dic == null ? false : dic.ContainsKey(key) && dic[key] != null;
    }
    #endregion

    #region 轉換為單型別結果---------------------------------------------------
    /// <summary>
    /// 字串轉為布林值
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    protected bool ParseObjTextToBool(object text)
    {
        // Throws if text is null; the ParseDicTo* callers avoid that through DicHasValue.
        return ParseStringToBool(text.ToString());
    }

    /// <summary>
    /// 字串轉為布林值
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    protected bool ParseStringToBool(string strValue)
    {
        bool value = false;
        bool isParseSuccess = false;

        // bool.TryParse ignores case and surrounding whitespace, so "TRUE" parses. Empty input
        // returns false without logging, while "yes" logs an error and returns false.
        if (!string.IsNullOrEmpty(strValue))
            isParseSuccess = bool.TryParse(strValue, out value);
        else
            isParseSuccess = true;

        if (isParseSuccess == false)
        {
            Debug.LogError("Parse Bool Failure : " + strValue);
        }

        return value;
    }

    //------------------------------分隔線------------------------------
    /// <summary>
    /// 字串轉為Int值
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    protected int ParseObjTextToInt(object text)
    {
        // Uses the current culture's ToString, unlike the float path.
        return ParseStringToInt(text.ToString());
    }

    /// <summary>
    /// 字串轉為Int值
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    protected int ParseStringToInt(string strValue)
    {
        int value = 0;
        bool isParseSuccess = false;

        // Only whole numbers parse; "3.5" or a value beyond int range logs an error and returns 0.
        if (!string.IsNullOrEmpty(strValue))
            isParseSuccess = int.TryParse(strValue, out value);
        else
            isParseSuccess = true;

        if (isParseSuccess == false)
        {
            Debug.LogError("Parse Int Failure : " + strValue);
        }

        return value;
    }

    //------------------------------分隔線------------------------------
    /// <summary>
    /// 字串轉為Float值
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    protected float ParseObjTextToFloat(object text)
    {
        // Formatting and parsing both use the invariant culture, so a double 1.5 becomes "1.5" and
        // parses the same on any device locale.
        return ParseStringToFloat(Convert.ToString(text, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// 字串轉為Float值
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    protected float ParseStringToFloat(string strValue)
    {
        float value = 0;
        bool isParseSuccess = false;

        // AllowThousands lets "1,234.5" parse as 1234.5; failure logs and returns 0.
        if (!string.IsNullOrEmpty(strValue))
            isParseSuccess = float.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        else
            isParseSuccess = true;

        if (isParseSuccess == false)
        {
            Debug.LogError("Parse Float Failure : " + strValue);
        }

        return value;
    }
    #endregion

    #region enum轉換

    /// <summary>
    /// 取得列舉類型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumString"></param>
    /// <returns></returns>
    protected T StringToEnum<T>(string enumString) where T : struct
    {
        // The struct constraint cannot restrict T to enums, so this runtime check throws
        // ArgumentException for other types.
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("丟入Type必須為列舉Type");
        }

        try
        {
            // Enum.Parse matches names case-sensitively and also accepts numeric text; an unknown
            // name throws out of this method.
            return (T)Enum.Parse(typeof(T), enumString);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    #endregion

    /// <summary>
    /// 取得日誌格式
    /// </summary>
    /// <param name="logValues"></param>
    /// <returns></returns>
    protected string GetLogValueFormat(params object[] logValues)
    {
        string result = "";

        // Values are read as key/value pairs, and an unpaired final item is dropped: ("hp", 10,
        // "mp") gives "[hp = 10]".
        int logValuesLength = logValues.Length;
        if (logValuesLength % 2 != 0)
        {
            //處理非偶數
            logValuesLength--;
        }

        for (int i = 0; i < logValuesLength; i++)
        {
            if (i % 2 == 0)
            {
                // Even indices open a "[key = " segment that the following odd index closes with
                // "value]".
                result += ("[" + ((logValues[i] != null) ? logValues[i].ToString() : "NULL_KEY") + " = ");
                continue;
            }
            else
            {
                result += (((logValues[i] != null) ? logValues[i].ToString() : "NULL_VALUE") + "]");
            }
        }

        return result;
    }
}
