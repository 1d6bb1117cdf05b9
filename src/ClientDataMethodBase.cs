using System;
using System.Text;
using UnityEngine;

public class ClientDataMethodBase
{
	#region ＰＲＯＰＥＲＴＹ

	protected static string ExtensionName = ".sav";

	/// <summary>
	/// One buffer shared by all calls; CombineString clears it after each use, so calls must not
	/// overlap across threads.
	/// </summary>
	protected static StringBuilder StaticSB = null;

	#endregion

	#region ＰＲＯＴＥＣＴＥＤ　ＭＥＴＨＯＤ

	/// <summary>
	/// 混合字串
	/// </summary>
	/// <param name="values"></param>
	/// <returns></returns>
	protected static string CombineString(params object[] values)
	{
		if (StaticSB == null)
		{
			StaticSB = new StringBuilder();
		}

		for (int i = 0; i < values.Length; i++)
		{
			// Null entries are skipped rather than written as text.
			if (values[i] != null)
			{
				StaticSB.Append(values[i].ToString());
			}
		}

		string getString = StaticSB.ToString();
		StaticSB.Length = 0;

		return getString;
	}

	/// <summary>
	/// /取得對應本地路徑
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	protected static string GetLocalPath(string fileName)
	{
		string getPath = "";

		// Strips persistentDataPath and "/Download/" so a full path and a bare key map to the same
		// file: "SaveTest_1" becomes persistentDataPath + "/Download/SaveTest_1.sav".
		string getFilePath = fileName.Replace(Application.persistentDataPath, "").Replace("/Download/", "");
		getPath = CombineString(Application.persistentDataPath, "/Download/", getFilePath);

		return CombineString(getPath, ExtensionName);
	}

	/// <summary>
	/// 是否不同日期 (只有日期，忽略時間)
	/// </summary>
	/// <param name="dateTime1"></param>
	/// <param name="dateTime2"></param>
	/// <returns></returns>
	protected static bool IsDifferentDate(DateTime dateTime1, DateTime dateTime2)
	{
		// Time of day is dropped, so 23:59 and 00:01 of the next day count as different dates.
		dateTime1 = new DateTime(dateTime1.Year, dateTime1.Month, dateTime1.Day);
		dateTime2 = new DateTime(dateTime2.Year, dateTime2.Month, dateTime2.Day);

		return dateTime1 != dateTime2;
	}

