/*
 * Gathers static helpers for a Unity game around a few pieces of shared state. An arithmetic
 * string passes through SortSourceString, ConvertToRPN and GetResult, which share the lazily built
 * OperatorLevel table and turn any failure into 0. The ParseValueTo* family converts loose
 * arguments to numbers, vectors, colours and dates with logged fallbacks, and the dictionary, list
 * and date helpers build on it. CombineString reuses one static StringBuilder,
 * ResumeRecordActiveObjects restores only what RecordObjectsActiveThenClose saved, and the
 * transform record methods share one dictionary keyed by instance id. The rest wraps Unity calls
 * for screenshots, objects, components, animation and cleanup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;

public static class Method
{
    public static bool IsApplicationQuit = false;
    /// <summary>是否為遊戲執行中(False為編輯器模式)</summary>
    public static bool IsRuntime { get { return Application.isPlaying; } }

    /// <summary>
    /// The passes must run in this order because ConvertToRPN finds tokens only by splitting on the
    /// spaces SortSourceString inserts. Tracing "2*(3+4)": the text becomes "2 *  ( 3 + 4 ) ", the
    /// postfix is "2 3 4 + *", and GetResult gives 14. Any error in the later passes ends as 0, so
    /// a result of 0 can also mean the expression could not be read.
    /// </summary>
    public static double CalcMathResultFromString(string source)
    {
        return GetResult(ConvertToRPN(SortSourceString(source)));
    }

    /// <summary>
    /// Cache for the operator table; it stays null until the first read of OperatorLevel and is
    /// then shared by every evaluation.
    /// </summary>
    private static Dictionary<string, int> _OperatorLevel;
    /// <summary>
    /// Ranks + at 0 and *, x and / at 1, so multiplication and division bind tighter than addition;
    /// "-" has no entry because SortSourceString removes subtraction. Besides ranking, ContainsKey
    /// on this table is how all three evaluation passes tell an operator from other text, which is
    /// why the letter x counts as multiplication and why both parentheses are listed.
    /// </summary>
    public static Dictionary<string, int> OperatorLevel
    {
        get
        {
            if (_OperatorLevel == null)
            {
                _OperatorLevel = new Dictionary<string, int>();
                _OperatorLevel.Add("+", 0);
                _OperatorLevel.Add("(", 1);
                _OperatorLevel.Add("*", 1);
                _OperatorLevel.Add("x", 1);
                _OperatorLevel.Add("/", 1);
                _OperatorLevel.Add(")", 0);
            }
            return _OperatorLevel;
        }
    }

    /// <summary>
    /// Rewrites a minus sign so the later stages never see subtraction. A binary minus becomes " +
    /// -", so the digits after it read as one negative number: "5-3" becomes "5 + -3". A minus
    /// before "(" becomes "-1 * " ("-1 / " after "/") or " + -1 * ". A minus counts as unary only
    /// at the start or right after + * x / or "(", so "2*-3" keeps "-3" as a literal.
    /// </summary>
    private static string SortSourceString(string source)
    {
        StringBuilder resultBuilder = new StringBuilder();

        // Every space is stripped before scanning, so "2 - 3" and "2-3" read alike; the loop then
        // writes exactly one space on each side of each operator it meets so ConvertToRPN can
        // split on spaces.
        char[] chars = source.Replace(" ", "").ToCharArray();
        for (int i = 0, count = chars.Length; i < count; i++)
        {
            if (chars[i] == '-')
            {
                bool changeToPlus = false;
                if (i != 0 && chars[i - 1] != '+' && chars[i - 1] != '*' && chars[i - 1] != 'x' && chars[i - 1] != '/' && chars[i - 1] != '(')
                {
                    // The leading space keeps "+" a separate token, while "-" stays glued to the
                    // digits that follow, which GetNum later reads as one negative number.
                    resultBuilder.Append(" + -");
                    changeToPlus = true;
                }

                // A minus before "(" negates the whole group by multiplying it by -1 (by dividing
                // by -1 after "/", so "a / -1 / (b)"). When a " + -" is already written, only
                // "1 * " is added, which gives "a + -1 * (b)".
                if (i + 1 < count && chars[i + 1] == '(')
                {
                    if (changeToPlus)
                        resultBuilder.Append("1 * ");
                    else
                    {
                        changeToPlus = true;
                        // After "/" the group is divided by -1 rather than multiplied, so "2/-(3)"
                        // still means 2 divided by -3: the text "2 / -1 /  ( 3 ) " becomes the
                        // postfix "2 -1 / 3 /", which evaluates left to right to about -0.667.
                        resultBuilder.Append(i != 0 && chars[i - 1] == '/' ? "-1 / " : "-1 * ");
                    }
                }

                // A minus handled by one of the branches above has been fully written, so it is
                // skipped here. Any other minus is unary before a digit and falls through; since
                // "-" is not an OperatorLevel key it is appended without spaces, so "-4+1" becomes
                // "-4 + 1".
                if (changeToPlus)
                    continue;
            }

            // Characters that are not operators, such as digits, the decimal point or stray
            // letters, are copied as they are; text that is neither a number nor an operator is
            // later dropped by ConvertToRPN.
            if (OperatorLevel.ContainsKey(chars[i].ToString()))
            {
                resultBuilder.Append(" ");
                resultBuilder.Append(chars[i]);
                resultBuilder.Append(" ");
            }
            else
                resultBuilder.Append(chars[i]);
        }

        return resultBuilder.ToString();
    }

    /// <summary>
    /// Turns the spaced infix text into space-separated postfix with one operator stack, in the
    /// manner of the shunting-yard method. A token is a number when double.Parse accepts it and an
    /// operator when OperatorLevel has it; anything else, including the empty strings left between
    /// double spaces, is skipped. Any exception, such as a ")" met while the stack holds operators
    /// but no "(", ends in the empty string returned at the bottom, which GetResult evaluates to 0.
    /// </summary>
    private static string ConvertToRPN(string source)
    {
        try
        {
            StringBuilder rpnResultBuilder = new StringBuilder();
            Stack<string> operatorStack = new Stack<string>();

            foreach (string element in source.Split(' '))
            {
                // Numbers go straight to the output in the order read; only operators are
                // reordered.
                if (GetNum(element))
                    rpnResultBuilder.Append(element + " ");
                else if (OperatorLevel.ContainsKey(element))
                {
                    if (operatorStack.Count > 0)
                    {
                        // Only the top operator decides which branch runs; deeper entries are
                        // reached by the popping loops below.
                        string currentCheckOperator = operatorStack.Peek();

                        // Anything but ")" that comes right after "(" is pushed without comparing
                        // levels. This keeps the group open until its ")" arrives.
                        if (currentCheckOperator == "(" && element != ")")
                            operatorStack.Push(element);
                        else if (element == "(")
                            operatorStack.Push(element);
                        else if (element == ")")
                        {
                            // Moves every operator written since the matching "(" to the output,
                            // then the Pop below discards the "(" itself, so parentheses never
                            // appear in the postfix.
                            while (operatorStack.Count > 0 && operatorStack.Peek() != "(")
                                rpnResultBuilder.Append(operatorStack.Pop() + " ");
                            operatorStack.Pop();
                        }
                        else if (OperatorLevel[element] <= OperatorLevel[currentCheckOperator])
                        {
                            // Pops the operators of the same or a higher level, left to right, and
                            // stops at a pending "(" so the group stays open.
                            while (operatorStack.Count > 0 && operatorStack.Peek() != "(" && OperatorLevel[operatorStack.Peek()] >= OperatorLevel[element])
                                rpnResultBuilder.Append(operatorStack.Pop() + " ");

                            // For "2*3+4" the "+" first pops "*", giving the postfix "2 3 * 4 +"
                            // and 10; for "2+3*4" the "*" outranks "+" and is pushed by the else
                            // branch instead, giving "2 3 4 * +" and 14.
                            operatorStack.Push(element);
                        }
                        else
                            operatorStack.Push(element);
                    }
                    else
                        operatorStack.Push(element);
                }
            }

            // Operators still stacked at the end are written in pop order, last pushed first. A
            // "(" left open, or a ")" pushed onto an empty stack, is dropped here instead of
            // causing an error.
            if (operatorStack.Count > 0)
            {
                while (operatorStack.Count > 0)
                {
                    string op = operatorStack.Pop();
                    if (op != "(" && op != ")")
                        rpnResultBuilder.Append(op + " ");
                }
            }

            // Trim removes the space written after the final token.
            return rpnResultBuilder.ToString().Trim();
        }
        catch (Exception)
        {
        }

        return "";
    }

    /// <summary>
    /// Evaluates the postfix text with a stack of strings: numbers are pushed, and each operator
    /// pops two values, applies GetValue and pushes the result back as text to be parsed again
    /// later.
    /// </summary>
    private static double GetResult(string source)
    {
        try
        {
            source = source.Trim();

            Stack<string> rpnStack = new Stack<string>();

            foreach (string element in source.Split(' '))
            {
                if (GetNum(element))
                    rpnStack.Push(element);
                else if (OperatorLevel.ContainsKey(element))
                {
                    // The first pop is the right operand because it was pushed last; GetValue
                    // receives num2 then num1, so "8 2 /" gives 8 / 2 = 4 rather than 0.25.
                    double num1 = double.Parse(rpnStack.Pop());
                    double num2 = double.Parse(rpnStack.Pop());
                    rpnStack.Push(GetValue(num2, num1, element[0]).ToString());
                }
            }

            // The top of the stack is the answer; numbers left below it are ignored. Empty
            // postfix, or an operator without two operands, makes a Pop throw, and the catch
            // returns 0.
            return double.Parse(rpnStack.Pop().ToString());
        }
        catch (Exception)
        {
        }

        return 0;
    }

    /// <summary>
    /// Both "*" and "x" multiply. Division is floating point, so a zero divisor yields infinity or
    /// NaN instead of an exception. Any other character gives 0.
    /// </summary>
    private static double GetValue(double left, double right, char _operator)
    {
        switch (_operator)
        {
            case '+':
                return left + right;
            case '*':
            case 'x':
                return left * right;
            case '/':
                return left / right;
        }

        return 0;
    }

    /// <summary>
    /// Tests by letting double.Parse throw. It parses with the current culture, so whether "1.5"
    /// counts as a number follows the machine's decimal separator; empty strings and null are never
    /// numbers.
    /// </summary>
    private static bool GetNum(string str)
    {
        bool isNumString = false;

        try
        {
            double.Parse(str);
            isNumString = true;
        }
        catch (Exception)
        {
        }

        return isNumString;
    }

    #region 日期判斷
    /// <summary>0=相等，1=本身大於對象，-1=本身小於對象</summary>
    public static int CompareDate(DateTime dateTime1, string dateTime2)
    {
        // The string is read by ParseValueToDateTime, which logs and uses DateTime.Now when it
        // cannot parse, so an unreadable string is compared as the current moment.
        return CompareDate(dateTime1, ParseValueToDateTime(dateTime2));
    }
    /// <summary>0=相等，1=本身大於對象，-1=本身小於對象</summary>
    public static int CompareDate(string dateTime1, DateTime dateTime2)
    {
        return CompareDate(ParseValueToDateTime(dateTime1), dateTime2);
    }
    /// <summary>0=相等，1=本身大於對象，-1=本身小於對象</summary>
    public static int CompareDate(string dateTime1, string dateTime2)
    {
        return CompareDate(ParseValueToDateTime(dateTime1), ParseValueToDateTime(dateTime2));
    }
    /// <summary>0=相等，1=本身大於對象，-1=本身小於對象</summary>
    public static int CompareDate(DateTime dateTime1, DateTime dateTime2)
    {
        // DateTime.Compare looks only at Ticks, so values of different Kind are compared as if
        // they shared one clock.
        return DateTime.Compare(dateTime1, dateTime2);
    }
    public static bool IsDifferentDate(DateTime dateTime1, string dateTime2)
    {
        // As with CompareDate, an unparseable string stands for the current moment.
        return IsDifferentDate(dateTime1, ParseValueToDateTime(dateTime2));
    }
    public static bool IsDifferentDate(string dateTime1, DateTime dateTime2)
    {
        return IsDifferentDate(ParseValueToDateTime(dateTime1), dateTime2);
    }
    public static bool IsDifferentDate(string dateTime1, string dateTime2)
    {
        return IsDifferentDate(ParseValueToDateTime(dateTime1), ParseValueToDateTime(dateTime2));
    }
    public static bool IsDifferentDate(DateTime dateTime1, DateTime dateTime2)
    {
        // Each value is rebuilt from year, month and day, dropping the time, so only the calendar
        // day matters: 23:59 on one day and 00:01 on the next are different dates, while 00:00 and
        // 23:59 on the same day are not.
        dateTime1 = new DateTime(dateTime1.Year, dateTime1.Month, dateTime1.Day);
        dateTime2 = new DateTime(dateTime2.Year, dateTime2.Month, dateTime2.Day);
        return dateTime1 != dateTime2;
    }
    /// <summary>
    /// (eg.'yyyy-MM-dd HH:mm:ss')
    /// </summary>
    public static string GetDateTimeFormat(DateTime dateTime)
    {
        // Uses a 24-hour clock with zero-padded fields in year, month, day, hour, minute, second
        // order, so four-digit-year results sort correctly as plain text.
        return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
    public static DateTime GetDateTimeFromString(string dateTimeString)
    {
        // Starts from the current moment, so null or empty input silently yields DateTime.Now and
        // a failed parse yields it after an error log; Convert.ToDateTime reads the text with the
        // current culture.
        DateTime value = DateTime.Now;
        if (!string.IsNullOrEmpty(dateTimeString))
        {
            try
            {
                value = Convert.ToDateTime(dateTimeString);
            }
            catch (Exception e)
            {
                Debug.LogError("ParseDateTime Error：" + e);
            }
        }
        return value;
    }
    public static TimeSpan GetNowDateTimeDiff(string dateTimeString)
    {
        // Because a failed parse yields DateTime.Now, an unreadable string gives a span near zero
        // here.
        return GetNowDateTimeDiff(GetDateTimeFromString(dateTimeString));
    }
    public static TimeSpan GetNowDateTimeDiff(DateTime dateTime)
    {
        return GetDateTimeDiff(DateTime.Now, dateTime);
    }
    public static TimeSpan GetDateTimeDiff(DateTime dateTime1, DateTime dateTime2)
    {
        // The difference is taken on raw Ticks and Duration drops the sign, so the argument order
        // does not matter and the span is never negative; Kind is ignored.
        TimeSpan ts1 = new TimeSpan(dateTime1.Ticks);
        TimeSpan ts2 = new TimeSpan(dateTime2.Ticks);
        TimeSpan ts3 = ts1.Subtract(ts2).Duration();
        return ts3;
    }
    public static int GetNowDateTimeDiff(TimeType type, DateTime dateTime)
    {
        return GetDateTimeDiff(type, DateTime.Now, dateTime);
    }
    public static int GetDateTimeDiff(TimeType type, DateTime dateTime1, DateTime dateTime2)
    {
        // A TimeType value outside the four named members falls to default and returns -1; every
        // other branch returns a count of at least 0.
        switch (type)
        {
            case TimeType.Day:
                return GetDateTimeDiff_Days(dateTime1, dateTime2);
            case TimeType.Hour:
                return GetDateTimeDiff_Hours(dateTime1, dateTime2);
            case TimeType.Minute:
                return GetDateTimeDiff_Minutes(dateTime1, dateTime2);
            case TimeType.Second:
                return GetDateTimeDiff_Seconds(dateTime1, dateTime2);
            default:
                /// null error
                return -1;
        }
    }
    public static int GetNowDateTimeDiff_Days(DateTime dateTime)
    {
        return GetDateTimeDiff_Days(DateTime.Now, dateTime);
    }
    public static int GetDateTimeDiff_Days(DateTime dateTime1, DateTime dateTime2)
    {
        // Days counts whole days only: a span of 1 day 23 hours gives 1.
        return GetDateTimeDiff(dateTime1, dateTime2).Days;
    }
    public static int GetNowDateTimeDiff_Hours(DateTime dateTime)
    {
        return GetDateTimeDiff_Hours(DateTime.Now, dateTime);
    }
    public static int GetDateTimeDiff_Hours(DateTime dateTime1, DateTime dateTime2)
    {
        int diffTimeHours = 0;
        // Whole days are turned into hours and the hour part is added; minutes and seconds are cut
        // off, so 1 day 5 hours 59 minutes gives 29.
        TimeSpan timer = GetDateTimeDiff(dateTime1, dateTime2);
        if (timer.Days > 0)
            diffTimeHours += timer.Days * 24;
        return diffTimeHours += timer.Hours;
    }
    public static int GetNowDateTimeDiff_Minutes(DateTime dateTime)
    {
        return GetDateTimeDiff_Minutes(DateTime.Now, dateTime);
    }
    public static int GetDateTimeDiff_Minutes(DateTime dateTime1, DateTime dateTime2)
    {
        // Builds total hours first, then converts to minutes and adds the minute part; for 1 day 2
        // hours 3 minutes 50 seconds that is (24 + 2) * 60 + 3 = 1563, with the seconds cut off.
        int diffTimeMinutes = 0;
        TimeSpan timer = GetDateTimeDiff(dateTime1, dateTime2);
        if (timer.Days > 0)
            diffTimeMinutes += timer.Days * 24;
        if (timer.Hours > 0)
            diffTimeMinutes += timer.Hours;
        diffTimeMinutes *= 60;
        return diffTimeMinutes += timer.Minutes;
    }
    public static int GetNowDateTimeDiff_Seconds(DateTime dateTime)
    {
        return GetDateTimeDiff_Seconds(DateTime.Now, dateTime);
    }
    public static int GetDateTimeDiff_Seconds(DateTime dateTime1, DateTime dateTime2)
    {
        TimeSpan timer = GetDateTimeDiff(dateTime1, dateTime2);
        // Same nesting down to seconds: 1 day 0 hours 1 minute 5 seconds gives ((24 + 0) * 60 + 1)
        // * 60 + 5 = 86465, with milliseconds cut off. The product is computed in int.
        return (((timer.Days * 24) + timer.Hours) * 60 + timer.Minutes) * 60 + timer.Seconds;
    }
    /// <summary>
    /// 轉換時間類型
    /// </summary>
    public static float ConvertDayTimeToTargetTimeType(int day, TimeType toType)
    {
        // Products are computed in int before the float is returned, so 3 days as seconds is
        // 259200. A value that is not one of the four TimeType members is logged through
        // GetLogValueFormat and gives -1.
        switch (toType)
        {
            case TimeType.Day:
                return day;
            case TimeType.Hour:
                return day * 24;
            case TimeType.Minute:
                return day * 24 * 60;
            case TimeType.Second:
                return day * 24 * 60 * 60;
        }
        Debug.LogError("ConvertDayTimeToTargetTimeType ERROR：" + Method.GetLogValueFormat("toType", toType, "day", day));
        return -1;
    }
    /// <summary>
    /// 轉換時間類型
    /// </summary>
    public static float ConvertHourTimeToTargetTimeType(int hour, TimeType toType)
    {
        switch (toType)
        {
            case TimeType.Day:
                // INTdivideINT_ReturnFLOAT converts both values to float first, so 36 hours gives
                // 1.5 days instead of an integer 1.
                return INTdivideINT_ReturnFLOAT(hour, 24);
            case TimeType.Hour:
                return hour;
            case TimeType.Minute:
                return hour * 60;
            case TimeType.Second:
                return hour * 60 * 60;
        }
        Debug.LogError("ConvertHourTimeToTargetTimeType ERROR：" + Method.GetLogValueFormat("toType", toType, "hour", hour));
        return -1;
    }
    /// <summary>
    /// 轉換時間類型
    /// </summary>
    public static float ConvertMinuteTimeToTargetTimeType(int minute, TimeType toType)
    {
        switch (toType)
        {
            case TimeType.Day:
                // 1440 is the number of minutes in a day; 90 minutes gives 0.0625 days and 1.5
                // hours.
                return INTdivideINT_ReturnFLOAT(minute, 1440);
            case TimeType.Hour:
                return INTdivideINT_ReturnFLOAT(minute, 60);
            case TimeType.Minute:
                return minute;
            case TimeType.Second:
                return minute * 60;
        }
        Debug.LogError("ConvertMinuteTimeToTargetTimeType ERROR：" + Method.GetLogValueFormat("toType", toType, "minute", minute));
        return -1;
    }
    /// <summary>
    /// 轉換時間類型
    /// </summary>
    public static float ConvertSecondTimeToTargetTimeType(int second, TimeType toType)
    {
        switch (toType)
        {
            case TimeType.Day:
                // 86400 and 3600 are the seconds in a day and in an hour, and the fraction is
                // kept, so 5400 seconds gives 1.5 hours.
                return INTdivideINT_ReturnFLOAT(second, 86400);
            case TimeType.Hour:
                return INTdivideINT_ReturnFLOAT(second, 3600);
            case TimeType.Minute:
                // Unlike the hour and day cases, the minute case removes the leftover seconds
                // first, so the result is always whole: 125 seconds gives 120 / 60 = 2. The C#
                // remainder keeps the sign, so -125 gives -2.
                return INTdivideINT_ReturnFLOAT(second - (second % 60), 60);
            case TimeType.Second:
                return second;
        }
        Debug.LogError("ConvertSecondTimeToTargetTimeType ERROR：" + Method.GetLogValueFormat("toType", toType, "minute", second));
        return -1;
    }
    #endregion
    public static byte[] ObjectToByteArray(object obj)
    {
        // Null gives null rather than an empty array. BinaryFormatter needs every type in the
        // object graph to be marked serializable; the exception it throws otherwise is not caught
        // here.
        if (obj == null)
            return null;
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream ms = new MemoryStream())
        {
            // 格式化物件，寫入記憶體資料流
            bf.Serialize(ms, obj);

            // ToArray copies the written bytes out before the using block disposes the stream.
            return ms.ToArray();
        }
    }
    public static void DeleteLocalFile(string localPath)
    {
        // 刪除本地檔案
        try
        {
            // A null, empty or missing path is a quiet no-op; only an exception from the delete
            // itself, such as a locked file or missing permission, is logged.
            if (!string.IsNullOrEmpty(localPath) && File.Exists(localPath))
                File.Delete(localPath);
        }
        catch (Exception ex)
        {
            Debug.LogError("DeleteLocalFile" + ex.Message);
        }
    }
    /// <summary>
    /// 尋找檔案大小 沒有找到或失敗則回傳 -1
    /// </summary>
    public static long GetFileSize(string filePath)
    {
        long length = -1;
        // File.Exists is also false for a directory or a path the process may not read, and each
        // of those cases ends in the same -1 with a warning.
        if (File.Exists(filePath))
        {
            FileInfo info = new FileInfo(filePath);
            length = info.Length;
        }
        else
        {
            Debug.LogWarning("路徑中不存在檔案 " + filePath);
        }
        return length;
    }
    /// <summary> 根據路徑寫入檔案 </summary>
    /// <param name="localPath"> 檔案存著路徑 </param>
    /// <param name="rawBytes"> 檔案內容 </param>
    public static string WriteIntoLocal(string localPath, byte[] rawBytes)
    {
        // 從路徑取得檔案名稱
        string fileName = GetLastCharString(localPath, '/');
        // 取得目標檔案夾
        string folderPath = localPath.Replace("/" + fileName, "");
        // 如果不存在目標檔案夾，則建立
        if (!Directory.Exists(folderPath))
            Directory.CreateDirectory(folderPath);
        // 寫檔案前檢查是否已經存在該檔案，如果存在就先刪除
        if (File.Exists(localPath))
            File.Delete(localPath);
        // An empty return means the bytes were written; otherwise the string holds the IOException
        // text. Only IOException is caught, and the folder creation and delete above run outside
        // the try, so their exceptions reach the caller.
        try
        {
            File.WriteAllBytes(localPath, rawBytes);
            return "";
        }
        catch (IOException ex)
        {
            return ex.ToString();
        }
    }
    /// <summary>
    /// V1.0.2 修復原本搜尋list與dic不會判斷是否為NULL的問題
    /// </summary>
    public static List<object> ParseDicChildToList(Dictionary<string, object> dic, string key)
    {
        // Returns null when the dictionary is null, the key is missing, the stored value is null,
        // or the value is some other type than List<object>, since the as cast yields null instead
        // of throwing.
        if (DicHasChildValue(dic, key) == true)
            return dic[key] as List<object>;
        else
            return null;
    }
    /// <summary>
    /// V1.0.2 修復原本搜尋list與dic不會判斷是否為NULL的問題
    /// </summary>
    public static Dictionary<string, object> ParseDicChildToDic(Dictionary<string, object> dic, string key)
    {
        // Same checks as ParseDicChildToList, for a nested Dictionary<string, object>.
        if (DicHasChildValue(dic, key) == true)
            return dic[key] as Dictionary<string, object>;
        else
            return null;
    }
    public static float ParseDicChildToFloat<T1, T2>(Dictionary<T1, T2> dic, T1 key)
    {
        // A missing key or null value gives 0 without a log, while a present value that does not
        // parse gives 0 after ParseValueToFloat logs it, so callers see the same 0 either way.
        if (DicHasChildValue(dic, key) == true)
            return ParseValueToFloat(dic[key]);
        else
            return 0;
    }
    public static int ParseDicChildToInt<T1, T2>(Dictionary<T1, T2> dic, T1 key)
    {
        // Same pattern as ParseDicChildToFloat, through ParseValueToInt.
        if (DicHasChildValue(dic, key) == true)
            return ParseValueToInt(dic[key]);
        else
            return 0;
    }
    public static string ParseDicChildToString<T1, T2>(Dictionary<T1, T2> dic, T1 key)
    {
        // The stored value's own ToString is returned, so a number comes back in the current
        // culture's format.
        if (DicHasChildValue(dic, key) == true)
            return dic[key].ToString();
        else
            return "";
    }
    public static bool ParseDicChildToBool<T1, T2>(Dictionary<T1, T2> dic, T1 key)
    {
        // Goes through ParseValueToBool, so only text that bool.TryParse accepts, such as "true"
        // in any letter case, gives true; "1" logs a failure and gives false.
        if (DicHasChildValue(dic, key) == true)
            return ParseValueToBool(dic[key]);
        else
            return false;
    }
    /// <summary>
    /// key存在and內容值不為null
    /// </summary>
    public static bool DicHasChildValue<T1, T2>(Dictionary<T1, T2> dic, T1 key)
    {
        // The checks short-circuit in order, so a null dictionary returns false before ContainsKey
        // runs; a null key still makes ContainsKey throw. When T2 is a value type the null test
        // always passes.
        if (dic != null && dic.ContainsKey(key) && dic[key] != null)
            return true;
        else
            return false;
    }
    /// <summary>若為false則不送log報表，原方法改成catch用</summary>
    public static bool ParseValueToBool(params object[] objValue)
    {
        // Shared pattern of the params parsers: the first argument is used when it is non-null,
        // otherwise all arguments are joined by CombineString, which skips nulls. A null string
        // variable therefore arrives as an array holding one null, joins to the empty string and
        // yields the default with no log.
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);
        bool returnValue = false;
        bool success = false;
        // Empty text counts as success, so blank input returns the default quietly; only non-empty
        // text that bool.TryParse rejects is logged.
        if (!string.IsNullOrEmpty(checkString))
            success = bool.TryParse(checkString, out returnValue);
        else
            success = true;
        if (!success)
        {
            Debug.LogError("Parse Bool Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>若為false則不送log報表，新方法</summary>
    public static bool ParseValueToBool(object objValue, out bool outValue)
    {
        // Returns whether parsing succeeded and puts the value in outValue without logging.
        // objValue must not be null, since ToString is called on it directly; empty text again
        // counts as success with a false value.
        string checkString = objValue.ToString();
        bool returnValue = false;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
            success = bool.TryParse(checkString, out returnValue);
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static byte ParseValueToByte(params object[] objValue)
    {
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);

        // byte.TryParse rejects anything outside 0 to 255, so "256" or "-1" logs a failure and
        // returns 0.
        byte returnValue = 0;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
            success = byte.TryParse(checkString, out returnValue);
        else
            success = true;
        if (!success)
        {
            Debug.LogError("Parse byte Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static bool ParseValueToByte(object objValue, out byte outValue)
    {
        string checkString = objValue.ToString();
        byte returnValue = 0;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
            success = byte.TryParse(checkString, out returnValue);
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static int ParseValueToInt(params object[] objValue)
    {
        int returnValue = 0;
        // A literal null argument reaches a params method as a null array; this check turns it
        // into 0 with no log.
        if (objValue != null)
        {
            string checkString = "";
            // int.TryParse here uses the current culture and integer style, so "1.5" and "1,000"
            // both fail and give 0 after a log.
            if (CheckParamObjsHasValue(objValue, 1))
                checkString = objValue[0].ToString();
            else
                checkString = CombineString(objValue);
            bool success = false;
            if (!string.IsNullOrEmpty(checkString))
                success = int.TryParse(checkString, out returnValue);
            else
                success = true;

            if (!success)
            {
                Debug.LogError("Parse Int Failure : " + checkString);
            }
        }
        return returnValue;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static bool ParseValueToInt(object objValue, out int outValue)
    {
        string checkString = objValue.ToString();
        int returnValue = 0;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
            success = int.TryParse(checkString, out returnValue);
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static float ParseValueToFloat(params object[] objValue)
    {
        // Parsing uses the invariant culture, so "1.5" reads the same whatever the machine's
        // decimal separator is. Failure is logged and gives 0.
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = Convert.ToString(objValue[0], CultureInfo.InvariantCulture);
        else
            checkString = CombineString(objValue);

        float returnValue = 0;
        bool success = false;

        // AllowThousands lets "1,234.5" parse as 1234.5, and NumberStyles.Float accepts an
        // exponent such as "1e3" and surrounding spaces.
        if (!string.IsNullOrEmpty(checkString))
            success = float.TryParse(checkString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out returnValue);
        else
            success = true;

        if (!success)
        {
            Debug.LogError("Parse Float Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static bool ParseValueToFloat(object objValue, out float outValue)
    {
        // Convert.ToString gives an empty string for null, so unlike the other out overloads a
        // null objValue returns true with 0 instead of throwing.
        string checkString = Convert.ToString(objValue, CultureInfo.InvariantCulture);
        float returnValue = 0;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
            success = float.TryParse(checkString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out returnValue);
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static double ParseValueToDouble(params object[] objValue)
    {
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);

        double returnValue = 0;
        bool success = false;
        // double.TryParse here uses the current culture, unlike the float parsers, so the same
        // text can read differently on machines with a comma decimal separator.
        if (!string.IsNullOrEmpty(checkString))
            success = double.TryParse(checkString, out returnValue);
        else
            success = true;

        if (!success)
        {
            Debug.LogError("Parse Double Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static bool ParseValueToDouble(object objValue, out double outValue)
    {
        string checkString = objValue.ToString();
        double returnValue = 0;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
            success = double.TryParse(checkString, out returnValue);
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static Vector2 ParseValueToVector2(params object[] objValue)
    {
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);

        // Vector2.zero is what blank input and every failure return.
        Vector2 returnValue = Vector2.zero;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isFloatParse = false;

            // Splitting on commas means a comma can never serve as a decimal separator: "1,5"
            // reads as the vector (1, 5). Each part goes through float.TryParse with the current
            // culture, which allows spaces around it.
            string[] split = checkString.Split(',');
            List<float> floatList = new List<float>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                float tempFloatValue = 0;
                if (float.TryParse(split[i], out tempFloatValue))
                    floatList.Add(tempFloatValue);
                else
                {
                    isFloatParse = true;
                    break;
                }
            }
            // isFloatParse turns true at the first part that fails, which stops the loop; success
            // needs no failure and at least two values, and values after the second are ignored,
            // so "1,2,3" gives (1, 2).
            if (!isFloatParse && floatList.Count >= 2)
            {
                success = true;
                returnValue = new Vector2(floatList[0], floatList[1]);
            }
            floatList.Clear();
        }
        else
            success = true;
        if (!success)
        {
            Debug.LogError("Parse Vector2 Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static bool ParseValueToVector2(object objValue, out Vector2 outValue)
    {
        // Same rules as the params overload without the log; objValue must not be null.
        string checkString = objValue.ToString();

        Vector2 returnValue = Vector2.zero;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isFloatParse = false;

            string[] split = checkString.Split(',');
            List<float> floatList = new List<float>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                float tempFloatValue = 0;
                if (float.TryParse(split[i], out tempFloatValue))
                    floatList.Add(tempFloatValue);
                else
                {
                    isFloatParse = true;
                    break;
                }
            }
            if (!isFloatParse && floatList.Count >= 2)
            {
                success = true;
                returnValue = new Vector2(floatList[0], floatList[1]);
            }
            floatList.Clear();
        }
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static Vector3 ParseValueToVector3(params object[] objValue)
    {
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);
        Vector3 returnValue = Vector3.zero;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isFloatParse = false;

            string[] split = checkString.Split(',');
            List<float> floatList = new List<float>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                float tempFloatValue = 0;
                if (float.TryParse(split[i], out tempFloatValue))
                    floatList.Add(tempFloatValue);
                else
                {
                    isFloatParse = true;
                    break;
                }
            }
            // Needs at least three values; a fourth and later ones are ignored, and "1,2" fails
            // and logs.
            if (!isFloatParse && floatList.Count >= 3)
            {
                success = true;
                returnValue = new Vector3(floatList[0], floatList[1], floatList[2]);
            }
            floatList.Clear();
        }
        else
            success = true;
        if (!success)
        {
            Debug.LogError("Parse Vector3 Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static bool ParseValueToVector3(object objValue, out Vector3 outValue)
    {
        // Same rules as the params overload without the log; objValue must not be null.
        string checkString = objValue.ToString();
        Vector3 returnValue = Vector3.zero;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isFloatParse = false;

            string[] split = checkString.Split(',');
            List<float> floatList = new List<float>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                float tempFloatValue = 0;
                if (float.TryParse(split[i], out tempFloatValue))
                    floatList.Add(tempFloatValue);
                else
                {
                    isFloatParse = true;
                    break;
                }
            }
            if (!isFloatParse && floatList.Count >= 3)
            {
                success = true;
                returnValue = new Vector3(floatList[0], floatList[1], floatList[2]);
            }
            floatList.Clear();
        }
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>WARNNING 目前支援色碼僅為RGB，若長度為4以上會對A進行轉換</summary>
    public static Color ParseValueToColor(Color defaultColor, params object[] objValue)
    {
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);

        // defaultColor is kept for blank input and for every failure, which makes it the caller's
        // fallback.
        Color returnValue = defaultColor;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isSuccess = false;

            string[] split = checkString.Split(',');
            List<float> floatList = new List<float>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                float tempFloatValue = 0;
                if (float.TryParse(split[i], out tempFloatValue))
                    floatList.Add(tempFloatValue);
                else
                {
                    isSuccess = true;
                    break;
                }
            }
            // isSuccess turns true when a part fails to parse, so this block runs only when every
            // part was a float; fewer than three values leave defaultColor and log. Color channels
            // run 0 to 1, so "1,0.5,0" reads as orange with alpha 1.
            if (!isSuccess)
            {
                if (floatList.Count == 3)
                {
                    success = true;
                    returnValue = new Color(floatList[0], floatList[1], floatList[2], 1);
                }
                else if (floatList.Count >= 4)
                {
                    success = true;
                    returnValue = new Color(floatList[0], floatList[1], floatList[2], floatList[3]);
                }
            }
            floatList.Clear();
        }
        else
            success = true;
        if (!success)
        {
            Debug.LogError("Parse Color Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>WARNNING 目前支援色碼僅為RGB，若長度為4以上會對A進行轉換</summary>
    public static bool ParseValueToColor(object objValue, Color defaultColor, out Color outValue)
    {
        // Same rules as the params overload without logging; objValue must not be null.
        string checkString = objValue.ToString();
        Color returnValue = defaultColor;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isSuccess = false;

            string[] split = checkString.Split(',');
            List<float> floatList = new List<float>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                float tempFloatValue = 0;
                if (float.TryParse(split[i], out tempFloatValue))
                    floatList.Add(tempFloatValue);
                else
                {
                    isSuccess = true;
                    break;
                }
            }
            if (!isSuccess)
            {
                if (floatList.Count == 3)
                {
                    success = true;
                    returnValue = new Color(floatList[0], floatList[1], floatList[2], 1);
                }
                else if (floatList.Count >= 4)
                {
                    success = true;
                    returnValue = new Color(floatList[0], floatList[1], floatList[2], floatList[3]);
                }
            }
            floatList.Clear();
        }
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>WARNNING 目前支援色碼僅為RGB，若長度為4以上會對A進行轉換</summary>
    public static Color32 ParseValueToColor32(Color32 defaultColor, params object[] objValue)
    {
        string checkString = "";
        if (CheckParamObjsHasValue(objValue, 1))
            checkString = objValue[0].ToString();
        else
            checkString = CombineString(objValue);

        Color32 returnValue = defaultColor;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isSuccess = false;

            string[] split = checkString.Split(',');
            List<byte> byteList = new List<byte>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                byte tempByteValue = byte.MinValue;
                // Each part must fit a byte, so "255,128,0" works, while a part such as "300" or
                // "0.5" fails the whole parse and keeps defaultColor.
                if (byte.TryParse(split[i], out tempByteValue))
                    byteList.Add(tempByteValue);
                else
                {
                    isSuccess = true;
                    break;
                }
            }
            if (!isSuccess)
            {
                // Three bytes give full alpha 255; four or more use the fourth as alpha.
                if (byteList.Count == 3)
                {
                    success = true;
                    returnValue = new Color32(byteList[0], byteList[1], byteList[2], 255);
                }
                else if (byteList.Count >= 4)
                {
                    success = true;
                    returnValue = new Color32(byteList[0], byteList[1], byteList[2], byteList[3]);
                }
            }
            byteList.Clear();
        }
        else
            success = true;
        if (!success)
        {
            Debug.LogError("Parse Color Failure : " + checkString);
        }
        return returnValue;
    }
    /// <summary>WARNNING 目前支援色碼僅為RGB，若長度為4以上會對A進行轉換</summary>
    public static bool ParseValueToColor32(object objValue, Color32 defaultColor, out Color32 outValue)
    {
        string checkString = objValue.ToString();
        Color32 returnValue = defaultColor;
        bool success = false;
        if (!string.IsNullOrEmpty(checkString))
        {
            bool isSuccess = false;

            string[] split = checkString.Split(',');
            List<byte> byteList = new List<byte>();
            for (int i = 0, count = split.Length; i < count; i++)
            {
                byte tempByteValue = byte.MinValue;
                if (byte.TryParse(split[i], out tempByteValue))
                    byteList.Add(tempByteValue);
                else
                {
                    isSuccess = true;
                    break;
                }
            }
            if (!isSuccess)
            {
                if (byteList.Count == 3)
                {
                    success = true;
                    returnValue = new Color32(byteList[0], byteList[1], byteList[2], 255);
                }
                else if (byteList.Count >= 4)
                {
                    success = true;
                    returnValue = new Color32(byteList[0], byteList[1], byteList[2], byteList[3]);
                }
            }
            byteList.Clear();
        }
        else
            success = true;
        outValue = returnValue;
        return success;
    }
    /// <summary>自行判斷是否要送出log</summary>
    public static DateTime ParseValueToDateTime(params object[] objValue)
    {
        // Starts from the current moment, which is what blank input and every failure return.
        // DateTime.TryParse uses the current culture, so day-month versus month-day order depends
        // on the machine.
        DateTime returnValue = DateTime.Now;
        if (objValue != null)
        {
            try
            {
                string checkString = "";
                if (CheckParamObjsHasValue(objValue, 1))
                    checkString = objValue[0].ToString();
                else
                    checkString = CombineString(objValue);
                bool success = false;
                if (!string.IsNullOrEmpty(checkString))
                    success = DateTime.TryParse(checkString, out returnValue);
                else
                    success = true;
                if (!success)
                {
                    // TryParse sets its out value to DateTime.MinValue on failure, so the current
                    // moment is put back before logging.
                    returnValue = DateTime.Now;
                    Debug.LogError(CombineString("Parse DateTime Failure : ", checkString));
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(CombineString("Parse DateTime Failure : ", ex.Message));
            }
        }
        else
        {
            Debug.LogError("Parse DateTime Failure : objValue = NULL");
        }
        return returnValue;
    }
    public static string ConvertListToString<T>(string insertString, List<T> list)
    {
        string returnString = "";
        if (list != null)
        {
            for (int i = 0, count = list.Count; i < count; i++)
            {
                // A null element adds nothing but the separator is still written, so a, null, b
                // joined with "," gives "a,,b"; no separator follows the last element.
                if (list[i] != null)
                    returnString = CombineString(returnString, list[i]);
                if (i < count - 1)
                    returnString = CombineString(returnString, insertString);
            }
        }
        return returnString;
    }
    public static string ConvertArrayToString<T>(string insertString, params T[] array)
    {
        string returnString = "";
        if (array != null)
        {
            for (int i = 0, count = array.Length; i < count; i++)
            {
                // Same joining rule as ConvertListToString, with elements read through ToString.
                if (array[i] != null)
                    returnString = CombineString(returnString, array[i]);
                if (i < count - 1)
                    returnString = CombineString(returnString, insertString);
            }
        }
        return returnString;
    }
    /// <summary>將字串分割後轉成string的list</summary>
    public static List<string> SplitStringToStringList(string strValue, char splitChar)
    {
        List<string> list = null;
        // Null or empty input gives null, not an empty list, so callers must check for null. Empty
        // parts are kept: "a,,b" gives three entries with an empty middle one.
        if (!string.IsNullOrEmpty(strValue))
        {
            list = new List<string>();
            string[] split = strValue.Split(splitChar);
            for (int i = 0, count = split.Length; i < count; i++)
            {
                list.Add(split[i]);
            }
            split = null;
        }

        return list;
    }
    /// <summary>將字串分割後轉成float的list</summary>
    public static List<float> SplitStringToFloatList(string strValue, char splitChar)
    {
        List<float> list = null;
        if (!string.IsNullOrEmpty(strValue))
        {
            list = new List<float>();
            string[] split = strValue.Split(splitChar);
            for (int i = 0, count = split.Length; i < count; i++)
            {
                // Each part goes through ParseValueToFloat, so an empty part becomes 0 silently
                // and an unreadable one becomes 0 after a log; the list always has one entry per
                // part.
                list.Add(ParseValueToFloat(split[i]));
            }
            split = null;
        }

        return list;
    }
    /// <summary>將字串分割後轉成int的list</summary>
    public static List<int> SplitStringToIntList(string strValue, char splitChar)
    {
        List<int> list = null;
        if (!string.IsNullOrEmpty(strValue))
        {
            list = new List<int>();
            string[] split = strValue.Split(splitChar);
            for (int i = 0, count = split.Length; i < count; i++)
            {
                // Same as SplitStringToFloatList through ParseValueToInt, so "1,x,3" gives 1, 0,
                // 3.
                list.Add(ParseValueToInt(split[i]));
            }
            split = null;
        }

        return list;
    }
    /// <summary>
    /// 根據要縮放的長度計算需寬度
    /// </summary>
    /// <param name="image"></param>
    /// <param name="assignHeight"></param>
    /// <returns></returns>
	public static float GetScaleToFitWidthByHeight(Texture2D image, float assignHeight)
    {
        if (image != null)
        {
            // Keeps the texture's aspect ratio: a 200 by 100 texture drawn 50 high needs width 50
            // * 200 / 100 = 100. A null texture gives 0.
            return (assignHeight * image.width) / image.height;
        }
        return 0;
    }
    /// <summary>
    /// 根據要縮放的寬度計算需長度
    /// </summary>
    /// <param name="image"></param>
    /// <param name="assignWidth"></param>
    /// <returns></returns>
	public static float GetScaleToFitHeightByWidth(Texture2D image, float assignWidth)
    {
        if (image != null)
        {
            // Mirror of GetScaleToFitWidthByHeight: a 200 by 100 texture drawn 50 wide needs
            // height 25.
            return (assignWidth * image.height) / image.width;
        }
        return 0;
    }
    /// <summary>浮點數X自然數 = 自然數</summary>
    public static int FLOATmultiplyINT_ReturnINT(float a, int b, FloatRoundType roundType = FloatRoundType.Round)
    {
        // The product is taken in float, then rounded by the chosen mode. The default uses
        // Mathf.RoundToInt, which sends halves to the even integer: 2.5 gives 2 and 3.5 gives 4,
        // while RoundUp and RoundDown give 3 and 2 for 2.5.
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt(a * b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt(a * b);
            default:
                return Mathf.RoundToInt(a * b);
        }
    }
    /// <summary>自然數X浮點數 = 自然數</summary>
    public static int INTmultiplyFLOAT_ReturnINT(int a, float b, FloatRoundType roundType = FloatRoundType.Round)
    {
        // Same rounding rules as FLOATmultiplyINT_ReturnINT with the operands swapped.
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt(a * b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt(a * b);
            default:
                return Mathf.RoundToInt(a * b);
        }
    }
    /// <summary>浮點數X浮點數 = 自然數</summary>
    public static int FLOATmultiplyFLOAT_ReturnINT(float a, float b, FloatRoundType roundType = FloatRoundType.Round)
    {
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt(a * b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt(a * b);
            default:
                return Mathf.RoundToInt(a * b);
        }
    }
    /// <summary>浮點數X自然數 = 浮點數</summary>
    public static float FLOATmultiplyINT_ReturnFLOAT(float a, int b)
    {
        return a * b;
    }
    /// <summary>自然數X浮點數 = 浮點數</summary>
    public static float INTmultiplyFLOAT_ReturnFLOAT(int a, float b)
    {
        return a * b;
    }
    /// <summary>浮點數/自然數 = 浮點數</summary>
    public static float FLOATdivideINT_ReturnFLOAT(float a, int b)
    {
        // Float division, so a zero divisor gives infinity or NaN rather than an exception.
        return a / b;
    }
    /// <summary>自然數/浮點數 = 浮點數</summary>
    public static float INTdivideFLOAT_ReturnFLOAT(int a, float b)
    {
        return a / b;
    }
    /// <summary>自然數/自然數 = 浮點數</summary>
    public static float INTdivideINT_ReturnFLOAT(int a, int b)
    {
        // Both operands are cast before dividing, so 7 and 2 give 3.5 rather than the integer
        // result 3; a zero divisor gives infinity or NaN instead of throwing.
        return (float)a / (float)b;
    }
    /// <summary>浮點數/自然數 = 自然數</summary>
    public static int FLOATdivideINT_ReturnINT(float a, int b, FloatRoundType roundType = FloatRoundType.Round)
    {
        // Rounds a / b by the chosen mode; 7.5 / 2 = 3.75 gives 4 by default, 4 up and 3 down.
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt(a / b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt(a / b);
            default:
                return Mathf.RoundToInt(a / b);
        }
    }
    /// <summary>自然數/浮點數 = 自然數</summary>
    public static int INTdivideFLOAT_ReturnINT(int a, int b, FloatRoundType roundType = FloatRoundType.Round)
    {
        // Both ints are cast to float, so 7 and 2 divide to 3.5, which rounds to 4 by default, 4
        // up and 3 down; 5 and 2 give 2.5, which the default sends to the even integer 2.
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt((float)a / (float)b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt((float)a / (float)b);
            default:
                return Mathf.RoundToInt((float)a / (float)b);
        }
    }
    /// <summary>自然數/浮點數 = 自然數</summary>
    public static int INTdivideINT_ReturnINT(int a, float b, FloatRoundType roundType = FloatRoundType.Round)
    {
        // Only a is cast, since b is already a float; rounding follows the same three modes as the
        // other divide helpers.
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt((float)a / b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt((float)a / b);
            default:
                return Mathf.RoundToInt((float)a / b);
        }
    }
    /// <summary>浮點數/浮點數 = 自然數</summary>
    public static int FLOATdivideFLOAT_ReturnINT(float a, float b, FloatRoundType roundType = FloatRoundType.Round)
    {
        switch (roundType)
        {
            case FloatRoundType.RoundUp:
                return Mathf.CeilToInt(a / b);
            case FloatRoundType.RoundDown:
                return Mathf.FloorToInt(a / b);
            default:
                return Mathf.RoundToInt(a / b);
        }
    }
    /// <summary>超出負數index等於max，超出最大則index等於0</summary>
    public static int LoopRange(int val, int max)
    {
        // Wraps into the inclusive range 0 to max.
        return LoopRange(val, 0, max);
    }
    /// <summary>超出負數index等於max，超出最大則index等於0</summary>
    public static int LoopRange(int val, int min, int max)
    {
        int index = val;
        // range counts both ends, so 0 to 4 holds five values.
        int range = max - min + 1;
        // Above max: with min 0 and max 4, 7 gives (7 - 0) % 5 + 0 = 2.
        if (index > max)
            index = ((index - min) % range) + min;
        else if (index < min)
        {
            // Below min the distance under min is wrapped and counted back from the top: with min
            // 0 and max 4, -1 has distance 1 and gives 5 - 1 + 0 = 4, and -5 has distance 5,
            // remainder 0, so it lands on min, 0.
            int moveValueBuffer = (min - index) % range;
            index = moveValueBuffer == 0 ? min : (range - moveValueBuffer + min);
        }

        return index;
    }
    /// <summary>將int轉為千分位字串</summary>
    public static string GetMoneyFormat(int bet)
    {
        // The "0,0" pattern below pads to at least two digits, which would turn 5 into "05", so
        // values under 100 are written plainly; 1234 becomes "1,234" using the current culture's
        // group separator.
        if (bet < 100)
            return bet.ToString();
        return string.Format("{0:0,0}", bet);
    }
    /// <summary>將float轉為千分位字串(小數點保留) :修正公式</summary>
    public static string GetMoneyFormat(double money)
    {
        // The whole part is formatted by truncating to long and grouping; a whole part of one
        // digit is rewritten without the padding zero that "0,0" adds, keeping the sign.
        string moneyTemp = string.Format("{0:0,0}", (long)money);

        if (Math.Abs((long)money).ToString().Length == 1)
        {
            moneyTemp = (money < 0 ? "-" : "") + Math.Abs((long)money);
        }

        // The fraction is cut from the default text of the double, not rounded, and only
        // shortened, never padded: 1234.567 gives "1,234.56", 5.5 gives "5.5" and 1234 gives
        // "1,234.00".
        if (money.ToString().Contains("."))
        {
            string point = money.ToString().Split(".".ToCharArray())[1];
            if (point.Length > 2)
            {
                point = point.Substring(0, 2);
            }
            return moneyTemp + "." + point;
        }
        return moneyTemp + ".00";
    }
    public static float GetFloat(float Value, int pointCount)
    {
        // NaN and infinity cannot be truncated, so they are logged and turned into 0.
        if (float.IsInfinity(Value) || float.IsNaN(Value))
        {
            Debug.LogWarning("警告，Value有異常：" + Value);
            return 0f;
        }
        // Truncates through text: GetFloatString cuts the digits and ParseValueToFloat reads them
        // back, so 3.14159 with 2 gives 3.14, while 2.999 with 2 gives 2.99, not 3.
        return Method.ParseValueToFloat(Method.GetFloatString(Value, pointCount));
    }
    public static string GetFloatString(float Value, int pointCount)
    {
        // Works on the default text of the float, so digits are cut, not rounded.
        string sValue = Value.ToString();
        if (float.IsInfinity(Value) || float.IsNaN(Value))
        {
            return sValue;
        }
        if (sValue.Contains("."))
        {
            // pointCount of 0 or less keeps only the whole part: 2.75 becomes "2".
            if (pointCount <= 0)
            {
                return sValue.Split('.')[0];
            }
            // valuepointcout is the number of digits after the point; longer fractions are cut and
            // shorter ones padded with zeros, so 2.567 with 1 gives "2.5" and 2.5 with 3 gives
            // "2.500".
            int valuepointcout = sValue.Length - sValue.IndexOf(".") - 1;

            if (valuepointcout > pointCount)
            {
                sValue = sValue.Substring(0, sValue.IndexOf(".") + pointCount + 1);
            }
            else
            {
                if (valuepointcout < pointCount)
                {
                    for (int i = 0, count = (pointCount - (sValue.Length - sValue.IndexOf(".") - 1)); i < count; i++)
                    {
                        sValue = sValue + "0";
                    }
                }
            }
        }
        else if (pointCount > 0)
        {
            // Whole numbers have no point in their text, so one is added with pointCount zeros: 7
            // with 2 gives "7.00".
            sValue += ".";
            for (int i = 0; i < pointCount; i++)
            {
                sValue = sValue + "0";
            }
        }
        return sValue;
    }
    public static string GetFloatPercentToString(float Value, int pointCount, bool withSpace = false)
    {
        // Multiplies by 100 and truncates like GetFloatString: 0.5 with 1 gives "50.0%", or "50.0
        // %" with withSpace.
        return Method.CombineString(Method.GetFloatString(Value * 100, pointCount), withSpace ? " %" : "%");
    }
    public static float GetRoundFloat(float value, int digits = 2)
    {
        // Scales by 10 to the power digits, rounds, and scales back: 1.2345 with 2 gives 123.45,
        // rounded to 123, then 1.23. Mathf.Round sends exact halves to the even integer, and the
        // result is a float that may not hold the decimal exactly.
        float temp1 = (float)Mathf.Pow(10, digits);
        return (Mathf.Round(value * temp1) / temp1);
    }
    public static float GetUnitFloat(float Value, int unit)
    {
        int inputValue = Mathf.RoundToInt(Value);
        // Value is first rounded to an int, then to the nearest multiple of unit, with half of
        // unit as the threshold: for unit 10, 37.4 becomes 37, its remainder 7 reaches 5 and it
        // gives 40, while 34 gives 30. unit 0 makes the int remainder throw DivideByZeroException.
        int divideValue = Mathf.RoundToInt(unit * 0.5f);
        int remainder = inputValue % unit;
        return inputValue - remainder + ((remainder >= divideValue) ? unit : 0);
    }
    public static void AscIntArray(int[] IntArray)
    {
        int ArrLen = IntArray.Length;
        int temp;
        // Bubble sort in place, ascending. Each pass walks from the end toward the front and swaps
        // neighbours that are out of order, so the smallest remaining value moves to the front; n
        // - 1 passes finish any array. Equal values are never swapped, so their order is kept. A
        // null array throws.
        for (int i = 0; i <= ArrLen - 2; i++)
        {
            for (int j = ArrLen - 1; j >= 1; j--)
            {
                if (IntArray[j] < IntArray[j - 1])
                {
                    temp = IntArray[j];
                    IntArray[j] = IntArray[j - 1];
                    IntArray[j - 1] = temp;
                }
            }
        }
    }
    /// <summary>
    /// V1.0.1 排序調換為由大到小
    /// </summary>
    public static void DscIntArray(int[] IntArray)
    {
        int ArrLen = IntArray.Length;
        int temp;
        for (int i = 0; i <= ArrLen - 2; i++)
        {
            for (int j = ArrLen - 1; j >= 1; j--)
            {
                // Same passes as AscIntArray with the test reversed, so the largest remaining
                // value moves to the front each pass.
                if (IntArray[j] > IntArray[j - 1])
                {
                    temp = IntArray[j];
                    IntArray[j] = IntArray[j - 1];
                    IntArray[j - 1] = temp;
                }
            }
        }
    }
    /// <summary>
    /// 給列表<input最小範圍,輸入最大範圍,迴避區域值>
    /// 回傳目前獲得的值
    /// </summary>
    public static int GetRandomValue(int RangeMin, int RangeMax, int avoidNum)
    {
        int CurrentSelectNum = 0;
        // Unity's int Random.Range excludes its upper bound, so RangeMax + 1 makes RangeMax
        // reachable. The loop redraws until the value differs from avoidNum, so the range must
        // hold at least one other value for the loop to end.
        CurrentSelectNum = RandomRange(RangeMin, RangeMax + 1);
        while (CurrentSelectNum == avoidNum)//avoidNum 要被迴避的區域數值
            CurrentSelectNum = RandomRange(RangeMin, RangeMax + 1);
        return CurrentSelectNum;
    }
    /// <summary>
    /// 給列表<input最小範圍,輸入最大範圍,array迴避區域值>
    /// 回傳目前獲得的值
    /// </summary>
    public static int GetRandomValue(int RangeMin, int RangeMax, int[] avoidNums)
    {
        int CurrentSelectNum = 0;
        // A null avoidNums throws here. Each draw is checked against every entry and redrawn on a
        // match, so at least one value from RangeMin to RangeMax must be missing from avoidNums
        // for the loop to end.
        int num = avoidNums.Length;
        bool isSuccess = false;
        do
        {
            isSuccess = true;

            CurrentSelectNum = RandomRange(RangeMin, RangeMax + 1);
            for (int i = 0; i < num; i++)
            {
                if (CurrentSelectNum == avoidNums[i])//avoidNum 要被迴避的區域數值
                {
                    isSuccess = false;
                    break;
                }
            }
        }
        while (isSuccess == false);
        return CurrentSelectNum;
    }
    /// <summary>
    /// 帶入機率回傳是否成功
    /// </summary>
    /// <param name="probability">最大機率1~100</param>
    /// <returns></returns>
    public static bool GetPassProbability(float probability)
    {
        // 取得機率區域，機率為0~100%，範圍要范0~100.xx否則可能會因為取值上限為100%時取不到
        float currentValue = RandomRange(0, 100.01f);
        // Unity's float Random.Range can return its upper bound. A draw equal to probability
        // passes, so probability 0 passes only on a draw of exactly 0, and 100.01 or more always
        // passes; 30 passes about 30 times in 100.01.
        if (currentValue <= probability) //成功
            return true;
        else
            return false;
    }
    /// <summary>
    /// 隨機選取Seed對應的機率亂數
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        // Reseeds Unity's shared random state with the hash of a fresh Guid on every call, which
        // also replaces the sequence any other code using UnityEngine.Random was drawing from.
        // This overload excludes max.
        UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
        return UnityEngine.Random.Range(min, max);
    }
    /// <summary>
    /// 隨機選取Seed對應的機率亂數
    /// </summary>
    public static float RandomRange(float min, float max)
    {
        // The float overload of Random.Range includes max.
        UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
        return UnityEngine.Random.Range(min, max);
    }
    /// <summary>
    /// 此方法只能用來轉換已經訂義好的列舉型別
    /// </summary>
    public static T IntStringToEnum<T>(string enumIntString) where T : struct //此為C#2.0以上版本才能使用
    {
        // Text that is not an integer becomes 0 through ParseValueToInt, so a bad string maps to
        // the enum member with value 0 when one exists.
        return IntToEnum<T>(ParseValueToInt(enumIntString));
    }
    /// <summary>
    /// 此方法只能用來轉換已經訂義好的列舉型別
    /// </summary>
    public static T IntToEnum<T>(this int enumInt) where T : struct //此為C#2.0以上版本才能使用
    {
        // The struct constraint is all the compiler can check, so only this runtime test rejects
        // structs that are not enums.
        if (!typeof(T).IsEnum)
            throw new ArgumentException("丟入Type必須為列舉Type");
        // Enum.GetName returns null for a value with no named member, including an unnamed
        // combination of flags, which is logged and turned into default(T); a defined value is
        // parsed back from its name.
        string enumName = Enum.GetName(typeof(T), enumInt);
        T tempResult;
        if (string.IsNullOrEmpty(enumName))
        {
            Debug.LogError("列舉" + typeof(T).Name + "裡沒有此參數值：" + enumInt);
            tempResult = default(T);
        }
        else
        {
            try
            {
                tempResult = (T)Enum.Parse(typeof(T), enumName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        return tempResult;
    }
    /// <summary>
    /// 此方法只能用來轉換已經訂義好的列舉型別
    /// </summary>
    public static T StringToEnum<T>(this string enumString) where T : struct //此為C#2.0以上版本才能使用
    {
        if (!typeof(T).IsEnum)
            throw new ArgumentException("丟入Type必須為列舉Type");
        try
        {
            // Enum.Parse is case-sensitive here, accepts a numeric string such as "3" even when no
            // member has that value, and reads comma-separated names as a flags combination; an
            // unknown name throws ArgumentException.
            return (T)Enum.Parse(typeof(T), enumString);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    /// <summary>
    /// 獲取列舉有型別幾個
    /// </summary>
    public static int GetEnumCount<T>() where T : struct
    {
        if (!typeof(T).IsEnum)
            throw new ArgumentException("丟入Type必須為列舉Type");
        // Counts names, so two names sharing one value count twice.
        return Enum.GetNames(typeof(T)).Length;
    }
    /// <summary>
    /// 判斷列舉是否為指定列舉中的成員
    /// </summary>
    /// <param name="enumString">需判斷的列舉字串</param>
    public static bool IsEnumMember<T>(string enumString) where T : struct
    {
        if (!typeof(T).IsEnum)
            return false;
        // Enum.IsDefined with a string matches member names exactly, case included, so "3" or a
        // different case returns false.
        return Enum.IsDefined(typeof(T), enumString);
    }
    /// <summary>
    /// 判斷列舉是否為指定列舉中的成員
    /// </summary>
    /// <param name="enumInt">需判斷的列舉數值</param>
    public static bool IsEnumMember<T>(int enumInt) where T : struct
    {
        if (!typeof(T).IsEnum)
            return false;
        // Only values with their own named member count; a flags combination without a name
        // returns false.
        if (string.IsNullOrEmpty(Enum.GetName(typeof(T), enumInt)))
            return false;
        return true;
    }
    /// <summary>
    /// 獲得列舉的所有型別成員列表，只能獲取已訂義的成員
    /// </summary>
    public static List<T> GetAllEnumElements<T>() where T : struct
    {
        Type type = typeof(T);

        if (!type.IsEnum)
            return null;

        List<T> list = new List<T>();

        // Enum.GetValues returns one entry per member name, in unsigned order of their values
        // rather than declaration order.
        var values = Enum.GetValues(type);
        foreach (T value in values)
        {
            list.Add(value);
        }
        return list;
    }
    /// <summary>
    /// 設定讓物件在螢幕上保持相同大小
    /// </summary>
    public static Vector3 GetTransformSameScaleSizeOnView(Camera worldCamera, Transform target, float sizeOnScreen, bool toRealLoaclScale = true)
    {
        Vector3 screenPoint = worldCamera.WorldToScreenPoint(target.position);
        // Projects the target to screen space and back to world at the same depth, then converts a
        // point sizeOnScreen / 2 pixels higher the same way. The world distance between the two is
        // how far half of sizeOnScreen pixels spans at that depth, used as a uniform scale; with
        // toRealLoaclScale it is divided by the parent's world scale so the object's world size
        // matches.
        Vector3 worldPoint = worldCamera.ScreenToWorldPoint(screenPoint);
        Vector3 worldPointUp = worldCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y + (sizeOnScreen * 0.5f), screenPoint.z));
        if (toRealLoaclScale)
            return ConvertVectorToTransformRealVector(target, Vector3.one * Vector3.Distance(worldPoint, worldPointUp));
        else
            return Vector3.one * Vector3.Distance(worldPoint, worldPointUp);
    }
    /// <summary>
    /// 設定讓物件在螢幕上保持相同大小
    /// </summary>
    public static void SetTransformSameScaleSizeOnView(Camera worldCamera, Transform target, float sizeOnScreen, bool toRealLoaclScale = true)
    {
        target.localScale = GetTransformSameScaleSizeOnView(worldCamera, target, sizeOnScreen, toRealLoaclScale);
    }
    /// 設定transfrom實際scale向量
    public static void SetTransformRealLocalScale(Transform target, Vector3 toScale)
    {
        target.localScale = ConvertVectorToTransformRealVector(target, toScale.x, toScale.y, toScale.z);
    }
    /// 設定transfrom實際scale向量
    public static void SetTransformRealLocalScale(Transform target, float x, float y, float z)
    {
        target.localScale = ConvertVectorToTransformRealVector(target, x, y, z);
    }
    /// 轉換transfrom實際scale向量
    public static Vector3 ConvertVectorToTransformRealVector(Transform target, Vector3 toVector)
    {
        return ConvertVectorToTransformRealVector(target, toVector.x, toVector.y, toVector.z);
    }
    /// 轉換transfrom實際scale向量
    public static Vector3 ConvertVectorToTransformRealVector(Transform target, float x, float y, float z)
    {
        // Dividing by the parent's lossyScale turns a wanted world scale into the local scale that
        // produces it: under a parent scaled 2 on x, a wanted 1 becomes 0.5. A parent axis scaled
        // 0 gives an infinite or NaN component; without a parent the values pass through.
        if (target != null && target.parent != null)
            return new Vector3(x / target.parent.lossyScale.x, y / target.parent.lossyScale.y, z / target.parent.lossyScale.z);
        else
            return new Vector3(x, y, z);
    }
    public static bool IsTargetBehindCamera(Transform target, Camera camera)
    {
        return IsTargetBehindCamera(target, camera.transform);
    }
    public static bool IsTargetBehindCamera(Transform target, Transform camera)
    {
        //計算開始
        Vector3 camForward = camera.TransformDirection(Vector3.forward);
        Vector3 toObject = target.position - camera.position;
        // A negative dot product means the target lies more than 90 degrees from the camera's
        // forward; a target exactly beside the camera or at its position gives 0 and counts as not
        // behind.
        if (Vector3.Dot(camForward, toObject) < 0)//是否在目標的背面
        {
            return true;
        }
        return false;
    }
    /// <summary>用來判斷目標是否在攝影機的右邊</summary>
    public static bool IsTargetOnCameraRightSide(Transform target, Camera camera)
    {
        return IsTargetOnCameraRightSide(target, camera.transform);
    }
    /// <summary>用來判斷目標是否在攝影機的右邊</summary>
    public static bool IsTargetOnCameraRightSide(Transform target, Transform camera)
    {
        //計算開始
        Vector3 camForward = camera.TransformDirection(Vector3.forward);
        Vector3 toObject = target.position - camera.position;
        Vector3 cross = Vector3.Cross(camForward, toObject);
        // The cross of forward and the offset points up for targets to the right in Unity's
        // left-handed axes: forward (0,0,1) and offset (1,0,0) give (0,1,0), so y > 0. Only the
        // world y of the cross is read.
        return cross.y > 0f;
    }
    public static Sprite ConvertTextureToSprite(Texture2D image)
    {
        Sprite sprite = null;
        if (image != null)
        {
            try
            {
                // The whole texture becomes one sprite with its pivot at the bottom-left corner,
                // using Sprite.Create's default of 100 pixels per unit.
                sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), Vector2.zero);
            }
            catch (Exception ex)
            {
                Debug.LogError("ConvertTextureToSprite Failure : " + ex);
            }
        }
        return sprite;
    }
    /// <summary>
    /// 截全AP畫面
    /// </summary>
    /// <param name="result"></param>
    public static void DoGetScreenshot(Action<Texture2D> result)
    {
        // The screenshot is taken by a coroutine that waits for the end of the frame, so the image
        // arrives later through result rather than as a return value. 0, 1, 0, 1 asks for the
        // whole screen.
        ExeMethod.Exe(GetScreenshot(0, 1, 0, 1, result));
    }
    /// <summary>
    /// 從左到右，任何比例為0~1
    /// 從下到上，任何比例為0~1
    /// 依照比例截圖
    /// </summary>
    /// <param name="fromLeft"></param>
    /// <param name="toRight"></param>
    /// <param name="fromBottom"></param>
    /// <param name="toTop"></param>
    /// <param name="result"></param>
    public static void DoGetScreenshot(float fromLeft, float toRight, float fromBottom, float toTop, Action<Texture2D> result)
    {
        ExeMethod.Exe(GetScreenshot(fromLeft, toRight, fromBottom, toTop, result));
    }
    /// <summary>
    /// 讀取完畢時會回傳攝影機截圖
    /// </summary>
    /// <param name="result"></param>
    public static void DoGetCameraScreenshot(Camera camera, Action<Texture2D> result)
    {
        ExeMethod.Exe(GetCameraScreenshot(camera, result));
    }
    /// <summary>
    /// 讀取完畢時會回傳正方形的攝影機截圖
    /// </summary>
    /// <param name="result"></param>
    public static void DoGetSquareCameraScreenshot(Camera camera, Action<Texture2D> result)
    {
        ExeMethod.Exe(GetSquareCameraScreenshot(camera, result));
    }
    /// <summary>
    /// 將攝影機截圖範圍長寬轉換為正方形
    /// </summary>
    public static IEnumerator GetSquareCameraScreenshot(Camera camera, Action<Texture2D> result)
    {
        //等待渲染線程結束
        yield return new WaitForEndOfFrame();
        // 先創建一個的空紋理，大小可根據實現需要來設置
        // 讀取螢幕圖像

        Rect cameraArea = camera.rect;
        // Waiting for the end of the frame first lets the frame finish rendering before any pixels
        // are read.
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        //正方形則略過
        float fromLeft = cameraArea.x;
        // The capture area starts as the camera's viewport rectangle in 0 to 1 screen fractions; a
        // viewport already square in pixels keeps it unchanged.
        float toRight = cameraArea.x + cameraArea.width;
        float fromBottom = cameraArea.y;
        float toTop = cameraArea.y + cameraArea.height;
        float cameraScreenWidth = screenWidth * cameraArea.width;
        float cameraScreenHeight = screenHeight * cameraArea.height;
        // spaceScreen is half the pixel difference between the viewport's sides, the amount the
        // shorter side grows on each end.
        float spaceScreen = Mathf.Abs(cameraScreenWidth - cameraScreenHeight) * 0.5f;
        //如果攝影機寬度較長
        if (cameraScreenHeight < cameraScreenWidth)
        {
            // A wide viewport extends its vertical range, moving the bottom down by spaceScreen
            // pixels and making the height equal the width in pixels.
            fromBottom = cameraArea.y - (spaceScreen / screenHeight);
            toTop = fromBottom + (cameraScreenWidth / screenHeight);
        }
        //如果攝影機高度較長
        else if (cameraScreenWidth < cameraScreenHeight)
        {
            // A tall viewport widens its horizontal range around its centre: on a 1920 by 1080
            // screen a viewport 0.25 to 0.75 wide and full height is 960 by 1080 pixels,
            // spaceScreen is 60, the range becomes 0.21875 to 0.78125 and the capture is 1080 by
            // 1080.
            fromLeft = cameraArea.x - (spaceScreen / screenWidth);
            toRight = fromLeft + (cameraScreenHeight / screenWidth);
        }

        if (toRight > 1)
            toRight = 1;
        if (toTop > 1)
            toTop = 1;

        // Pixel size of the capture, taken from the final fractions and made positive.
        int width = Mathf.Abs(Mathf.RoundToInt(screenWidth * (toRight - fromLeft)));
        int height = Mathf.Abs(Mathf.RoundToInt(screenHeight * (toTop - fromBottom)));

        // The camera renders into a temporary full-screen RenderTexture with a 24-bit depth
        // buffer, and ReadPixels copies from whichever RenderTexture is active, so the capture
        // shows this one camera alone rather than the composed screen.
        RenderTexture _temp = new RenderTexture((int)screenWidth, (int)screenHeight, 24);
        camera.targetTexture = _temp;
        camera.Render();

        Texture2D mTex = new Texture2D(width, height, TextureFormat.RGB24, false);
        RenderTexture.active = _temp;
        // 截取螢幕緩存一部位起始坐標寬高
        mTex.ReadPixels(new Rect(screenWidth * fromLeft, screenHeight * (1 - toTop), width, height), 0, 0);
        // Apply uploads the read pixels to the texture's GPU copy.
        mTex.Apply();

        // The camera's target and the active render texture are reset before the temporary texture
        // is destroyed, so the camera draws to the screen again and nothing is left pointing at
        // the destroyed texture.
        camera.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(_temp);
        // The caller owns the returned Texture2D and must destroy it when done, as with any
        // created Unity object.
        result(mTex);
    }

    /// <summary>
    /// 依攝影機顯示範圍截圖
    /// </summary>
    public static IEnumerator GetCameraScreenshot(Camera camera, Action<Texture2D> result)
    {
        //等待渲染線程結束
        yield return new WaitForEndOfFrame();
        // 先創建一個的空紋理，大小可根據實現需要來設置
        // 讀取螢幕圖像

        Rect cameraArea = camera.rect;
        // Same capture as GetSquareCameraScreenshot, using the viewport rectangle unchanged.
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float fromLeft = cameraArea.x;
        float toRight = cameraArea.x + cameraArea.width;
        float fromBottom = cameraArea.y;
        float toTop = cameraArea.y + cameraArea.height;

        if (toRight > 1)
            toRight = 1;
        if (toTop > 1)
            toTop = 1;

        int width = Mathf.Abs(Mathf.RoundToInt(screenWidth * (toRight - fromLeft)));
        int height = Mathf.Abs(Mathf.RoundToInt(screenHeight * (toTop - fromBottom)));

        RenderTexture _temp = new RenderTexture((int)screenWidth, (int)screenHeight, 24);
        camera.targetTexture = _temp;
        camera.Render();

        Texture2D mTex = new Texture2D(width, height, TextureFormat.RGB24, false);
        RenderTexture.active = _temp;
        // 截取螢幕緩存一部位起始坐標寬高
        mTex.ReadPixels(new Rect(screenWidth * fromLeft, screenHeight * (1 - toTop), width, height), 0, 0);
        mTex.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(_temp);
        result(mTex);
    }
    /// <summary>
    /// 從左到右，任何比例為0~1
    /// 從下到上，任何比例為0~1
    /// 依照比例截圖
    /// </summary>
    /// <param name="fromLeft"></param>
    /// <param name="toRight"></param>
    /// <param name="fromBottom"></param>
    /// <param name="toTop"></param>
    /// <param name="result"></param>
    public static IEnumerator GetScreenshot(float fromLeft, float toRight, float fromBottom, float toTop, Action<Texture2D> result)
    {
        //等待渲染線程結束
        yield return new WaitForEndOfFrame();
        // 先創建一個的空紋理，大小可根據實現需要來設置
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // Reads straight from the screen's back buffer at the end of the frame, so every camera
        // and overlay drawn that frame appears; the fractions become a pixel rectangle measured
        // from the bottom-left.
        int width = Mathf.Abs(Mathf.RoundToInt(screenWidth * (toRight - fromLeft)));
        int height = Mathf.Abs(Mathf.RoundToInt(screenHeight * (toTop - fromBottom)));

        Texture2D mTex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // 讀取螢幕圖像
        // 截取螢幕緩存一部位起始坐標寬高
        mTex.ReadPixels(new Rect(screenWidth * fromLeft, screenHeight * fromBottom, width, height), 0, 0);
        mTex.Apply();
        result(mTex);
    }
    /// <summary>
    /// 依照Mesh的範圍設定BoxCollider
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static BoxCollider SetupBoxColliderByMesh(GameObject target, bool disableMeshRenderer = true, bool setIsTrigger = true)
    {
        if (target == null)
        {
            Debug.LogError("target(GameObject) = null");
            return null;
        }

        // Returns null after logging when the object or its MeshFilter is missing.
        MeshFilter mf = target.GetComponent<MeshFilter>();
        if (mf == null)
        {
            Debug.LogError("target(MeshFilter) = null");
            return null;
        }

        BoxCollider boxCollider = null;
        // The renderer is hidden before the mesh is checked, so an object with no shared mesh can
        // still be hidden while getting no collider.
        if (disableMeshRenderer)
        {
            MeshRenderer getComponent = target.GetComponent<MeshRenderer>();
            if (getComponent != null)
            {
                getComponent.enabled = false;
            }
        }

        Bounds bd;
        // The box takes the mesh's local bounds size; GetComponent here reuses a BoxCollider
        // already on the object or adds one.
        if (mf.sharedMesh != null)
        {
            bd = mf.sharedMesh.bounds;

            boxCollider = GetComponent<BoxCollider>(mf.gameObject);
            boxCollider.size = bd.size;
            boxCollider.isTrigger = setIsTrigger;
        }
        return boxCollider;
    }
    public static string ReverseString(string stringValue)
    {
        // Reverses UTF-16 code units, so characters made of two units or of combining marks come
        // apart.
        char[] charArray = stringValue.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }
    /// <summary>
    /// The conversion and difference helpers switch on these four members; any other cast value
    /// falls to their error paths.
    /// </summary>
    public enum TimeType
    {
        /// <summary>
        /// 秒
        /// </summary>
        Second = 0,
        /// <summary>
        /// 分鐘
        /// </summary>
        Minute = 1,
        /// <summary>
        /// 小時
        /// </summary>
        Hour = 2,
        /// <summary>
        /// 天
        /// </summary>
        Day = 3,
    }
    public static bool IsTablet()
    {
        return false;
    }
    public static Vector2 GetEditorGameViewSize()
    {
        // Reaches an internal editor type by reflection, so it only works where the UnityEditor
        // assembly is loaded; elsewhere Type.GetType returns null and the next line throws.
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null, null);
        return (Vector2)Res;
    }
    /// <summary> 計算toggle layer MASK值 </summary>
    /// <param name="wantToToggle"> ex.LayerMask.NameToLayer("Default") </param>
    public static int GetToggledLayerMask(params int[] wantToToggleLayerIndex)
    {
        int result = 0;
        for (int i = 0, count = wantToToggleLayerIndex.Length; i < count; i++)
        {
            // Sets one bit per layer index: layers 0 and 3 give 1 | 8 = 9. C# masks the shift
            // count to its low five bits, so -1, which LayerMask.NameToLayer returns for an
            // unknown name, sets bit 31.
            result |= 1 << wantToToggleLayerIndex[i];
        }
        return result;
    }
    /// <param name="wantToToggle"> ex.LayerMask.NameToLayer("Default") </param>
    public static int GetIgnoredLayerMask(params int[] wantToIgnoreLayerIndex)
    {
        int result = 0;
        for (int i = 0, count = wantToIgnoreLayerIndex.Length; i < count; i++)
        {
            result |= 1 << wantToIgnoreLayerIndex[i];
        }
        // Inverting gives a mask of every layer except the listed ones: layers 0 and 3 give ~9,
        // all bits but the lowest and the fourth.
        result = ~result;
        return result;
    }
    /// <summary>
    /// Single builder reused by every CombineString call; it is created on first use and emptied
    /// after each call so no text carries over between calls.
    /// </summary>
    private static StringBuilder StaticSB;
    /// <summary>
    /// 使用這個方法將值組裝完後，會自動清空緩衝區，如此才不會造成記憶體累積
    /// </summary>
    /// <params>values - 要組合使用的值</params>
    public static string CombineString(params object[] values)
    {
        if (StaticSB == null)
        {
            StaticSB = new StringBuilder();
        }
        // Null entries are skipped, so CombineString("a", null, "b") gives "ab". A null array, as
        // from a literal null argument, throws at Length.
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                StaticSB.Append(values[i].ToString());
            }
        }
        string returnValue = StaticSB.ToString();
        // Setting Length to 0 empties the builder while keeping its allocated capacity for the
        // next call.
        StaticSB.Length = 0;

        return returnValue;
    }
    public static string LimitStringLength(string text, int limit)
    {
        // A negative limit means no limit; null text throws at Length.
        if (limit >= 0 && text.Length > limit)
        {
            return text.Substring(0, limit);
        }
        return text;
    }
    public static bool CheckHasStructValue<T>(List<T> target, int checkCount = 1) where T : struct
    {
        // Counts only; a list of value types holds no nulls to check.
        if (target == null || checkCount <= 0)
            return false;
        return target.Count >= checkCount;
    }
    public static bool CheckHasClassValue<T>(this List<T> target, int checkCount = 1) where T : class
    {
        if (checkCount > 0 && target != null && target.Count >= checkCount)
        {
            // Only the element at checkCount - 1 is tested for null, not the ones before it: with
            // checkCount 2, a list holding null then a value returns true.
            if (target[checkCount - 1] != null)
                return true;
        }
        return false;
    }
    public static bool CheckHasStructValue<T>(T[] target, int checkCount = 1) where T : struct
    {
        if (target == null || checkCount <= 0)
            return false;
        return target.Length >= checkCount;

    }
    public static bool CheckHasStringValue(List<string> target, int checkCount = 1)
    {
        // Same rule for strings: only entry checkCount - 1 must be non-empty.
        if (checkCount > 0 && target != null && target.Count >= checkCount)
        {
            if (!string.IsNullOrEmpty(target[checkCount - 1]))
                return true;
        }
        return false;

    }
    public static bool CheckHasStringValue(string[] target, int checkCount = 1)
    {
        if (checkCount > 0 && target != null && target.Length >= checkCount)
        {
            if (!string.IsNullOrEmpty(target[checkCount - 1]))
                return true;
        }
        return false;

    }
    public static bool CheckHasClassValue<T>(this T[] target, int checkCount = 1) where T : class
    {
        if (checkCount > 0 && target != null && target.Length >= checkCount)
        {
            if (target[checkCount - 1] != null)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 用來判斷參數值抓取這麼多個是否有值
    /// </summary>
    public static bool CheckParamObjsHasValue(object[] target, int checkCount = 1)
    {
        // The parsers call this with 1 to ask whether the first argument is non-null.
        if (checkCount > 0 && target != null && target.Length >= checkCount)
        {
            if (target[checkCount - 1] != null)
                return true;
        }
        return false;
    }
    /// <summary>執行動態轉換，從多個物件裡抓到第一個與此物件型態相同的</summary>
    public static T ForceConvertGetValue<T>(params object[] values) where T : class
    {
        // Returns the first element whose as cast to T is non-null, passing over nulls and other
        // types: for T as List<int>, the values "a" and a List<int> give the list. No match gives
        // null.
        T result = default(T);
        if (values != null)
        {
            for (int i = 0, count = values.Length; i < count; i++)
            {
                if (values[i] != null)
                {
                    try
                    {
                        result = values[i] as T;
                    }
                    catch (Exception)
                    {
                    }
                    if (result != null)
                        break;
                }
            }
        }
        return result;
    }
    /// <summary>執行暴力轉換(至指定物件)，若成功則回傳結果，失敗則回傳null</summary>
    public static T ForceConvertGetValue<T>(int assignIndex, params object[] values) where T : class
    {
        T result = default(T);
        // CheckHasClassValue with assignIndex + 1 requires the array to reach that index and the
        // element there to be non-null; a negative index makes the count 0 or less, so the result
        // is null.
        if (CheckHasClassValue<object>(values, assignIndex + 1))
        {
            try
            {
                result = values[assignIndex] as T;
            }
            catch (Exception)
            {
            }
        }
        return result;
    }
    /// <summary>將object轉換成指定的class型態，不成功回傳null</summary>
    /// <params>values - 會抓取第一個object轉換成assignType型態</params>
    public static T GetDataClass<T>(params object[] values) where T : class
    {
        // Same search as ForceConvertGetValue<T>(params object[]), returning the first element
        // that casts to T.
        T result = default(T);
        if (values != null)
        {
            for (int i = 0, count = values.Length; i < count; i++)
            {
                if (values[i] != null)
                {
                    try
                    {
                        result = values[i] as T;
                    }
                    catch (Exception)
                    {
                    }
                    if (result != null)
                        break;
                }
            }
        }
        return result;
    }
    /// <summary>將指定index的object轉換成指定的class型態，不成功回傳null</summary>
    /// <params>values - 會抓取第一個object轉換成assignType型態</params>
    public static T GetDataClass<T>(int assignIndex, params object[] values) where T : class
    {
        T result = default(T);
        // Same index and null rules as ForceConvertGetValue<T>(int, params object[]).
        if (CheckHasClassValue<object>(values, assignIndex + 1))
        {
            try
            {
                result = values[assignIndex] as T;
            }
            catch (Exception)
            {
            }
        }
        return result;
    }
    /// <summary> 依本地路徑或線上路徑解析出正確的資源下載/讀取路徑 </summary>
    /// <param name="localPathOrURL"> 本地資源路徑 / 網路資源路徑 </param>
    public static string ParseToRightDownloadPath(string localPathOrURL, bool addStringToAvoidCache = false)
    {
        string result = "";
        // Carriage returns, such as those left by lines that ended in "\r\n", are removed first.
        if (localPathOrURL.Contains("\r"))
            localPathOrURL = localPathOrURL.Replace("\r", "");
        if (!localPathOrURL.Contains("http") && !localPathOrURL.Contains("file://"))
        {
            if (File.Exists(localPathOrURL))
                result = "file://" + localPathOrURL;
            else
                Debug.LogError("路徑資源不存在：" + localPathOrURL);
        }
        else
        {
            result = localPathOrURL;
            if (addStringToAvoidCache)
            {
                // Adds a random "p" query value so repeated downloads skip caches, after "&" when
                // the URL already has a query. It is skipped when the URL already has "?p=".
                if (!result.Contains("?p="))
                    result = localPathOrURL + (result.Contains("?") ? "&p=" : "?p=") + UnityEngine.Random.Range(1, 1000000);
            }
        }
        return result;
    }
    public static string GetUDID()
    {
        string UDID = "";
        string key = "DeviceUniqueID";
        // The identifier is built once and stored in PlayerPrefs under this key, so later calls
        // return the same text until the preferences are cleared.
        if (PlayerPrefs.HasKey(key))
        {
            UDID = PlayerPrefs.GetString(key);
        }
        else
        {
            var _rand = new System.Random();
            DateTime date = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            double timeStamp = (DateTime.UtcNow - date).TotalMilliseconds;
            // Concatenates the device identifier, a new Guid without dashes, the milliseconds
            // since the fixed reference instant above, the microseconds since startup and a random
            // number, the last three in hexadecimal; the Guid alone makes two generated values
            // differ.
            UDID =
                SystemInfo.deviceUniqueIdentifier +
                Guid.NewGuid().ToString().Replace("-", "") +
                String.Format("{0:X}", Convert.ToInt64(timeStamp)) +
                String.Format("{0:X}", Convert.ToInt64(Time.realtimeSinceStartup * 1000000)) +
                String.Format("{0:X}", _rand.Next(1000000000));
            PlayerPrefs.SetString(key, UDID);
            // Save writes the preference to disk at once rather than at the next automatic save.
            PlayerPrefs.Save();

        }
        return UDID;
    }
    /// <summary>
    /// 破壞List<GameObject>
    /// </summary>
    /// <param name="list">欲破壞的list</param>
    /// <param name="immediate">true:將立即破壞，並清空list記憶體；false:會延遲至下一個update在破壞，如果這時有人再存取，將依舊會是正常回傳，一直破壞到在下一次update過程，才會清空list記憶體</param>
    /// <param name="removeElement">移除list內的元素，防止外面的handle還在抓取</param>
    public static void DestroyListObject(ref List<GameObject> list, bool immediate, bool removeElement = true)
    {
        if (list != null)
        {
            if (immediate)
            {
                if (removeElement)
                {
                    // With removeElement the loop runs the starting count of times and always
                    // takes index 0, since RemoveAt(0) shifts the rest down; the list ends empty
                    // but the caller's variable still holds the same list.
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.DestroyImmediate(list[0]);
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    // Without removeElement the list keeps its entries; Unity reports destroyed
                    // objects as equal to null afterwards.
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.DestroyImmediate(list[i]);
                    }
                }
            }
            else
            {
                if (removeElement)
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.Destroy(list[0]);
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.Destroy(list[i]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 破壞陣列物件<T>
    /// </summary>
    /// <typeparam name="T">需繼承UnityEngine.Object</typeparam>
    /// <param name="list">欲破壞的list</param>
    /// <param name="immediate">true:將立即破壞，並清空list記憶體；false:會延遲至下一個update在破壞，如果這時有人再存取，將依舊會是正常回傳，一直破壞到在下一次update過程，才會清空list記憶體</param>
    public static void DestroyArrayEngineObject<T>(ref T[] array, bool immediate) where T : UnityEngine.Object
    {
        // The array keeps its length and entries, and the ref is never reassigned.
        if (array != null)
        {
            if (immediate)
            {
                for (int i = 0, count = array.Length; i < count; i++)
                {
                    UnityEngine.Object.DestroyImmediate(array[i]);
                }
            }
            else
            {
                for (int i = 0, count = array.Length; i < count; i++)
                {
                    UnityEngine.Object.Destroy(array[i]);
                }
            }
        }
    }
    /// <summary>
    /// 破壞List<T>
    /// </summary>
    /// <typeparam name="T">需繼承UnityEngine.Object</typeparam>
    /// <param name="list">欲破壞的list</param>
    /// <param name="immediate">true:將立即破壞，並清空list記憶體；false:會延遲至下一個update在破壞，如果這時有人再存取，將依舊會是正常回傳，一直破壞到在下一次update過程，才會清空list記憶體</param>
    /// <param name="removeElement">移除list內的元素，防止外面的handle還在抓取</param>
    public static void DestroyListEngineObject<T>(ref List<T> list, bool immediate, bool removeElement = true) where T : UnityEngine.Object
    {
        if (list != null)
        {
            if (immediate)
            {
                if (removeElement)
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.DestroyImmediate(list[0]);
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.DestroyImmediate(list[i]);
                    }
                }
            }
            else
            {
                if (removeElement)
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.Destroy(list[0]);
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.Destroy(list[i]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 破壞陣列物件
    /// </summary>
    /// <param name="list">欲破壞的list</param>
    /// <param name="immediate">true:將立即破壞，並清空list記憶體；false:會延遲至下一個update在破壞，如果這時有人再存取，將依舊會是正常回傳，一直破壞到在下一次update過程，才會清空list記憶體</param>
    public static void DestroyArrayObject(GameObject[] array, bool immediate)
    {
        if (array != null)
        {
            if (immediate)
            {
                for (int i = 0, count = array.Length; i < count; i++)
                {
                    UnityEngine.Object.DestroyImmediate(array[i]);
                }
            }
            else
            {
                for (int i = 0, count = array.Length; i < count; i++)
                {
                    UnityEngine.Object.Destroy(array[i]);
                }
            }
        }
    }
    /// <summary>
    /// 破壞List<T>
    /// </summary>
    /// <typeparam name="T">需繼承MonoBehaviour</typeparam>
    /// <param name="list">欲破壞的list</param>
    /// <param name="immediate">true:將立即破壞，並清空list記憶體；false:會延遲至下一個update在破壞，如果這時有人再存取，將依舊會是正常回傳，一直破壞到在下一次update過程，才會清空list記憶體</param>
    /// <param name="removeElement">移除list內的元素，防止外面的handle還在抓取</param>
    public static void DestroyListObject<T>(ref List<T> list, bool immediate, bool removeElement = true) where T : MonoBehaviour
    {
        if (list != null)
        {
            if (immediate)
            {
                if (removeElement)
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        // Destroys each component's whole GameObject, not just the component.
                        UnityEngine.Object.DestroyImmediate(list[0].gameObject);
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.DestroyImmediate(list[i].gameObject);
                    }
                }
            }
            else
            {
                if (removeElement)
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.Destroy(list[0].gameObject);
                        list.RemoveAt(0);
                    }
                }
                else
                {
                    for (int i = 0, count = list.Count; i < count; i++)
                    {
                        UnityEngine.Object.Destroy(list[i].gameObject);
                    }
                }
            }
        }
    }
    //將Array內的所有元素加入List
    public static void AddArrayToList<T>(T[] addFrom, ref List<T> addTo, bool noAddWhenAlreadyContains = false)
    {
        // Null source or target returns at once. Null elements are skipped, and with
        // noAddWhenAlreadyContains each element is checked with List.Contains, a linear search
        // using Equals.
        if (addFrom == null || addTo == null)
            return;
        for (int i = 0, count = addFrom.Length; i < count; i++)
        {
            if (addFrom[i] != null)
            {
                if (noAddWhenAlreadyContains)
                {
                    if (!addTo.Contains(addFrom[i]))
                        addTo.Add(addFrom[i]);
                }
                else
                    addTo.Add(addFrom[i]);
            }
        }
    }
    /// <summary>
    /// 將List<T>內的所有元素加入List
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="addFrom">要複製的基礎來源</param>
    /// <param name="addTo">目標List</param>
    /// <param name="removeFromListElement">是否在複製的過程把來源的對應內容移除</param>
    /// <param name="noAddWhenAlreadyContains">若要加的東西已經有就不加</param>
    public static void AddListToList<T>(List<T> addFrom, ref List<T> addTo, bool removeFromListElement = false, bool noAddWhenAlreadyContains = false)
    {
        if (addFrom == null || addTo == null)
            return;
        if (removeFromListElement)
        {
            // When moving, the source is drained from the front: each turn reads index 0, adds it
            // unless it is null or, with noAddWhenAlreadyContains, already present, then removes
            // it, so the source always ends empty.
            for (int i = 0, count = addFrom.Count; i < count; i++)
            {
                if (addFrom[0] != null)
                {
                    if (noAddWhenAlreadyContains)
                    {
                        if (!addTo.Contains(addFrom[0]))
                            addTo.Add(addFrom[0]);
                    }
                    else
                        addTo.Add(addFrom[0]);
                }
                addFrom.RemoveAt(0);
            }
        }
        else
        {
            for (int i = 0, count = addFrom.Count; i < count; i++)
            {
                if (addFrom[i] != null)
                    addTo.Add(addFrom[i]);
            }
        }
    }
    public static void ClearWWWAssetbundle(ref WWW www, bool unload = true, bool setWWWNull = true)
    {
        // Unload(true) also destroys the assets already loaded from the bundle, while false keeps
        // them and drops only the bundle's data. With setWWWNull the caller's variable is cleared
        // through the ref.
        if (www != null && www.assetBundle != null)
            www.assetBundle.Unload(unload);
        if (setWWWNull)
            www = null;
    }
    public static T1 GetS2SDictionaryKeyByValue<T1, T2>(Dictionary<T1, T2> dic, T2 value) where T1 : struct where T2 : struct
    {
        if (dic != null)
        {
            foreach (KeyValuePair<T1, T2> kvp in dic)
            {
                // Linear search by value with the default equality comparer; the first match in
                // enumeration order wins when several keys share the value. No match returns
                // default(T1), which cannot be told apart from a real key equal to the default,
                // such as 0.
                if (EqualityComparer<T2>.Default.Equals(kvp.Value, value))
                {
                    return kvp.Key;
                }
            }
        }
        return default(T1);
    }
    public static T1 GetS2CDictionaryKeyByValue<T1, T2>(Dictionary<T1, T2> dic, T2 value) where T1 : struct where T2 : class
    {
        if (dic != null)
        {
            foreach (KeyValuePair<T1, T2> kvp in dic)
            {
                if (EqualityComparer<T2>.Default.Equals(kvp.Value, value))
                {
                    return kvp.Key;
                }
            }
        }
        return default(T1);
    }
    public static T1 GetC2CDictionaryKeyByValue<T1, T2>(Dictionary<T1, T2> dic, T2 value) where T1 : class where T2 : class
    {
        if (dic != null)
        {
            foreach (KeyValuePair<T1, T2> kvp in dic)
            {
                if (EqualityComparer<T2>.Default.Equals(kvp.Value, value))
                {
                    return kvp.Key;
                }
            }
        }
        return default(T1);
    }
    public static T1 GetC2SDictionaryKeyByValue<T1, T2>(Dictionary<T1, T2> dic, T2 value) where T1 : class where T2 : struct
    {
        if (dic != null)
        {
            foreach (KeyValuePair<T1, T2> kvp in dic)
            {
                if (EqualityComparer<T2>.Default.Equals(kvp.Value, value))
                {
                    return kvp.Key;
                }
            }
        }
        return default(T1);
    }
    /// <summary>清空此Dictionary<class,struct></summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是class型態</param>
    public static void ClearC2SDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : class where T2 : struct
    {
        if (dic != null)
        {
            // Keys are copied into a list because a dictionary cannot change while its Keys
            // collection is enumerated; each turn removes the copy's first key from the
            // dictionary, then from the copy.
            List<T1> keys = new List<T1>(dic.Keys);
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<struct,struct></summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是struct型態</param>
    public static void ClearS2SDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : struct where T2 : struct
    {
        if (dic != null)
        {
            List<T1> keys = new List<T1>(dic.Keys);
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<struct,struct></summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是struct型態，T2是IClearStruct相關型態</param>
    public static void ClearS2SIFDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : struct where T2 : struct
    {
        if (dic != null)
        {
            // Casting a struct value to an interface boxes a copy, so Clear runs on that copy
            // before the entry is removed. The interfaces are tried in order and only the first
            // one the value implements has Clear called.
            List<T1> keys = new List<T1>(dic.Keys);
            IClearStruct val;
            IStruct val2;
            IUIStruct val3;
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                val = dic[keys[0]] as IClearStruct;
                val2 = dic[keys[0]] as IStruct;
                val3 = dic[keys[0]] as IUIStruct;
                if (val != null)
                {
                    val.Clear();
                }
                else if (val2 != null)
                {
                    val2.Clear();
                }
                else if (val3 != null)
                {
                    val3.Clear();
                }
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<class,class></summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是class型態</param>
    public static void ClearC2CDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : class where T2 : class
    {
        if (dic != null)
        {
            List<T1> keys = new List<T1>(dic.Keys);
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                dic[keys[0]] = null;
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<class, UnityObject>！會呼叫DestroyImmediate</summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是class型態</param>
    public static void ClearC2UnityObjectDictionary<T>(ref Dictionary<T, UnityEngine.Object> dic) where T : class
    {
        if (dic != null)
        {
            List<T> keys = new List<T>(dic.Keys);
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                // Each non-null value is destroyed with DestroyImmediate, at once rather than
                // after the frame; keys are left alone.
                if (dic[keys[0]] != null)
                {
                    UnityEngine.Object.DestroyImmediate(dic[keys[0]]);
                    dic[keys[0]] = null;
                }
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<class,class>！會遞迴呼叫underObj.Clear()； 此方法為操作已實現IClear的物件</summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是class型態</param>
    public static void ClearC2CIFDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : class where T2 : class
    {
        if (dic != null)
        {
            List<T1> keys = new List<T1>(dic.Keys);
            IClearStruct val;
            IStruct val2;
            IUIStruct val3;
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                // Null values are skipped; others get Clear from the first of the three interfaces
                // they implement, then are set to null and removed.
                if (dic[keys[0]] != null)
                {
                    val = dic[keys[0]] as IClearStruct;
                    val2 = dic[keys[0]] as IStruct;
                    val3 = dic[keys[0]] as IUIStruct;
                    if (val != null)
                    {
                        val.Clear();
                    }
                    else if (val2 != null)
                    {
                        val2.Clear();
                    }
                    else if (val3 != null)
                    {
                        val3.Clear();
                    }
                    dic[keys[0]] = null;
                }
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<struct, UnityObject>！會遞迴呼叫DestroyImmediate</summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是struct型態</param>
    public static void ClearS2UnityObjectDictionary<T1>(ref Dictionary<T1, UnityEngine.Object> dic) where T1 : struct
    {
        if (dic != null)
        {
            List<T1> keys = new List<T1>(dic.Keys);
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                if (dic[keys[0]] != null)
                {
                    UnityEngine.Object.DestroyImmediate(dic[keys[0]]);
                    dic[keys[0]] = null;
                }
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }

    /// <summary>清空此Dictionary<struct,class></summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是struct型態</param>
    public static void ClearS2CDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : struct where T2 : class
    {
        if (dic != null)
        {
            List<T1> keys = new List<T1>(dic.Keys);
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                dic[keys[0]] = null;
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此Dictionary<struct,class>！會遞迴呼叫underObj.Clear()； 此方法為操作已實現IClear的物件</summary>
    /// <param name="dic">需是Dictionary<T1, T2>且其中T1是struct型態</param>
    public static void ClearS2CIFDictionary<T1, T2>(ref Dictionary<T1, T2> dic) where T1 : struct where T2 : class
    {
        if (dic != null)
        {
            List<T1> keys = new List<T1>(dic.Keys);
            IClearStruct val;
            IStruct val2;
            IUIStruct val3;
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                if (dic[keys[0]] != null)
                {
                    val = dic[keys[0]] as IClearStruct;
                    val2 = dic[keys[0]] as IStruct;
                    val3 = dic[keys[0]] as IUIStruct;
                    if (val != null)
                    {
                        val.Clear();
                    }
                    else if (val2 != null)
                    {
                        val2.Clear();
                    }
                    else if (val3 != null)
                    {
                        val3.Clear();
                    }
                    dic[keys[0]] = null;
                }
                dic.Remove(keys[0]);
                keys.RemoveAt(0);
            }
            dic.Clear();
        }
    }
    /// <summary>清空此List<struct></summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ClearList<T>(ref List<T> list) where T : struct
    {
        if (list != null)
        {
            // Removes from the front the starting count of times, then calls Clear.
            for (int i = 0, count = list.Count; i < count; i++)
            {
                list.RemoveAt(0);
            }
            list.Clear();
        }
    }
    /// <summary>清空此List<struct>！會遞迴呼叫underObj.Clear()； 此方法為操作已實現IClear的物件</summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ClearIFList<T>(ref List<T> list) where T : struct
    {
        if (list != null)
        {
            IClearStruct val;
            IStruct val2;
            IUIStruct val3;
            for (int i = 0, count = list.Count; i < count; i++)
            {
                // Each element is boxed by the interface cast, so Clear acts on a copy; the list
                // is then shortened from the front until empty.
                val = list[0] as IClearStruct;
                val2 = list[0] as IStruct;
                val3 = list[0] as IUIStruct;
                if (val != null)
                {
                    val.Clear();
                }
                else if (val2 != null)
                {
                    val2.Clear();
                }
                else if (val3 != null)
                {
                    val3.Clear();
                }
                list.RemoveAt(0);
            }
        }
    }
    /// <summary>清空此List<class></summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ClearClassList<T>(ref List<T> list) where T : class
    {
        if (list != null)
        {
            for (int i = 0, count = list.Count; i < count; i++)
            {
                list[0] = null;
                list.RemoveAt(0);
            }
            list.Clear();
        }
    }
    /// <summary>清空此List<class>！會遞迴呼叫underObj.Clear()； 此方法為操作已實現IClear的物件</summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ClearClassIFList<T>(ref List<T> list) where T : class
    {
        if (list != null)
        {
            IClearStruct val;
            IStruct val2;
            IUIStruct val3;
            for (int i = 0, count = list.Count; i < count; i++)
            {
                if (list[0] != null)
                {
                    val = list[0] as IClearStruct;
                    val2 = list[0] as IStruct;
                    val3 = list[0] as IUIStruct;
                    if (val != null)
                    {
                        val.Clear();
                    }
                    else if (val2 != null)
                    {
                        val2.Clear();
                    }
                    else if (val3 != null)
                    {
                        val3.Clear();
                    }
                    list[0] = null;
                }
                list.RemoveAt(0);
            }
            list.Clear();
        }
    }
    /// <summary>清空此Array<class></summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ClearClassArray<T>(ref T[] array) where T : class
    {
        if (array != null)
        {
            // The array keeps its length with every entry set to null; the ref is not reassigned.
            for (int i = 0, count = array.Length; i < count; i++)
            {
                array[i] = null;
            }
        }
    }
    /// <summary>清空此Array<class>！會遞迴呼叫underObj.Clear()； 此方法為操作已實現IClear的物件</summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ClearClassIFArray<T>(ref T[] array) where T : class
    {
        if (array != null)
        {
            IClearStruct val;
            IStruct val2;
            IUIStruct val3;
            for (int i = 0, count = array.Length; i < count; i++)
            {
                if (array[i] != null)
                {
                    // Like ClearClassIFList but in place: the length stays and each cleared entry
                    // becomes null.
                    val = array[i] as IClearStruct;
                    val2 = array[i] as IStruct;
                    val3 = array[i] as IUIStruct;
                    if (val != null)
                    {
                        val.Clear();
                    }
                    else if (val2 != null)
                    {
                        val2.Clear();
                    }
                    else if (val3 != null)
                    {
                        val3.Clear();
                    }
                    array[i] = null;
                }
            }
        }
    }
    /// <summary>對陣列新增物件</summary>
    /// <typeparam name="T">unity資料類型物件型態</typeparam>
    /// <param name="array">要多加物件的陣列</param>
    /// <param name="item">要加入的物件</param>
    public static void AddValueToArray<T>(ref T[] array, T item)
    {
        T[] tmp = null;
        // A null array stays null and the item is not added; otherwise a new array one longer is
        // made, the old contents copied and the item placed last, and the caller's variable is
        // pointed at it. Each call copies the whole array.
        if (array != null)
        {
            tmp = new T[array.Length + 1];
            array.CopyTo(tmp, 0);
            tmp[array.Length] = item;
        }
        array = tmp;
    }
    /// <summary>複製類別內容到另一個類別,假如要判斷不同類別間的差異可以複製到目標在新增對比</summary>
    /// <typeparam name="T1">欲複製的來源類別型態</typeparam>
    /// <typeparam name="T2">複製完成的目標類別型態</typeparam>
    /// <param name="fromSource">欲複製的來源</param>
    /// <param name="toTarget">複製完成的目標</param>
    public static void CopyClass<T1, T2>(T1 fromSource, ref T2 toTarget) where T1 : class where T2 : class
    {
        if (fromSource != null)
        {
            if (toTarget == null)
            {
                Debug.LogError("toTarget = null");
                return;
            }
            // Copies every instance field of the source's runtime type, public or not, including
            // the backing fields of auto-properties. Private fields declared in base classes are
            // not returned by GetFields. The copy is shallow, so reference fields end up shared.
            var info = fromSource.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            object InfoValue = null;
            foreach (var field in info)
            {
                InfoValue = field.GetValue(fromSource);
                // A null field value is not copied, so the target keeps its old value there.
                // SetValue throws when the target is not of the field's declaring type; that
                // exception is logged and the copy goes on with the next field.
                if (InfoValue != null && field != null)
                {
                    try
                    {
                        field.SetValue(toTarget, InfoValue);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                }
            }
        }
        else
            Debug.LogWarning("fromSource = null");
    }
    /// <summary>複製列表內容到另一個列表</summary>
    /// <typeparam name="T1">欲複製的來源列表型態</typeparam>
    /// <typeparam name="T2">複製完成的目標列表型態</typeparam>
    /// <param name="fromSource">欲複製的來源</param>
    /// <param name="toTarget">複製完成的目標</param>
    public static void CopyListToList<T>(List<T> fromList, ref List<T> toList)
    {
        if (fromList != null)
        {
            //如果沒有先初始化目標列表則進行初始化
            if (toList == null)
                toList = new List<T>();
            // The target is emptied first, so it ends as a shallow copy of the source; a null
            // source sets the target to null after a warning.
            toList.Clear();
            for (int i = 0, count = fromList.Count; i < count; i++)
            {
                toList.Add(fromList[i]);
            }
        }
        else
        {
            Debug.LogWarning("fromList = null");
            toList = null;
        }
    }
    /// <summary>複製列表內容到另一個陣列</summary>
    /// <typeparam name="T1">欲複製的來源列表型態</typeparam>
    /// <typeparam name="T2">複製完成的目標陣列型態</typeparam>
    /// <param name="fromSource">欲複製的來源</param>
    /// <param name="toTarget">複製完成的目標</param>
    public static void CopyListToArray<T>(List<T> fromList, ref T[] toArray)
    {
        if (fromList != null)
        {
            //如果沒有先初始化目標陣列則進行初始化
            int count = fromList.Count;
            // A new array is always made, so any array the caller held before is left untouched.
            toArray = new T[count];
            for (int i = 0; i < count; i++)
            {
                toArray[i] = fromList[i];
            }
        }
        else
        {
            Debug.LogWarning("fromList = null");
            toArray = null;
        }
    }
    /// <summary>複製陣列內容到另一個列表</summary>
    /// <typeparam name="T1">欲複製的來源陣列型態</typeparam>
    /// <typeparam name="T2">複製完成的目標列表型態</typeparam>
    /// <param name="fromSource">欲複製的來源</param>
    /// <param name="toTarget">複製完成的目標</param>
    public static void CopyArrayToList<T>(T[] fromArray, ref List<T> toList)
    {
        if (fromArray != null)
        {
            //如果沒有先初始化目標陣列則進行初始化
            if (toList == null)
                toList = new List<T>();
            // Unlike CopyListToList the target is not emptied, so the array's items are appended
            // after what it already holds.
            for (int i = 0, count = fromArray.Length; i < count; i++)
            {
                toList.Add(fromArray[i]);
            }
        }
        else
        {
            Debug.LogWarning("fromArray = null");
            toList = null;
        }
    }
    /// <summary>複製陣列內容到另一個陣列</summary>
    /// <typeparam name="T1">欲複製的來源陣列型態</typeparam>
    /// <typeparam name="T2">複製完成的目標陣列型態</typeparam>
    /// <param name="fromSource">欲複製的來源</param>
    /// <param name="toTarget">複製完成的目標</param>
    public static void CopyArrayToArray<T>(T[] fromArray, ref T[] toArray)
    {
        if (fromArray != null)
        {
            //如果沒有先初始化目標陣列則進行初始化
            int count = fromArray.Length;
            toArray = new T[count];
            for (int i = 0; i < count; i++)
            {
                toArray[i] = fromArray[i];
            }
        }
        else
        {
            Debug.LogWarning("fromArray = null");
            toArray = null;
        }
    }
    public static GameObject FindObject(FindObjectMethod method, string findValue, char splitChar = ',')
    {
        GameObject result = null;
        switch (method)
        {
            case FindObjectMethod.Name:
                // GameObject.Find and FindWithTag see only active objects.
                result = GameObject.Find(findValue);
                break;
            case FindObjectMethod.Tag:
                result = GameObject.FindWithTag(findValue);
                break;
            case FindObjectMethod.Type:
                // The type name goes through Type.GetType, which needs an assembly-qualified name
                // for types outside the calling assembly and mscorlib; when no object is found, or
                // the type is not a MonoBehaviour, this line throws.
                result = (UnityEngine.Object.FindObjectOfType(ConvertStringToType(findValue)) as MonoBehaviour).gameObject;
                break;
            case FindObjectMethod.NameTag:
                // For NameTag the value is "name,tag": the tag search runs first and the first
                // object whose name matches is kept.
                string[] multipleFindNameTagString = findValue.Split(splitChar);
                GameObject[] foundObjsNameTag = GameObject.FindGameObjectsWithTag(multipleFindNameTagString[1]);
                for (int i = 0, count = foundObjsNameTag.Length; i < count; i++)
                {
                    if (foundObjsNameTag[i].name == multipleFindNameTagString[0])
                    {
                        result = foundObjsNameTag[i];
                        break;
                    }
                }
                break;
            case FindObjectMethod.NameType:
                // For NameType the value is "name,type name".
                string[] multipleFindNameTypeString = findValue.Split(splitChar);
                MonoBehaviour[] foundObjsNameType = UnityEngine.Object.FindObjectsOfType(ConvertStringToType(multipleFindNameTypeString[1])) as MonoBehaviour[];
                for (int i = 0, count = foundObjsNameType.Length; i < count; i++)
                {
                    if (foundObjsNameType[i].gameObject.name == multipleFindNameTypeString[0])
                    {
                        result = foundObjsNameType[i].gameObject;
                        break;
                    }
                }
                break;
            case FindObjectMethod.TagType:
                // For TagType the order is "tag,type name", tag first.
                string[] multipleFindTagTypeString = findValue.Split(splitChar);
                MonoBehaviour[] foundObjsTagType = UnityEngine.Object.FindObjectsOfType(ConvertStringToType(multipleFindTagTypeString[1])) as MonoBehaviour[];
                for (int i = 0, count = foundObjsTagType.Length; i < count; i++)
                {
                    if (foundObjsTagType[i].gameObject.tag == multipleFindTagTypeString[0])
                    {
                        result = foundObjsTagType[i].gameObject;
                        break;
                    }
                }
                break;
        }

        return result;
    }
    public static Type ConvertStringToType(string typeString)
    {
        // Returns null when the name cannot be resolved rather than throwing.
        return Type.GetType(typeString);
    }
    /// <summary>
    /// 遞歸設定下層所有Object所有Layer
    /// </summary>
    /// <param name="target"></param>
    /// <param name="layerIndex"></param>
    public static void SetLayer(GameObject target, int layerIndex)
    {
        if (target == null)
            return;
        // Includes the root itself and inactive descendants, so the whole hierarchy takes the
        // layer.
        Transform[] allChildren = target.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allChildren)
        {
            child.gameObject.layer = layerIndex;
        }
    }
    /// <summary>關閉此List<GameObject></summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ActiveTargetAndCloseOther(GameObject activeTarget, List<GameObject> other)
    {
        for (int i = 0, count = other.Count; i < count; i++)
        {
            // The target is skipped while closing the others, so if it appears in the list it is
            // never switched off and on again. A null target only closes the others.
            if (other[i] != null && other[i] != activeTarget)
                other[i].SetActive(false);
        }
        if (activeTarget)
            activeTarget.SetActive(true);
    }
    /// <summary>關閉此 GameObject</summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ActiveTargetAndCloseOther(GameObject activeTarget, params GameObject[] other)
    {
        for (int i = 0, count = other.Length; i < count; i++)
        {
            if (other[i] != null && other[i] != activeTarget)
                other[i].SetActive(false);
        }
        if (activeTarget)
            activeTarget.SetActive(true);
    }
    /// <summary>關閉此 Component</summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ActiveTargetAndCloseOther<T>(T activeTarget, params T[] other) where T : Component
    {
        for (int i = 0, count = other.Length; i < count; i++)
        {
            if (other[i] != null && other[i] != activeTarget)
                other[i].gameObject.SetActive(false);
        }
        if (activeTarget)
            activeTarget.gameObject.SetActive(true);
    }
    /// <summary>關閉此List<T>！會呼叫otherObj.gameObject.SetActive(false)</summary>
    /// <param name="list">若為list請置換用ref List<T1> dic</param>
    public static void ActiveTargetAndCloseOther<T>(T activeTarget, List<T> other) where T : Component
    {
        for (int i = 0, count = other.Count; i < count; i++)
        {
            if (other[i] != null && other[i] != activeTarget)
                other[i].gameObject.SetActive(false);
        }
        if (activeTarget)
            activeTarget.gameObject.SetActive(true);
    }

    /// <summary>
    /// Saved activeSelf of each object switched off by RecordObjectsActiveThenClose, shared by both
    /// overloads and emptied by ResumeRecordActiveObjects.
    /// </summary>
    static Dictionary<GameObject, bool> TempActiveDictionary = new Dictionary<GameObject, bool>();
    public static void RecordObjectsActiveThenClose(params GameObject[] objects)
    {
        for (int i = 0, count = objects.Length; i < count; i++)
        {
            // An object already recorded is skipped, so repeated calls keep the state saved first
            // instead of the forced false.
            if (objects[i] != null && !TempActiveDictionary.ContainsKey(objects[i]))
            {
                TempActiveDictionary.Add(objects[i], objects[i].activeSelf);
                objects[i].SetActive(false);
            }
        }
    }
    public static void RecordObjectsActiveThenClose<T>(params T[] objects) where T : Component
    {
        for (int i = 0, count = objects.Length; i < count; i++)
        {
            if (objects[i] != null && !TempActiveDictionary.ContainsKey(objects[i].gameObject))
            {
                TempActiveDictionary.Add(objects[i].gameObject, objects[i].gameObject.activeSelf);
                objects[i].gameObject.SetActive(false);
            }
        }
    }
    public static void ResumeRecordActiveObjects()
    {
        List<GameObject> keys = new List<GameObject>(TempActiveDictionary.Keys);
        for (int i = 0, count = keys.Count; i < count; i++)
        {
            // An object destroyed since it was recorded compares equal to null and is only
            // dropped; the final Clear removes its entry.
            if (keys[0] != null)
            {
                // An object that is active again was turned on by something else during the pause;
                // it is left on with a warning rather than set back.
                if (keys[0].activeSelf)
                {
                    Debug.LogWarning(keys[0].name + "關閉的期間有被別的物件重新開啟過");
                }
                else
                {
                    keys[0].SetActive(TempActiveDictionary[keys[0]]);
                }
                TempActiveDictionary.Remove(keys[0]);
            }
            keys.RemoveAt(0);
        }
        keys.Clear();
        keys = null;
        TempActiveDictionary.Clear();
    }
    /// <summary>將陣列內的bool值設成特定值</summary>
    /// <param name="targetArray">要設定的陣列</param>
    /// <param name="toValue">數值型態</param>
    public static void SetArrayBool(bool[] boolArray, bool toValue)
    {
        for (int i = 0, count = boolArray.Length; i < count; i++)
        {
            boolArray[i] = toValue;
        }
    }
    /// <summary>對陣列重新排序</summary>
    /// <param name="originalList">要設定的陣列</param>
    /// <param name="fromIndex">轉換來源index</param>
    /// <param name="toIndex">轉換目標index</param>
    public static void ChangeSequence(int[] originalList, int fromIndex, int toIndex)
    {
        int count = originalList.Length;
        // Moves one value to toIndex and shifts the others to fill the gap: for 10, 20, 30, 40
        // with fromIndex 0 and toIndex 2, the copy without the moved value is 20, 30, 40 and the
        // array becomes 20, 30, 10, 40.
        int targetValue = originalList[fromIndex];
        List<int> tmpSequence = new List<int>();
        int temp;
        for (int i = 0; i < count; i++)
        {
            tmpSequence.Add(originalList[i]);
        }
        tmpSequence.RemoveAt(fromIndex);
        temp = 0;
        for (int i = 0; i < count; i++)
        {
            if (i == toIndex)
            {
                originalList[i] = targetValue;
                temp++;
            }
            else
            {
                // temp becomes 1 once toIndex is passed, so later positions read one slot earlier
                // in the shortened copy.
                originalList[i] = tmpSequence[i - temp];
            }
        }
        tmpSequence.Clear();
        tmpSequence = null;
    }
    public static void ChangeSequence(List<int> originalList, int fromIndex, int toIndex)
    {
        int count = originalList.Count;
        int targetValue = originalList[fromIndex];
        List<int> tmpSequence = new List<int>();
        int temp;
        for (int i = 0; i < count; i++)
        {
            tmpSequence.Add(originalList[i]);
        }
        tmpSequence.RemoveAt(fromIndex);
        temp = 0;
        for (int i = 0; i < count; i++)
        {
            if (i == toIndex)
            {
                originalList[i] = targetValue;
                temp++;
            }
            else
            {
                originalList[i] = tmpSequence[i - temp];
            }
        }
        tmpSequence.Clear();
        tmpSequence = null;
    }
    public static T[] GetClassArray<T>(params object[] values) where T : class
    {
        T[] array = null;
        if (values != null)
        {
            int count = values.Length;
            if (count > 0)
            {
                array = new T[count];
                for (int i = 0; i < count; i++)
                {
                    // The direct cast throws InvalidCastException for an element of another type,
                    // unlike the as-based helpers; null or empty input gives null, not an empty
                    // array.
                    array[i] = (T)values[i];
                }
            }
        }
        return array;
    }
    /// <summary>
    /// 得到一個Struct的陣列(主要為加速速度用)
    /// </summary>
    /// <typeparam name="T">Struct類型</typeparam>
    /// <param name="values">什麼不存入任何參數</param>
    /// <returns></returns>
    public static T[] GetStructArray<T>(params object[] values) where T : struct
    {
        T[] array = null;
        if (values != null)
        {
            int count = values.Length;
            if (count > 0)
            {
                array = new T[count];
                for (int i = 0; i < count; i++)
                {
                    // Unboxing needs the exact type, so a boxed int cannot be read as a long.
                    array[i] = (T)values[i];
                }
            }
        }
        return array;
    }
    public static List<T> GetClassList<T>(params object[] values) where T : class
    {
        List<T> list = null;
        if (values != null)
        {
            int count = values.Length;
            if (count > 0)
            {
                list = new List<T>();
                for (int i = 0; i < count; i++)
                {
                    list.Add((T)values[i]);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 得到一個Struct的List(主要為加速速度用)
    /// </summary>
    /// <typeparam name="T">Struct類型</typeparam>
    /// <param name="values">什麼不存入任何參數</param>
    /// <returns></returns>
    public static List<T> GetStructList<T>(params object[] values) where T : struct
    {
        List<T> list = null;
        if (values != null)
        {
            int count = values.Length;
            if (count > 0)
            {
                list = new List<T>();
                for (int i = 0; i < count; i++)
                {
                    list.Add((T)values[i]);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 將物件下的子物件進行滑動setup後，再解除GameObject上的UIGrid
    /// </summary>
    public static void ArrangeObject_Vertical(GameObject parentObject, UIWidget.Pivot pivot, float cellHight)
    {
        // A fresh UIGrid is added through SetupComponent, which removes one already on the object;
        // Reposition lays out the children now, and DestroyImmediate then removes the grid so the
        // positions stay but nothing keeps rearranging them.
        UIGrid mUIGrid = SetupComponent<UIGrid>(parentObject);
        mUIGrid.pivot = pivot;
        mUIGrid.cellHeight = cellHight;
        mUIGrid.arrangement = UIGrid.Arrangement.Vertical;
        mUIGrid.Reposition();
        UnityEngine.Object.DestroyImmediate(mUIGrid);
    }
    /// <summary>
    /// 將物件下的子物件進行滑動setup後，再解除GameObject上的UIGrid
    /// </summary>
    public static void ArrangeObject_Horizontal(GameObject parentObject, UIWidget.Pivot pivot, float cellWidth)
    {
        UIGrid mUIGrid = SetupComponent<UIGrid>(parentObject);
        mUIGrid.pivot = pivot;
        mUIGrid.cellWidth = cellWidth;
        mUIGrid.arrangement = UIGrid.Arrangement.Horizontal;
        mUIGrid.Reposition();
        UnityEngine.Object.DestroyImmediate(mUIGrid);
    }

    public static void FixLabelWidth(UILabel label, int maxWidth, int buffer = 0, bool calcSpacing = true)
    {
        // Width is the spacing between characters of the longest line plus its measured width,
        // capped at maxWidth, with buffer added after the cap: 10 characters with spacingX 2 add
        // 18, a measured 100 gives 118, a maxWidth of 110 caps it and buffer 4 gives 114.
        string maxString = GetMaxLineString(label.text);
        // 租行換行用\n
        int tempWidth = (calcSpacing ? (((maxString.Length - 1) * label.spacingX)) : 0) + (int)(TextFileTool.ins.GetTextWidth(label.trueTypeFont, label.fontSize, maxString));
        // 初始化int buffer，把框框撐開
        label.width = buffer + (tempWidth > maxWidth ? maxWidth : tempWidth);
    }
    /// <summary>得到最長的一行</summary>
    public static string GetMaxLineString(string textInfo)
    {
        string[] lines = textInfo.Split('\n');
        string longestLine = "";
        for (int i = 0, count = lines.Length; i < count; i++)
        {
            // The first of several equally long lines is kept; a line ending in "\r" counts that
            // character.
            if (longestLine.Length < lines[i].Length)
                longestLine = lines[i];
        }
        return longestLine;
    }
    /// <summary>尋找有char char char char 的最後一個char char </summary>
    public static string GetLastCharString(string checkString, char checkChar)
    {
        if (string.IsNullOrEmpty(checkString))
            return "";
        // Text after the last occurrence of checkChar; text without it comes back whole, and text
        // ending with it gives an empty string.
        string[] subChecks = checkString.Split(checkChar);
        if (subChecks.Length > 0)
            return subChecks[subChecks.Length - 1];
        else
            return "";
    }
    /// <summary>尋找有char char char char 的第一個char 與 char</summary>
    public static string GetBetweenString(string checkString, char checkChar1, char checkChar2)
    {
        // A missing first char gives -1 + 1 = 0, so the text starts at the beginning. The second
        // char is searched only after the first; a missing one ends one before the last character.
        int index1 = checkString.IndexOf(checkChar1) + 1;
        // Example: "a[bc]d" with '[' and ']' gives start 2 and end 4, so "bc".
        int index2 = checkString.IndexOf(checkChar2, index1);
        if (index1 < 0)
            index1 = 0;
        if (index2 < 0)
            index2 = checkString.Length - 1;
        return checkString.Substring(index1, (index2 - index1));
    }
    /// <summary>尋找有string string string string 的第一個string 與 string</summary>
    public static string GetBetweenString(string checkString, string checkString1, string checkString2)
    {
        // The second marker is searched only after the end of the first. A missing first marker
        // starts the text at the beginning.
        int index1 = checkString.IndexOf(checkString1);
        index1 = index1 < 0 ? 0 : index1 + checkString1.Length;
        // Example: "key=<v>;" with "=<" and ">" starts after the first marker at 5, finds ">" at 6
        // and gives "v".
        int index2 = checkString.IndexOf(checkString2, index1);
        if (index2 < 0)
            index2 = checkString.Length - 1;
        return checkString.Substring(index1, (index2 - index1));
    }
    /// <summary>以[key = object(或string...等可轉乘string的物件)]格式產生紀錄字串</summary>
    public static string GetLogValueFormat(params object[] logValues)
    {
        string finalLogString = "";
        int loop = logValues.Length;
        // Values are read as key, value pairs; an odd last value is dropped. ("a", 1, "b", null)
        // gives "[a = 1][b = NULL_VALUE]".
        if (loop % 2 != 0)
            loop -= 1;
        for (int i = 0; i < loop; i++)
        {
            if (i % 2 == 0)
                finalLogString = CombineString(finalLogString, "[", logValues[i] == null ? "NULL_KEY" : logValues[i].ToString(), " = ");
            else
                finalLogString = CombineString(finalLogString, logValues[i] == null ? "NULL_VALUE" : logValues[i].ToString(), "]");
        }
        return finalLogString;
    }
    /// <summary>旗標(測試用)</summary>
    public static string GetTestFlagString()
    {
        return "-----------------------Flag----------------------------------------------Flag-----------------------";
    }
    /// <summary>旗標(測試用)</summary>
    public static string GetTestFlagString(object showInfo)
    {
        return "-----------------------Flag----------------------- " + showInfo.ToString() + " -----------------------Flag-----------------------";
    }
    /// <summary>旗標(測試用)</summary>
    public static string GetShortFlagString(object showInfo)
    {
        return "----------------------- " + showInfo.ToString() + " -----------------------";
    }
    /// <summary>陣列讀取正確表示訊息</summary>
    public static string GetArrayLogValueFormat(string[] logValue)
    {
        if (logValue == null)
            return "Array = Null";

        var length = logValue.Length;

        // A header with the count, then one "[index = value]" line per entry; null entries print
        // as empty.
        var message = "列舉數量 : " + length + " ↓\n";
        for (int i = 0; i < length; i++)
        {
            message += "[" + i + " = " + (logValue[i] == null ? "" : logValue[i]) + "]\n";
        }
        return message;
    }
    /// <summary>陣列讀取正確表示訊息</summary>
    public static string GetArrayLogValueFormat(int[] logValue)
    {
        if (logValue == null)
            return "Array = Null";

        var length = logValue.Length;

        var message = "列舉數量 : " + length + " ↓\n";
        for (int i = 0; i < length; i++)
        {
            message += "[" + i + " = " + logValue[i] + "]\n";
        }
        return message;
    }
    /// <summary>陣列讀取正確表示訊息</summary>
    public static string GetArrayLogValueFormat(float[] logValue)
    {
        if (logValue == null)
            return "Array = Null";

        var length = logValue.Length;

        var message = "列舉數量 : " + length + " ↓\n";
        for (int i = 0; i < length; i++)
        {
            message += "[" + i + " = " + logValue[i] + "]\n";
        }
        return message;
    }
    /// <summary>陣列讀取正確表示訊息</summary>
    public static string GetArrayLogValueFormat(bool[] logValue)
    {
        if (logValue == null)
            return "Array = Null";

        var length = logValue.Length;

        var message = "列舉數量 : " + length + " ↓\n";
        for (int i = 0; i < length; i++)
        {
            message += "[" + i + " = " + logValue[i] + "]\n";
        }
        return message;
    }
    /// <summary>陣列讀取正確表示訊息</summary>
    public static string GetArrayLogValueFormat(GameObject[] logValue)
    {
        if (logValue == null)
            return "Array = Null";

        var length = logValue.Length;

        var message = "列舉數量 : " + length + " ↓\n";
        for (int i = 0; i < length; i++)
        {
            message += "[" + i + " = " + (logValue[i] == null ? "" : logValue[i].ToString()) + "]\n";
        }
        return message;
    }
    /// <summary>陣列讀取正確表示訊息</summary>
    public static string GetArrayLogValueFormat(Transform[] logValue)
    {
        if (logValue == null)
            return "Array = Null";

        var length = logValue.Length;

        var message = "列舉數量 : " + length + " ↓\n";
        for (int i = 0; i < length; i++)
        {
            message += "[" + i + " = " + (logValue[i] == null ? "" : logValue[i].ToString()) + "]\n";
        }
        return message;
    }
    /// <summary>記錄並回傳Transform</summary>
    public static TransformData RecordTransformData(Transform target)
    {
        if (target != null)
        {
            // Uses the Transform's instance id as the key, so each Transform has one saved slot
            // through these overloads.
            return RecordTransformData(target.GetInstanceID(), target);
        }
        return null;
    }
    /// <summary>記錄並回傳Transform</summary>
    public static TransformData RecordTransformData(int index, Transform target)
    {
        if (target != null)
        {
            // An existing entry is updated in place through SetData rather than replaced, so a
            // TransformData returned earlier is the same object that changes.
            if (TransformData.ContainsKey(index))
                TransformData[index].SetData(target);
            else
                TransformData.Add(index, new TransformData(target));
            return TransformData[index];
        }
        return null;
    }
    /// <summary>得到已記錄的Transform(不存在則為null)</summary>
    public static TransformData GetRecordedTransformData(Transform target)
    {
        if (target != null)
        {
            return GetRecordedTransformData(target.GetInstanceID());
        }
        return null;
    }
    /// <summary>得到指定Index已記錄的Transform(不存在則為null)</summary>
    public static TransformData GetRecordedTransformData(int index)
    {
        // Returns null for an index never recorded or already cleared.
        if (TransformData.ContainsKey(index))
            return TransformData[index];
        return null;
    }
    /// <summary>將已記錄的Transform套用到目標</summary>
    public static void MatchTransformData(Transform target, TransformData data)
    {
        // data must not be null.
        data.MatchData(target, true);
    }
    /// <summary>將已記錄的Transform套用到目標</summary>
    public static void MatchLastTransformData(Transform target)
    {
        if (target != null)
        {
            // A Transform never recorded is logged rather than thrown.
            int index = target.GetInstanceID();
            if (TransformData.ContainsKey(index))
            {
                TransformData[index].MatchData(target, true);
            }
            else
            {
                Debug.LogError("No TransformData : " + target);
            }
        }
    }
    /// <summary>將已記錄的Transform套用到目標</summary>
    public static void MatchTransformData(int index, Transform target)
    {
        if (target != null)
        {
            if (TransformData.ContainsKey(index))
            {
                TransformData[index].MatchData(target, true);
            }
            else
            {
                Debug.LogError("No TransformData : " + index);
            }
        }
    }
    /// <summary>清除已紀錄的Transform</summary>
    public static void ClearTransformData(Transform target)
    {
        if (target != null)
        {
            ClearTransformData(target.GetInstanceID());
        }
    }
    /// <summary>清除已紀錄的Transform</summary>
    public static void ClearTransformData(int index)
    {
        if (TransformData.ContainsKey(index))
        {
            // The entry's Clear runs before it is removed.
            TransformData[index].Clear();
            TransformData[index] = null;
            TransformData.Remove(index);
        }
    }
    /// <summary>清除已紀錄的Transform</summary>
    public static void ClearAllTransformData()
    {
        // Clears every entry and empties the shared dictionary.
        ClearS2CIFDictionary<int, TransformData>(ref TransformData);
    }

    /// <summary>設定物件的Transform重置值</summary>
    public static void InitGameObjectTransform(GameObject target)
    {
        InitGameObjectTransform(target.transform);
    }
    /// <summary>設定物件的Transform重置值</summary>
    public static void InitGameObjectTransform(Transform target)
    {
        SetTransform(target,
                                            Vector3.zero,//位置
                                            Vector3.zero,//角度
                                            Vector3.one);//縮放
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(GameObject target,
                                                                            Vector3 position,//位置
                                                                            Vector3 rotation,//角度
                                                                            Vector3 scale)   //縮放
    {
        if (target)
        {
            SetTransform(target.transform, position, rotation, scale);
        }
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(Transform target,
                                                                            Vector3 position,//位置
                                                                            Vector3 rotation,//角度
                                                                            Vector3 scale)   //縮放
    {
        // All three values are local, relative to the current parent; rotation is Euler angles in
        // degrees.
        target.localPosition = position;
        target.localEulerAngles = rotation;
        target.localScale = scale;
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(GameObject target,
                                                                            Transform parent,       //父物件
                                                                            Vector3 position,//位置
                                                                            Vector3 rotation,//角度
                                                                            Vector3 scale,   //縮放
                                                                            bool matchLayer = true)
    {
        if (target)
        {
            SetTransform(target.transform, parent, position, rotation, scale, matchLayer);
        }
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(Transform target,
                                                                            Transform parent,       //父物件
                                                                            Vector3 position,//位置
                                                                            Vector3 rotation,//角度
                                                                            Vector3 scale,   //縮放
                                                                            bool matchLayer = true)
    {
        // Parenting comes first because the local values set next are measured from the new
        // parent. A null parent moves the object to the scene root.
        target.parent = parent;
        SetTransform(target,
                                 position,
                                 rotation,
                                 scale);
        // matchLayer copies the parent's layer to the whole hierarchy through SetLayer; with a
        // null parent nothing changes.
        if (matchLayer)
            MatchParentLayer(target, parent);
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(GameObject target,
                                                                            Transform parent,       //父物件
                                                                            float posValue,//位置
                                                                            float rotValue,//角度
                                                                            float scaleValue,     //縮放
                                                                            bool matchLayer = true)
    {
        if (target)
        {
            SetTransform(target.transform, parent, posValue, rotValue, scaleValue, matchLayer);
        }
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(Transform target,
                                           Transform parent,       //父物件
                                           float posValue,//位置
                                           float rotValue,//角度
                                           float scaleValue,     //縮放
                                           bool matchLayer = true)
    {
        target.parent = parent;
        // The single values fill all three axes: posValue 1 gives local position (1, 1, 1).
        SetTransform(target.transform,
                                 Vector3.one * posValue,
                                 Vector3.one * rotValue,
                                 Vector3.one * scaleValue);
        if (matchLayer)
            MatchParentLayer(target, parent);
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(GameObject target,
                                                                        Transform parent,       //父物件
                                                                        bool matchLayer = true)
    {
        if (target)
            SetTransform(target.transform, parent, matchLayer);
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(Transform target,
                                                                        Transform parent,       //父物件
                                                                        bool matchLayer = true)
    {
        target.parent = parent;
        SetTransform(target,
                                 Vector3.zero,
                                 Vector3.zero,
                                 Vector3.one);
        if (matchLayer)
            MatchParentLayer(target, parent);
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(GameObject target, ObjTransformInfo transInfo, bool matchLayer = true)
    {
        SetTransform(target.transform, transInfo, matchLayer);
    }
    /// <summary>設定物件的Transform</summary>
    public static void SetTransform(Transform target, ObjTransformInfo transInfo, bool matchLayer = true)
    {
        target.parent = transInfo.Parent;
        SetTransform(target,
                                 transInfo.Pos,
                                 transInfo.Rot,
                                 transInfo.Scale);
        if (matchLayer)
            MatchParentLayer(target, transInfo.Parent);
    }
    /// <summary>比對物件的世界座標</summary>
    public static void MatchTargetWorldTransform(GameObject target, GameObject matchTarget, bool matchPos = true, bool matchRot = true)
    {
        MatchTargetWorldTransform(target.transform, matchTarget.transform, matchPos, matchRot);
    }
    /// <summary>比對物件的世界座標</summary>
    public static void MatchTargetWorldTransform(Transform target, Transform matchTarget, bool matchPos = true, bool matchRot = true)
    {
        // World-space copy of position and rotation; scale is not touched.
        if (matchPos)
            target.position = matchTarget.position;
        if (matchRot)
            target.rotation = matchTarget.rotation;
    }
    /// <summary>關聯父物件Layer層遊戲Layer層</summary>
    public static void MatchParentLayer(Transform target, Transform parent)
    {
        if (parent != null)
            SetLayer(target.gameObject, parent.gameObject.layer);
    }
    /// <summary>關聯父物件Layer層遊戲Layer層</summary>
    public static void MatchParentLayer(GameObject target, Transform parent)
    {
        if (parent != null)
            SetLayer(target, parent.gameObject.layer);
    }
    /// <summary>Scale恢復為1</summary>
    public static void ResetTransformToDefault(GameObject target)
    {
        ResetTransformToDefault(target.transform);
    }
    /// <summary>Scale恢復為1</summary>
    public static void ResetTransformToDefault(Transform target)
    {
        SetTransform(target, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>若無該名稱物件會回傳新物件</summary>
    public static Transform GetFindChildObject(GameObject parent, string childName)
    {
        return GetFindChildObject(parent.transform, childName);
    }
    /// <summary>若無該名稱物件會回傳新物件</summary>
    public static Transform GetFindChildObject(Transform parent, string childName)
    {
        // Transform.Find looks at direct children or a slash path such as "a/b"; a created child
        // is empty and sits at the local origin.
        Transform child = parent.Find(childName);
        if (child == null)
            child = GenerateObject(childName, parent).transform;
        return child;
    }
    /// <summary>尋找物件下所有的子物件</summary>
    public static Transform FindChildObject(Transform parent, string childName)
    {
        // Searches the root and every descendant, inactive ones included, and returns the first in
        // hierarchy order.
        Transform[] trans = parent.GetComponentsInChildren<Transform>(true);
        for (int i = 0, count = trans.Length; i < count; i++)
        {
            if (trans[i].name == childName)
                return trans[i];
        }
        return null;
    }
    /// <summary>
    /// 產生物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(UnityEngine.Object generateTarget)
    {
        return GenerateObject(generateTarget, null, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(UnityEngine.Object generateTarget, Transform parent)
    {
        return GenerateObject(generateTarget, parent, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="posValue"></param>
    /// <param name="rotValue"></param>
    /// <param name="scaleValue"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(UnityEngine.Object generateTarget, Transform parent, float posValue, float rotValue, float scaleValue)
    {
        return GenerateObject(generateTarget, parent, Vector3.one * posValue, Vector3.one * rotValue, Vector3.one * scaleValue);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="objectName"></param>
    /// <param name="posValue"></param>
    /// <param name="rotValue"></param>
    /// <param name="scaleValue"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(UnityEngine.Object generateTarget, Transform parent, string objectName, float posValue, float rotValue, float scaleValue)
    {
        return GenerateObject(generateTarget, parent, objectName, Vector3.one * posValue, Vector3.one * rotValue, Vector3.one * scaleValue);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static T GenerateObject<T>(UnityEngine.Object generateTarget, Transform parent) where T : MonoBehaviour
    {
        return GenerateObject<T>(generateTarget, parent, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static T GenerateObject<T>(UnityEngine.Object generateTarget, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale) where T : MonoBehaviour
    {
        if (generateTarget != null)
        {
            // Instantiate returns a copy of the same type as the original, so generateTarget must
            // be a GameObject; a component clone makes the as cast give null, SetTransform skip it
            // and GetComponent return null.
            GameObject tempObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
            SetTransform(tempObject, parent, position, rotation, scale, true);
            // GetComponent here adds T when the clone lacks it.
            return GetComponent<T>(tempObject);
        }
        else
            Debug.LogError("GenerateObject = null Error");
        return default(T);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(UnityEngine.Object generateTarget, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        if (generateTarget != null)
        {
            GameObject tempObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
            SetTransform(tempObject, parent, position, rotation, scale, true);
            return tempObject;
        }
        else
            Debug.LogError("GenerateObject = null Error");
        return null;
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static T GenerateObject<T>(UnityEngine.Object generateTarget, Transform parent, string objectName) where T : MonoBehaviour
    {
        return GenerateObject<T>(generateTarget, parent, objectName, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static T GenerateObject<T>(UnityEngine.Object generateTarget, Transform parent, string objectName, Vector3 position, Vector3 rotation, Vector3 scale) where T : MonoBehaviour
    {
        if (generateTarget != null)
        {
            GameObject tempObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
            SetTransform(tempObject, parent, position, rotation, scale, true);
            // The name is set after placement; otherwise the clone keeps Unity's "(Clone)" suffix.
            tempObject.name = objectName;
            return GetComponent<T>(tempObject);
        }
        else
            Debug.LogError("GenerateObject = null Error");
        return default(T);
    }
    /// <summary>
    /// 產出物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(UnityEngine.Object generateTarget, Transform parent, string objectName, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        if (generateTarget != null)
        {
            GameObject tempObject = UnityEngine.Object.Instantiate(generateTarget) as GameObject;
            SetTransform(tempObject, parent, position, rotation, scale, true);
            tempObject.name = objectName;
            return tempObject;
        }
        else
            Debug.LogError("GenerateObject = null Error");
        return null;
    }
    /// <summary>
    /// 產出指定名稱物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(string objectName, Transform parent)
    {
        return GenerateObject(objectName, parent, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>
    /// 產出指定名稱物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static GameObject GenerateObject(string objectName, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        // A new empty GameObject has only a Transform; it appears at the scene root until
        // SetTransform parents it.
        GameObject tempObject = new GameObject(objectName);
        SetTransform(tempObject, parent, position, rotation, scale, true);
        return tempObject;
    }
    /// <summary>
    /// 產出指定名稱物件
    /// </summary>
    /// <param name="generateTarget"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static T GenerateObject<T>(string objectName, Transform parent) where T : MonoBehaviour
    {
        return GenerateObject<T>(objectName, parent, Vector3.zero, Vector3.zero, Vector3.one);
    }
    /// <summary>
    /// 產出指定名稱物件
    /// </summary>
    /// <param name="objectName"></param>
    /// <param name="parent"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static T GenerateObject<T>(string objectName, Transform parent, Vector3 position, Vector3 rotation, Vector3 scale) where T : MonoBehaviour
    {
        GameObject tempObject = new GameObject(objectName);
        SetTransform(tempObject, parent, position, rotation, scale, true);
        return GetComponent<T>(tempObject);
    }
    /// <summary>
    /// 將Target座標對齊AlignTarget，如果需要反轉例如物件45度，則可以勾選alignRotation
    /// </summary>
    public static void AlignObject(GameObject target, GameObject alignTarget, bool alignRotation = false, bool alignScale = false)
    {
        AlignObject(target.transform, alignTarget.transform, alignRotation, alignScale);
    }
    /// <summary>
    /// 將Target座標對齊AlignTarget，如果需要反轉例如物件45度，則可以勾選alignRotation
    /// </summary>
    public static void AlignObject(Transform target, Transform alignTarget, bool alignRotation = false, bool alignScale = false)
    {
        // Position and rotation are copied in world space, scale as the local scale.
        target.transform.position = alignTarget.position;
        if (alignRotation)
            target.transform.eulerAngles = alignTarget.eulerAngles;
        if (alignScale)
            target.transform.localScale = alignTarget.localScale;
    }

    /// <summary>
    /// 得到遊戲場景下特定實例
    /// </summary>
    public static T GetInstance<T>(bool autoGenerateNew = true) where T : Component
    {
        return GetInstance<T>(typeof(T).Name, true, autoGenerateNew);
    }
    /// <summary>
    /// 得到遊戲場景下特定實例
    /// </summary>
    public static T GetInstance<T>(string AddToSceneObjectName, bool autoGenerateNew) where T : Component
    {
        return GetInstance<T>(AddToSceneObjectName, true, autoGenerateNew);
    }

    /// <summary>
    /// 得到遊戲場景下特定實例
    /// </summary>
    public static T GetInstance<T>(string AddToSceneObjectName, bool SortScript, bool autoGenerateNew) where T : Component
    {
        // FindObjectOfType sees only active objects. When none is found and autoGenerateNew is set
        // during play, the component goes on an object with the given name, reused if
        // GameObject.Find finds one or created otherwise; outside play mode the result stays null.
        T obj = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
        if (obj == null)
        {
            GameObject newInstance = GameObject.Find(AddToSceneObjectName);
            if (autoGenerateNew && Application.isPlaying)
            {
                if (newInstance == null)
                {
                    newInstance = new GameObject(AddToSceneObjectName);
                }
                obj = newInstance.AddComponent<T>();

                // SortScript files the holder under an "InstanceCode" object, which FindGameObject
                // creates at the root when missing.
                if (SortScript)
                    newInstance.transform.parent = FindGameObject("InstanceCode").transform;
            }
        }
        return obj;
    }
    /// <summary>
    /// 尋找遊戲物件並回傳第一個尋找結果
    /// </summary>
    /// <returns></returns>
    public static GameObject FindGameObject(string FindTargetName)
    {
        // GameObject.Find only sees active objects; when none matches, a new object is made at the
        // origin with identity rotation and unit scale.
        GameObject result = GameObject.Find(FindTargetName);
        if (result == null)
        {
            result = new GameObject(FindTargetName);
            InitGameObjectTransform(result);
        }
        return result;
    }
    /// <summary>
    /// 讓List<UnityEngine.Transform>都進行setActive
    /// </summary>
    public static void SetObjectsActive(bool active, params Transform[] objects)
    {
        if (objects == null)
            return;
        for (int i = 0, count = objects.Length; i < count; i++)
        {
            // Unity's bool conversion skips null and destroyed entries.
            if (objects[i])
                objects[i].gameObject.SetActive(active);
        }
    }
    /// <summary>
    /// 讓List<UnityEngine.Transform>都進行setActive
    /// </summary>
    public static void SetObjectsActive(bool active, params GameObject[] objects)
    {
        if (objects == null)
            return;
        for (int i = 0, count = objects.Length; i < count; i++)
        {
            if (objects[i])
                objects[i].SetActive(active);
        }
    }
    /// <summary>
    /// 讓List<UnityEngine.Transform>都進行setActive
    /// </summary>
    public static void SetObjectsActive(bool active, List<Transform> objects)
    {
        if (objects == null)
            return;
        for (int i = 0, count = objects.Count; i < count; i++)
        {
            if (objects[i])
                objects[i].gameObject.SetActive(active);
        }
    }
    /// <summary>
    /// 讓List<GameObject>都進行setActive
    /// </summary>
    public static void SetObjectsActive(bool active, List<GameObject> objects)
    {
        if (objects == null)
            return;
        for (int i = 0, count = objects.Count; i < count; i++)
        {
            if (objects[i])
                objects[i].SetActive(active);
        }
    }
    /// <summary>
    /// 讓List<UnityEngine.Transform>都進行setActive
    /// </summary>
    public static void SetObjectsActive<T>(bool active, List<T> objects) where T : MonoBehaviour
    {
        if (objects == null)
            return;
        for (int i = 0, count = objects.Count; i < count; i++)
        {
            if (objects[i])
                objects[i].gameObject.SetActive(active);
        }
    }
    /// <summary>若script為null則從目標取得component(沒有則建立)</summary>
    public static void CheckComponent<T>(ref T script, GameObject targetObject) where T : Component
    {
        if (script == null)
            script = GetComponent<T>(targetObject);
    }
    /// <summary>確認是否有此Component</summary>
    public static bool CheckHasComponent<T>(Transform targetObject) where T : Component
    {
        return targetObject != null && targetObject.GetComponent<T>() != null;
    }
    /// <summary>確認是否有此Component</summary>
    public static bool CheckHasComponent<T>(GameObject targetObject) where T : Component
    {
        return targetObject != null && targetObject.GetComponent<T>() != null;
    }
    public static T GetGameObjectComponent<T>(string GameObjectName) where T : Component
    {
        GameObject tempInstance = GameObject.Find(GameObjectName);
        if (tempInstance)
            return tempInstance.GetComponent<T>();
        else
            return default(T);
    }
    /// <summary>設定component，若原本有則移除後再建立(將script space 重置)</summary>
    public static T SetupComponent<T>(GameObject targetObject) where T : Component
    {
        T script = targetObject.GetComponent<T>();
        // Destroy is deferred to the end of the frame, so the old and new components both exist
        // until then.
        if (script)
            UnityEngine.Object.Destroy(script);
        script = targetObject.AddComponent<T>();
        return script;
    }
    /// <summary>移除component</summary>
    public static void RemoveComponent<T>(this GameObject targetObject) where T : Component
    {
        T script = targetObject.GetComponent<T>();
        if (script)
            UnityEngine.Object.Destroy(script);
    }
    /// <summary>移除component</summary>
    public static void RemoveComponent(GameObject targetObject, params string[] componentNames)
    {
        if (componentNames != null)
        {
            for (int i = 0, count = componentNames.Length; i < count; i++)
            {
                if (!string.IsNullOrEmpty(componentNames[i]))
                {
                    // Components are found by type name and removed with DestroyImmediate, at
                    // once, unlike the generic RemoveComponent, which uses Destroy.
                    Component script = targetObject.GetComponent(componentNames[i]);
                    if (script != null)
                        UnityEngine.Object.DestroyImmediate(script);
                }
            }
        }
    }
    /// <summary>若沒有target則會回傳null，有則回傳該component，若沒有該component則會自動創建再回傳</summary>
    public static T GetComponent<T>(GameObject targetObject) where T : Component
    {
        if (targetObject == null)
            return default(T);
        T script = targetObject.GetComponent<T>();
        if (script)
            return script;
        script = targetObject.AddComponent<T>();

        return script;
    }
    /// <summary>回傳所有子物件</summary>
    public static T[] GetComponentsArrayInChildren<T>(Transform root, bool includeInactive = true) where T : Component
    {
        return root.GetComponentsInChildren<T>(includeInactive);
    }
    /// <summary>得到一個Component的List(主要為加速速度用)</summary>
    public static List<T> GetComponentsListInChildren<T>(Transform root, bool includeInactive = true) where T : Component
    {
        List<T> list = new List<T>();
        // Includes the root's own components and inactive ones; duplicates are dropped.
        AddArrayToList<T>(root.GetComponentsInChildren<T>(includeInactive), ref list, true);
        return list;
    }
    /// <summary>得到一個Component的List(主要為加速速度用)</summary>
    public static List<T> GetFirstDepthComponentsListInChildren<T>(Transform root, bool includeInactive = true) where T : Component
    {
        List<T> list = new List<T>();
        T[] all = root.GetComponentsInChildren<T>(includeInactive);
        for (int i = 0, count = all.Length; i < count; i++)
        {
            // Keeps only components on direct children: the root's own and deeper ones fail the
            // parent test.
            if (all[i] != null && all[i].transform.parent == root && !list.Contains(all[i]))
            {
                list.Add(all[i]);
            }
        }
        return list;
    }
    /// <summary>取得子物件中第一個該Component</summary>
    public static T GetComponentInChildren<T>(GameObject rootObj) where T : Component
    {
        return GetComponentInChildren<T>(rootObj.transform);
    }
    /// <summary>取得子物件中第一個該Component</summary>
    public static T GetComponentInChildren<T>(Transform root) where T : Component
    {
        // Includes inactive objects and the root itself; the first non-null entry in hierarchy
        // order is returned.
        T[] components = root.GetComponentsInChildren<T>(true);
        if (components != null)
        {
            for (int i = 0, count = components.Length; i < count; i++)
            {
                if (components[i] != null)
                {
                    return components[i];
                }
            }
        }
        return default(T);
    }
    /// <summary>使用路徑字串尋找指定Component</summary>
    public static T GetComponentInChildren<T>(GameObject targetObject, string childName) where T : Component
    {
        // childName is a path relative to targetObject, searched through Transform.Find; no child
        // gives null and no component gives null too.
        Transform child = targetObject.transform.Find(childName);
        if (child == null)
            return default(T);
        return child.gameObject.GetComponent<T>();
    }

    /// <summary>若沒有target則會回傳null，有則回傳該child component，若沒有該component則會自動創建再回傳</summary>
    public static T GetChildSetupComponent<T>(GameObject targetObject, string childName) where T : Component
    {
        Transform child = targetObject.transform.Find(childName);
        if (child == null)
            return default(T);
        T script = child.gameObject.GetComponent<T>();
        if (!script)
            script = child.gameObject.AddComponent<T>();
        return script;
    }

    /// <summary>若沒有該物件則會回傳null，有則回傳該物件的component</summary>
    public static T FindObjectComponent<T>(string objectName) where T : Component
    {
        GameObject child = GameObject.Find(objectName);
        if (child == null)
            return default(T);
        return child.GetComponent<T>();

    }
    /// <summary>若沒有target則會回傳null，有則回傳該child component，若沒有該component則會自動創建再回傳</summary>
    public static T FindObjectSetupComponent<T>(string objectName) where T : Component
    {
        GameObject child = GameObject.Find(objectName);
        if (child == null)
            return default(T);
        T script = child.GetComponent<T>();

        if (!script)
            script = child.AddComponent<T>();
        return script;
    }
    public static T FindComponent<T>(string newName) where T : Component
    {
        // Searches active objects for T; when none exists, the component goes on the named object,
        // which is created at the root if GameObject.Find misses it.
        T instance = UnityEngine.Object.FindObjectOfType<T>();
        if (instance == null)
        {
            GameObject tempInstance = GameObject.Find(newName);
            if (tempInstance == null)
            {
                tempInstance = new GameObject(newName);
            }
            instance = GetComponent<T>(tempInstance);
        }

        return instance;
    }

    //首字大寫
    public static string GetFirstCharUpper(string Value)
    {
        // Upper-cases with the current culture; an empty string throws at Value[0].
        return Value[0].ToString().ToUpper() + Value.Substring(1, Value.Length - 1);
    }

    /// <summary>得到目前動畫撥放時間(沒有則回傳0)</summary>
    public static float GetCurrentPlayingAnimationTime(Animation ani)
    {
        AnimationState clip = GetCurrentPlayingAnimation(ani);
        if (clip != null)
            return clip.time;
        else
            return 0;
    }
    /// <summary>得到目前動畫名稱(沒有則回傳null)</summary>
    public static string GetCurrentPlayingAnimationName(Animation ani)
    {
        string currentPlayingClip = null;

        if (ani != null)
        {
            // When several states are playing, as during a cross-fade, the last one enumerated
            // wins.
            foreach (AnimationState clip in ani)
            {
                if (ani.IsPlaying(clip.name))
                {
                    currentPlayingClip = clip.name;
                }
            }
        }

        return currentPlayingClip;
    }
    /// <summary>得到動畫物件(沒有則回傳null)</summary>
    public static AnimationState GetCurrentPlayingAnimation(Animation ani)
    {
        AnimationState currentPlayingClip = null;

        if (ani != null)
        {
            foreach (AnimationState clip in ani)
            {
                if (ani.IsPlaying(clip.name))
                {
                    currentPlayingClip = clip;
                }
            }
        }

        return currentPlayingClip;
    }
    public static List<string> GetAnimationNameList(GameObject target)
    {
        return GetAnimationNameList(target.GetComponent<Animation>());
    }
    public static List<string> GetAnimationNameList(Animation ani)
    {
        List<string> result = new List<string>();
        if (ani != null)
        {
            foreach (AnimationState clip in ani)
            {
                result.Add(clip.name);
            }
        }

        return result;
    }
    public static float GetAnimationClipLength(GameObject target, string clipName)
    {
        return GetAnimationClipLength(target.GetComponent<Animation>(), clipName);
    }
    /// <summary>得到animationClip的秒數(會依照播放速度換算)，若失敗則會回傳負值</summary>
    public static float GetAnimationClipLength(Animation ani, string clipName)
    {
        if (ani != null && !string.IsNullOrEmpty(clipName))
        {
            // A state with speed 2 turns a 3 second clip into 1.5 seconds; without a state the raw
            // clip length is used, and speed 0 gives infinity.
            AnimationState currentPlayingClip = ani[clipName];
            AnimationClip clip = ani.GetClip(clipName);
            if (clip != null)
            {
                if (currentPlayingClip == null)
                    return clip.length;
                else
                    return clip.length / currentPlayingClip.speed;
            }
        }
        return -1f;
    }
    /// <summary>判斷該Clip是否為Loop撥放方式</summary>
    public static bool IsLoopTypeClip(Animation ani, string clipName)
    {
        if (ani != null && !string.IsNullOrEmpty(clipName))
        {
            AnimationClip clip = ani.GetClip(clipName);
            if (clip != null)
            {
                // True only for WrapMode.Loop; PingPong and other repeating modes give false.
                return clip.wrapMode == WrapMode.Loop;
            }
        }
        return false;
    }
    /// <summary>直接跳到Animation的最後一幀</summary>
    public static void PlayLastFrameAnimation(Animation ani, string clipName)
    {
        // Starting at the speed-adjusted length puts the clip on its last frame, and the done
        // delay becomes 0.
        PlayAnimation(ani, clipName, Method.GetAnimationClipLength(ani, clipName));
    }
    /// <summary>完成則呼叫callback</summary>
    public static string PlayAnimation(Animation ani, string clipName, System.Action doneCallBack = null)
    {
        return PlayAnimation(ani, clipName, 0, doneCallBack);
    }
    /// <summary>從哪一秒開始撥放</summary>
    public static string PlayAnimation(Animation ani, string clipName, float specificSec, System.Action doneCallBack = null)
    {
        if (ani != null)
        {
            AnimationState currentPlayingClip = ani[clipName];
            if (currentPlayingClip != null)
            {
                // Setting time before Play makes playback start specificSec seconds into the
                // state. A missing state skips playback.
                currentPlayingClip.time = specificSec;
                ani.Play(clipName);
            }
            // The done callback is scheduled through ExeMethod.DelayAction for the remaining
            // length, whether or not the state was found; the string returned is what DelayAction
            // returns, and "" only when ani is null.
            return ExeMethod.DelayAction(Method.GetAnimationClipLength(ani, clipName) - specificSec, () =>
            {
                if (doneCallBack != null)
                {
                    doneCallBack();
                }
            });
        }
        return "";
    }
    /// <summary>設定動畫撥放速度</summary>
    public static void SetAnimationClipSpeed(Animation ani, float toSpeed, params string[] clipNames)
    {
        if (ani != null && clipNames != null)
        {
            AnimationState clip = null;
            for (int i = 0, count = clipNames.Length; i < count; i++)
            {
                // Empty names and names with no state are skipped.
                if (!string.IsNullOrEmpty(clipNames[i]))
                {
                    clip = ani[clipNames[i]];
                    if (clip != null)
                        clip.speed = toSpeed;
                }
            }
        }
    }
    public static void SetupTestBehaviour(KeyCode HotKey, GameObject CallObject, string CallMethod)
    { }
    /// <summary>
    /// 遍歷一個陣列，將其中的空物件刪除，並重新產生一個新的陣列
    /// </summary>
    /// <param name="unsortedObjects"></param>
    /// <returns></returns>
    public static UnityEngine.Object[] DeleteArrayEmptyField(UnityEngine.Object[] unsortedObjects)
    {
        return DeleteListEmptyField(unsortedObjects).ToArray();
    }
    /// <summary>
    /// 遍歷一個陣列，將其中的空物件刪除，並重新產生一個新的陣列
    /// </summary>
    /// <param name="unsortedObjects"></param>
    /// <returns></returns>
    public static List<UnityEngine.Object> DeleteListEmptyField(List<UnityEngine.Object> unsortedObjects)
    {
        return DeleteListEmptyField(unsortedObjects.ToArray());
    }
    /// <summary>
    /// 遍歷一個陣列，將其中的空物件刪除，並重新產生一個新的陣列
    /// </summary>
    /// <param name="unsortedObjects"></param>
    /// <returns></returns>
    public static List<UnityEngine.Object> DeleteListEmptyField(UnityEngine.Object[] unsortedObjects)
    {
        // Unity's bool conversion drops both null and destroyed objects; the input is not changed.
        List<UnityEngine.Object> sortedObjects = new List<UnityEngine.Object>();
        for (int i = 0, count = unsortedObjects.Length; i < count; i++)
        {
            //增加一步判斷，如果是空就不加入List
            if (unsortedObjects[i])
                sortedObjects.Add(unsortedObjects[i]);
        }
        return sortedObjects;
    }
    /// <summary>
    /// 透過物件名稱順序遍歷一個陣列，並重新產生一個新的順序正確陣列
    /// </summary>
    /// <param name="unsortedObjects"></param>
    /// <returns></returns>
    public static UnityEngine.Object[] SortArrayByName(UnityEngine.Object[] unsortedObjects)
    {
        return SortListByName(unsortedObjects).ToArray();
    }
    /// <summary>
    /// 透過物件名稱順序遍歷一個陣列，並重新產生一個新的順序正確陣列
    /// </summary>
    /// <param name="unsortedObjects"></param>
    /// <returns></returns>
    public static List<UnityEngine.Object> SortListByName(List<UnityEngine.Object> unsortedObjects)
    {
        return SortListByName(unsortedObjects.ToArray());
    }
    /// <summary>
    /// 透過物件名稱順序遍歷一個陣列，並重新產生一個新的順序正確陣列
    /// </summary>
    /// <param name="unsortedObjects"></param>
    /// <returns></returns>
    public static List<UnityEngine.Object> SortListByName(UnityEngine.Object[] unsortedObjects)
    {
        // Insertion sort by name: each object goes before the first sorted entry whose name is
        // greater by culture-aware CompareTo, or at the end, so equal names keep their input
        // order.
        bool isInserted = false;
        List<UnityEngine.Object> sortedObjects = new List<UnityEngine.Object>();

        for (int i = 0, countUnsorted = unsortedObjects.Length; i < countUnsorted; i++)
        {
            isInserted = false;

            for (int j = 0, countSorted = sortedObjects.Count; j < countSorted; j++)
            {
                if (unsortedObjects[i] != null && sortedObjects[j] != null)//因為array可能中間不是連續的，例如用getIndex去設定陣列相對值
                {
                    if (unsortedObjects[i].name.CompareTo(sortedObjects[j].name) < 0)
                    {
                        sortedObjects.Insert(j, unsortedObjects[i]);
                        isInserted = true;
                        break;
                    }
                }
            }
            // A null object is never compared, so it is appended at the end of the list built so
            // far, and later objects can be inserted ahead of it.
            if (!isInserted)
            {
                sortedObjects.Add(unsortedObjects[i]);
            }
        }

        return sortedObjects;
    }
    /// <summary>
    /// Two-digit form of GetNumberIndexNameRule(currentIndex, maxIndex): 7 gives "07".
    /// </summary>
    public static string GetNumberIndexNameRule(int currentIndex) => GetNumberIndexNameRule(currentIndex, 99);
    /// <summary>
    /// 拿來組合編號名稱，傳入兩個數字，根據最大數字的位數，將當前的數字前面補0
    /// </summary>
    /// <param name="currentIndex">目前編號，若編號已超過最大編號則會直接回傳</param>
    /// <param name="maxIndex">最大編號</param>
    public static string GetNumberIndexNameRule(int currentIndex, int maxIndex)
    {
        //如果目前編號已超過最大編號就直接回傳
        if (maxIndex < currentIndex)
            return currentIndex.ToString();

        // Pads with zeros to the digit count of maxIndex: 7 with 120 gives "007", and 7 with 9
        // gives "7".
        int maxIndexLength = maxIndex.ToString().Length;
        int currentIndexLength = currentIndex.ToString().Length;
        string IndexZero = "";
        for (int i = 0, count = maxIndexLength - currentIndexLength; i < count; i++)
        {
            IndexZero += "0";
        }

        return IndexZero + currentIndex.ToString();
    }
    /// <summary>
    /// 拿來組合編號名稱，傳入兩個數字，根據最大數字的位數，將當前的數字前面補0
    /// </summary>
    /// <param name="currentIndex">目前編號，若編號已超過最大編號則會直接回傳</param>
    /// <param name="maxIndex">最大編號</param>
    /// <param name="pointCount">小數位數</param>
    public static string GetNumberIndexNameRule(float currentIndex, float maxIndex, int pointCount)
    {
        //如果目前編號已超過最大編號就直接回傳
        if (maxIndex < currentIndex)
            return currentIndex.ToString();

        // Padding uses the whole parts' digit counts and the decimals follow GetFloatString's
        // truncate-or-pad rule: 3.5 with max 100 and 2 places gives "003.50".
        int maxIndexLength = ((int)maxIndex).ToString().Length;
        int currentIndexLength = ((int)currentIndex).ToString().Length;
        string IndexZero = "";
        string finalValue = "";
        for (int i = 0, count = maxIndexLength - currentIndexLength; i < count; i++)
        {
            IndexZero += "0";
        }
        finalValue = currentIndex.ToString();
        if (pointCount > 0)
        {
            if (finalValue.Contains("."))
            {
                int valuepointcout = finalValue.Length - finalValue.IndexOf(".") - 1;

                if (valuepointcout > pointCount)
                {
                    finalValue = finalValue.Substring(0, finalValue.IndexOf(".") + pointCount + 1);
                }
                else
                {
                    if (valuepointcout < pointCount)
                    {
                        for (int i = 0, count = (pointCount - (finalValue.Length - finalValue.IndexOf(".") - 1)); i < count; i++)
                        {
                            finalValue = finalValue + "0";
                        }
                    }
                }
            }
            else
            {
                finalValue += ".";
                for (int i = 0; i < pointCount; i++)
                {
                    finalValue = finalValue + "0";
                }
            }
        }

        return IndexZero + finalValue;
    }
    /// <summary>
    /// 主要用來方便得到新命名的物件們
    /// </summary>
    /// <param name="btnName"></param>
    /// <returns></returns>
    public static int GetMyBtnNameIndex(string btnName)
    {
        // Reads the integer after the last underscore: "Btn_12" gives 12.
        return GetStringIndex(btnName, '_', true);
    }
    /// <summary>
    /// 主要用來方便得到新命名的物件們
    /// </summary>
    /// <param name="btnName"></param>
    /// <returns></returns>
    public static int GetStringIndex(string input, char splitChar, bool getAfter = true)
    {
        string IndexString = "";
        string[] btnNameSplit = input.Split(splitChar);
        // getAfter picks the last part, otherwise the second to last; "Item_3_x" with getAfter
        // false gives "3". A name without splitChar uses the whole name either way.
        if (getAfter)
            IndexString = btnNameSplit[btnNameSplit.Length - 1];
        else
        {
            if (btnNameSplit.Length <= 1)
                IndexString = btnNameSplit[btnNameSplit.Length - 1];
            else
                IndexString = btnNameSplit[btnNameSplit.Length - 2];
        }
        int index = -1;
        // int.TryParse writes 0 to its out value on failure, so unparseable text gives 0 rather
        // than the initial -1.
        int.TryParse(IndexString, out index);
        return index;
    }
    /// <summary>
    /// Store behind the Record, Get, Match and Clear transform methods, keyed by instance id or a
    /// caller-chosen index; entries stay for the whole session unless cleared.
    /// </summary>
    private static Dictionary<int, TransformData> TransformData = new Dictionary<int, TransformData>();
}
