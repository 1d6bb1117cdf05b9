/*
 * Checks Method's static helpers: text arithmetic, value parsing with fallbacks, date comparisons
 * and differences, number formats and small collection utilities. Each test calls the helpers
 * directly. The culture tests switch CurrentCulture to de-DE and restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// Text arithmetic and the value, date, format and collection helpers of Method.
public class MethodTests : StandInWorld
{
    [Fact]
    public void TextArithmeticKeepsPrecedenceParenthesesAndMinus()
    {
        // The expected value is computed by C# itself: 14 - 3.0 * 2 = 8, so division and
        // multiplication run left to right before the subtraction.
        Assert.Equal(14 - 6 / 2.0 * (1 + 1), Method.CalcMathResultFromString("14-6/2*(1+1)"));
    }

    /// <summary>
    /// "x" is read as multiplication (10/2x5 = 5*5 = 25). A minus straight after an operator
    /// negates what follows (6/-(1+2) = -2). Spaces are ignored. Letters, a trailing operator and
    /// empty text all give 0.
    /// </summary>
    [Theory]
    [InlineData("2+3*4", 14)]
    [InlineData("(2+3)*4", 20)]
    [InlineData("8/2/2", 2)]
    [InlineData("10/2x5", 25)]
    [InlineData("5-3-1", 1)]
    [InlineData("(1*2+3)", 5)]
    [InlineData("2*(3+4*(1+1))", 22)]
    [InlineData("(2)+3*2", 8)]
    [InlineData("-(1+2)", -3)]
    [InlineData("4-(1+2)", 1)]
    [InlineData("2*-3", -6)]
    [InlineData("6/-(1+2)", -2)]
    [InlineData("10 - 2 * 3", 4)]
    [InlineData("abc", 0)]
    [InlineData("1+", 0)]
    [InlineData("", 0)]
    public void CalcMathFollowsArithmeticAndGivesZeroForBadText(string text, double expected)
    {
        // Compared to six decimal places, since results are doubles.
        Assert.Equal(expected, Method.CalcMathResultFromString(text), 6);
    }

    [Fact]
    public void ParseValueHelpersReadTextAndFallBackOnBadText()
    {
        Assert.Equal(12, Method.ParseValueToInt("12"));
        Assert.Equal(0, Method.ParseValueToInt("twelve"));
        Assert.Equal(0, Method.ParseValueToInt(null));
        Assert.Equal(1.5f, Method.ParseValueToFloat("1.5"));
        Assert.True(Method.ParseValueToBool("true"));
        // Only "true" reads as true; "yes" gives false.
        Assert.False(Method.ParseValueToBool("yes"));
        // 300 is outside the byte range, so the result falls back to 0.
        Assert.Equal((byte)0, Method.ParseValueToByte("300"));
        // Extra components are ignored for a Vector2, but too few for a Vector3 give Vector3.zero.
        Assert.Equal(new Vector2(1, 2), Method.ParseValueToVector2("1,2,3"));
        Assert.Equal(new Vector3(1, 2, 3), Method.ParseValueToVector3("1, 2, 3"));
        Assert.Equal(Vector3.zero, Method.ParseValueToVector3("1,2"));
        // Three components leave alpha at 1. A component that fails to parse returns the given
        // default colour instead.
        Assert.Equal(new Color(1, 0, 0, 1), Method.ParseValueToColor(Color.white, "1,0,0"));
        Assert.Equal(Color.blue, Method.ParseValueToColor(Color.blue, "1,x,0"));
        Assert.Equal(new Color32(255, 0, 0, 128), Method.ParseValueToColor32(new Color32(0, 0, 0, 0), "255,0,0,128"));
        // The out overloads report success: "1.5" is not an int.
        Assert.False(Method.ParseValueToInt("1.5", out int i));
        Assert.True(Method.ParseValueToVector2("3,4", out Vector2 v) && v == new Vector2(3, 4));
        // A boxed long is converted to float, and a null entry reads as an empty string.
        Assert.Equal(7f, Method.ParseDicChildToFloat(new Dictionary<string, object> { { "a", 7L } }, "a"));
        Assert.Equal("", Method.ParseDicChildToString(new Dictionary<string, object> { { "a", null } }, "a"));
    }

    [Fact]
    public void FloatValuesParseTheSameOnACommaDecimalCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Float input must round-trip unchanged under the comma culture.
            Assert.Equal(1.5f, Method.ParseValueToFloat(1.5f));
            Assert.True(Method.ParseValueToFloat(3.75f, out float v) && v == 3.75f);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DatesCompareAndDiffAndBadTextFallsBackToNow()
    {
        var a = new DateTime(2020, 1, 1, 23, 59, 0);
        var b = new DateTime(2020, 1, 3, 5, 40, 30);
        Assert.Equal(-1, Math.Sign(Method.CompareDate(a, "2020-01-02")));
        // Only the calendar day counts: two minutes apart across midnight is a different date,
        // while 23:59 and 00:00 of the same day are not.
        Assert.True(Method.IsDifferentDate("2020-01-01 23:59", "2020-01-02 00:01"));
        Assert.False(Method.IsDifferentDate(a, "2020-01-01 00:00"));
        // b - a is 1 day 5 h 41 min 30 s. Whole units are counted and fractions dropped: 1 day, 29
        // hours, 1781 minutes, 106890 seconds.
        Assert.Equal(1, Method.GetDateTimeDiff(Method.TimeType.Day, b, a));
        Assert.Equal(29, Method.GetDateTimeDiff(Method.TimeType.Hour, a, b));
        Assert.Equal(29 * 60 + 41, Method.GetDateTimeDiff_Minutes(a, b));
        Assert.Equal((29 * 60 + 41) * 60 + 30, Method.GetDateTimeDiff_Seconds(b, a));
        Assert.Equal("2020-01-03 05:40:30", Method.GetDateTimeFormat(b));
        // 36 hours is 1.5 days, but 125 seconds gives 2 minutes, not 2.083.
        Assert.Equal(1.5f, Method.ConvertHourTimeToTargetTimeType(36, Method.TimeType.Day));
        Assert.Equal(2f, Method.ConvertSecondTimeToTargetTimeType(125, Method.TimeType.Minute));
        // Unparsable text falls back to the current time, checked within one minute.
        Assert.True((DateTime.Now - Method.ParseValueToDateTime("not a date")).Duration() < TimeSpan.FromMinutes(1));
        Assert.True((DateTime.Now - Method.GetDateTimeFromString("not a date")).Duration() < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void FormatAndCollectionHelpers()
    {
        // Decimals are shown only for a fraction and are cut, not rounded: 1234.567 becomes
        // "1,234.56".
        Assert.Equal("1,234.56", Method.GetMoneyFormat(1234.567));
        Assert.Equal("5", Method.GetMoneyFormat(5));
        Assert.Equal("12,345", Method.GetMoneyFormat(12345));
        // GetFloatString cuts to the given places and pads with zeros. GetUnitFloat(37, 10) goes
        // up to the next multiple, 40.
        Assert.Equal("1.23", Method.GetFloatString(1.239f, 2));
        Assert.Equal("1.500", Method.GetFloatString(1.5f, 3));
        Assert.Equal(1.23f, Method.GetRoundFloat(1.2345f));
        Assert.Equal(40f, Method.GetUnitFloat(37, 10));
        // Wraps into 0 to max inclusive, five values for max 4: 7 becomes 2 and -1 becomes 4.
        Assert.Equal(2, Method.LoopRange(7, 4));
        Assert.Equal(4, Method.LoopRange(-1, 4));
        Assert.Equal(3, Method.INTdivideINT_ReturnINT(5, 2, FloatRoundType.RoundUp));
        // A null item joins as empty text, a bad number parses as 0, and empty text gives null
        // rather than an empty list.
        Assert.Equal("a,,b", Method.ConvertListToString(",", new List<string> { "a", null, "b" }));
        Assert.Equal(new List<int> { 1, 0, 3 }, Method.SplitStringToIntList("1,x,3", ','));
        Assert.Null(Method.SplitStringToStringList("", ','));
        var seq = new[] { 1, 2, 3, 4 };
        // Moves the item at index 0 to index 2 and shifts the ones between down: 1,2,3,4 becomes
        // 2,3,1,4.
        Method.ChangeSequence(seq, 0, 2);
        Assert.Equal(new[] { 2, 3, 1, 4 }, seq);
        var arr = new[] { 3, 1, 2 };
        Method.AscIntArray(arr);
        Assert.Equal(new[] { 1, 2, 3 }, arr);
        Assert.Equal(Method.TimeType.Hour, Method.StringToEnum<Method.TimeType>("Hour"));
        Assert.Equal("cba", Method.ReverseString("abc"));
    }

    [Fact]
    public void MoneyFormatOfANegativeOneDigitValueHasNoLeadingZero()
    {
        Assert.Equal("-5.5", Method.GetMoneyFormat(-5.5));
        Assert.Equal("-0.5", Method.GetMoneyFormat(-0.5));
    }

    [Fact]
    public void MoneyFormatPastTheIntRangeKeepsItsValue()
    {
        // Past the int range, whole values keep their full value and print with ".00", unlike
        // in-range whole values such as 12345.
        Assert.Equal("-2,147,483,648.00", Method.GetMoneyFormat(-2147483648.0));
        Assert.Equal("3,000,000,000.00", Method.GetMoneyFormat(3000000000.0));
    }
}