	/// <summary>
	/// 取得日期格式字串(yyyy-MM-dd HH:mm:ss)
	/// </summary>
	/// <param name="dateTime"></param>
	/// <returns></returns>
	protected static string GetDateTimeFormat(DateTime dateTime)
	{
		// Stored stamps use this 24-hour pattern and are read back by GetDateTimeFromString.
		return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>
	/// 由日期字串 取得日期
	/// </summary>
	/// <param name="dateTimeString"></param>
	/// <returns></returns>
	protected static DateTime GetDateTimeFromString(string dateTimeString)
	{
		// A null string yields DateTime.MinValue; an unparsable one throws FormatException.
		return System.Convert.ToDateTime(dateTimeString);
	}

	/// <summary>
	/// 取得距離現在目前時間的差距
	/// </summary>
	/// <param name="dateTimeString">需要比較的時間點 (需用yyyy-MM-dd HH:mm:ss格式)</param>
	/// <returns></returns>
	protected static TimeSpan GetNowDateTimeDiff(string dateTimeString)
	{
		return GetNowDateTimeDiff(GetDateTimeFromString(dateTimeString));
	}

	/// <summary>
	/// 取得距離現在目前時間的差距
	/// </summary>
	/// <param name="dateTime">需要比較的時間點</param>
	/// <returns></returns>
	protected static TimeSpan GetNowDateTimeDiff(DateTime dateTime)
	{
		return GetDateTimeDiff(DateTime.Now, dateTime);
	}

	/// <summary>
	/// 取得時間差
	/// </summary>
	/// <param name="dateTime1"></param>
	/// <param name="dateTime2"></param>
	/// <returns></returns>
	protected static TimeSpan GetDateTimeDiff(DateTime dateTime1, DateTime dateTime2)
	{
		TimeSpan getNowSpan = new TimeSpan(dateTime1.Ticks);
		TimeSpan getPrefsSpan = new TimeSpan(dateTime2.Ticks);

		// Duration makes the result independent of argument order and never negative.
		return getNowSpan.Subtract(getPrefsSpan).Duration();
	}

	/// <summary>
	/// 取得距離現在目前時間的差距(單位天)
	/// </summary>
	/// <param name="dateTime">需要比較的時間點</param>
	/// <returns></returns>
	protected static int GetNowDateTimeDiff_Days(DateTime dateTime)
	{
		return GetDateTimeDiff_Days(DateTime.Now, dateTime);
	}

	/// <summary>
	/// 取得時間差(單位天)
	/// </summary>
	/// <param name="dateTime1">時間1</param>
	/// <param name="dateTime2">時間2</param>
	/// <returns></returns>
	protected static int GetDateTimeDiff_Days(DateTime dateTime1, DateTime dateTime2)
	{
		TimeSpan getNowSpan = GetDateTimeDiff(dateTime1, dateTime2);

		// Whole days only: 1 day 23 hours gives 1.
		return getNowSpan.Days;
	}

	/// <summary>
	/// 取得距離現在目前時間的差距(單位小時)
	/// </summary>
	/// <param name="dateTime">需要比較的時間點</param>
	/// <returns></returns>
	protected static int GetNowDateTimeDiff_Hours(DateTime dateTime)
	{
		return GetDateTimeDiff_Hours(DateTime.Now, dateTime);
	}

	/// <summary>
	/// 取得時間差(單位小時)
	/// </summary>
	/// <param name="dateTime1">時間1</param>
	/// <param name="dateTime2">時間2</param>
	/// <returns></returns>
	protected static int GetDateTimeDiff_Hours(DateTime dateTime1, DateTime dateTime2)
	{
		int getTickTimeHour = 0;

		TimeSpan getNowSpan = GetDateTimeDiff(dateTime1, dateTime2);

		// Example: 2 days 5 hours gives 2 * 24 + 5 = 53.
		if(getNowSpan.Days > 0)
		{
			getTickTimeHour += getNowSpan.Days * 24;
		}

		return getTickTimeHour += getNowSpan.Hours;
	}

	/// <summary>
	/// 取得距離現在目前時間的差距(單位分)
	/// </summary>
	/// <param name="dateTime">需要比較的時間點</param>
	/// <returns></returns>
	protected static int GetNowDateTimeDiff_Minutes(DateTime dateTime)
	{
		return GetDateTimeDiff_Minutes(DateTime.Now, dateTime);
	}

	/// <summary>
	/// 取得時間差(單位分)
	/// </summary>
	/// <param name="dateTime1">時間1</param>
	/// <param name="dateTime2">時間2</param>
	/// <returns></returns>
	protected static int GetDateTimeDiff_Minutes(DateTime dateTime1, DateTime dateTime2)
	{
		int getTickTimeHour = 0;

		TimeSpan getNowSpan = GetDateTimeDiff(dateTime1, dateTime2);

		if (getNowSpan.Days > 0)
		{
			getTickTimeHour += getNowSpan.Days * 24;
		}
		if(getNowSpan.Hours > 0)
		{
			getTickTimeHour += getNowSpan.Hours;
		}

		// Example: 1 day 2 hours 3 minutes gives (24 + 2) * 60 + 3 = 1563.
		getTickTimeHour *= 60;

		return getTickTimeHour += getNowSpan.Minutes;
	}

	/// <summary>
	/// 取得距離現在目前時間的差距(單位秒)
	/// </summary>
	/// <param name="dateTime">需要比較的時間點</param>
	/// <returns></returns>
	protected static int GetNowDateTimeDiff_Seconds(DateTime dateTime)
	{
		return GetDateTimeDiff_Seconds(DateTime.Now, dateTime);
	}

	/// <summary>
	/// 取得時間差(單位秒)
	/// </summary>
	/// <param name="dateTime1">時間1</param>
	/// <param name="dateTime2">時間2</param>
	/// <returns></returns>
	protected static int GetDateTimeDiff_Seconds(DateTime dateTime1, DateTime dateTime2)
	{
		int getTickTimeHour = 0;

		TimeSpan getNowSpan = GetDateTimeDiff(dateTime1, dateTime2);

		// Example: 1 hour 2 minutes 3 seconds gives (1 * 60 + 2) * 60 + 3 = 3723; spans beyond
		// about 24,855 days exceed int range.
		getTickTimeHour += (getNowSpan.Days * 24) + getNowSpan.Hours;

		getTickTimeHour *= 60;

		getTickTimeHour += getNowSpan.Minutes;

		getTickTimeHour *= 60;

		return getTickTimeHour += getNowSpan.Seconds;
	}

	/// <summary>
	/// 解析String轉成DateTime
	/// </summary>
	/// <param name="strValue"></param>
	/// <returns></returns>
	protected static DateTime ParseStringToDateTime(string strValue)
	{
		// Null or empty input returns the current time without logging.
		DateTime getDateTime = DateTime.Now;
		bool getBoolValue = false;

		if (!string.IsNullOrEmpty(strValue))
		{
			// On failure TryParse leaves DateTime.MinValue, which is returned after the error is
			// logged.
			getBoolValue = DateTime.TryParse(strValue, out getDateTime);
		}
		else
		{
			getBoolValue = true;
		}

		if (getBoolValue == false)
		{
			Debug.LogError(CombineString("Parse DateTime Failure : ", strValue));
		}

		return getDateTime;
	}
	#endregion
}
