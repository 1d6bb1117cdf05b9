/*
 * Static helpers that turn an object's ToString text into typed values for ReflectionMethod, plus
 * substring extraction used on type names. Every parser follows one contract: empty text succeeds
 * with a default, unparsable text returns false, and a null argument throws from ToString, leaving
 * the caller to catch it. Vector and colour text is split on commas, and each piece is parsed on
 * its own.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ReflectionMethodBase
{
    /// <summary>
    /// Returns the text between the first checkChar1 and the first checkChar2 after it. A missing start char
    /// makes IndexOf return -1, so start becomes 0. A missing end char means the end is Length-1,
    /// which drops the last character.
    /// </summary>
    protected static string GetBetweenString(string checkString, char checkChar1, char checkChar2)
    {
        // Example: for System.Collections.Generic.List`1[System.Int32], start falls just past '['
        // and end at ']', so the result is System.Int32.
        int startIndex = checkString.IndexOf(checkChar1) + 1;
        int endIndex = checkString.IndexOf(checkChar2, startIndex);
        if (startIndex < 0)
            startIndex = 0;
        if (endIndex < 0)
            endIndex = checkString.Length - 1;
        return checkString.Substring(startIndex, endIndex - startIndex);
    }

    /// <summary>
    /// Empty text succeeds with false; otherwise bool.TryParse accepts True or False in any letter
    /// case.
    /// </summary>
    protected static bool ParseValueToBool(object obj,out bool outValue)
    {
        bool boolvalue = false;
        bool checkresult = false;
        string checkstring = obj.ToString();
        if (!string.IsNullOrEmpty(checkstring))
        {
            checkresult = bool.TryParse(checkstring, out boolvalue);
        }
        else
        {
            checkresult = true;
        }
        outValue = boolvalue;
        return checkresult;
    }

    /// <summary>
    /// Only 0 to 255 parse, so "256" and "-1" fail; empty text succeeds with 0.
    /// </summary>
    protected static bool ParseValueToByte(object obj,out byte outValue)
    {
        byte outvalue = 0;
        string checkstring = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(checkstring))
        {
            checkresult = byte.TryParse(checkstring, out outvalue);
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }

    protected static bool ParseValueToInt(object obj, out int outValue)
    {
        int outvalue = 0;
        string checkstring = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(checkstring))
        {
            checkresult = int.TryParse(checkstring, out outvalue);
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }

    /// <summary>
    /// float.TryParse and double.TryParse use the current culture's decimal separator, so "1.5" can
    /// fail where that separator is a comma.
    /// </summary>
    protected static bool ParseValueToFloat(object obj, out float outValue)
    {
        float outvalue = 0;
        string checkstring = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(checkstring))
        {
            checkresult = float.TryParse(checkstring, out outvalue);
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }
    protected static bool ParseValueToDouble(object obj, out double outValue)
    {
        double outvalue = 0;
        string checkstring = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(checkstring))
        {
            checkresult = double.TryParse(checkstring, out outvalue);
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }


    protected static bool ParseValueToVector2(object obj, out Vector2 outValue)
    {
        Vector2 outvalue = Vector2.zero;
        string objAsString = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(objAsString))
        {
            bool parseFailure = false;
            // Every piece must parse. "1,2,3" gives (1, 2) and ignores the extra value, while "1"
            // fails for too few values and "1,a" fails outright; on failure outValue is
            // Vector2.zero.
            string[] stringInfos = objAsString.Split(',', StringSplitOptions.None);
            List<float> getValues = new List<float>();
            for (int i = 0, count = stringInfos.Length; i < count; ++i)
            {
                float tempValue = 0;
                if (float.TryParse(stringInfos[i], out tempValue))
                {
                    getValues.Add(tempValue);
                }
                else
                {
                    parseFailure = true;
                    break;
                }
            }
            if (!parseFailure && getValues.Count >= 2)
            {
                checkresult = true;
                outvalue = new Vector2(getValues[0], getValues[1]);
            }
            getValues.Clear();
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }


    protected static bool ParseValueToVector3(object obj, out Vector3 outValue)
    {
        Vector3 outvalue = Vector3.zero;
        string objAsString = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(objAsString))
        {
            bool parseFailure = false;
            string[] stringInfos = objAsString.Split(',',StringSplitOptions.None);
            List<float> getValues = new List<float>();
            for(int i = 0, count = stringInfos.Length; i < count; ++i)
            {
                float tempValue = 0;
                if (float.TryParse(stringInfos[i], out tempValue))
                {
                    getValues.Add(tempValue);
                }
                else
                {
                    parseFailure = true;
                    break;
                }
            }
            // At least three pieces are needed, and "1,2,3,4" gives (1, 2, 3).
            if (!parseFailure && getValues.Count >= 3)
            {
                checkresult = true;
                outvalue = new Vector3(getValues[0], getValues[1], getValues[2]);
            }
            getValues.Clear();
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }


    protected static bool ParseValueToColor(object objValue,Color defaultColor, out Color outValue)
    {
        string objAsString = objValue.ToString();
        // The default is both the failure result and the empty-text result; callers use it only
        // when true is returned.
        Color outvalue = defaultColor;
        bool checkresult = false;
        if (!string.IsNullOrEmpty(objAsString))
        {
            bool parseFailure = false;
            string[] stringInfos = objAsString.Split(',', StringSplitOptions.None);
            List<float> getValues = new List<float>();
            for (int i = 0, count = stringInfos.Length; i < count; ++i)
            {
                float tempValue = 0;
                if (float.TryParse(stringInfos[i], out tempValue))
                {
                    getValues.Add(tempValue);
                }
                else
                {
                    parseFailure = true;
                    break;
                }
            }
            if (!parseFailure)
            {
                // Three pieces give alpha 1, and four or more use the fourth as alpha, with no
                // clamping. "1,0,0" gives opaque red, while one or two pieces return false.
                if(getValues.Count == 3)
                {
                    checkresult = true;
                    outvalue = new Color(getValues[0] , getValues[1] , getValues[2] , 1f);
                }
                else if (getValues.Count >= 4)
                {
                    checkresult = true;
                    outvalue = new Color(getValues[0], getValues[1], getValues[2], getValues[3]);
                }
            }
            getValues.Clear();
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }


    protected static bool ParseValueToColor32(object obj,Color32 defaultColor,out Color32 outValue)
    {
        Color32 outvalue = defaultColor;
        string objAsString = obj.ToString();
        bool checkresult = false;
        if (!string.IsNullOrEmpty(objAsString))
        {
            bool parseFailure = false;
            string[] stringInfos = objAsString.Split(',', StringSplitOptions.None);
            List<byte> getValues = new List<byte>();
            for (int i = 0, count = stringInfos.Length; i < count; ++i)
            {
                byte tempValue;
                // Each piece must fit a byte, so "255,128,0" gives alpha 255 and "300,0,0" fails
                // as a whole.
                if (byte.TryParse(stringInfos[i], out tempValue))
                {
                    getValues.Add(tempValue);
                }
                else
                {
                    parseFailure = true;
                    break;
                }
            }
            if (!parseFailure)
            {
                if(getValues.Count == 3)
                {
                    checkresult = true;
                    outvalue = new Color32(getValues[0], getValues[1], getValues[2], 255);
                }
                else if (getValues.Count >= 4)
                {
                    checkresult = true;
                    outvalue = new Color32(getValues[0], getValues[1], getValues[2], getValues[3]);
                }
            }
            getValues.Clear();
        }
        else
        {
            checkresult = true;
        }
        outValue = outvalue;
        return checkresult;
    }
}
