/*
 * Stores values in PlayerPrefs as Base64 text of a BinaryFormatter stream, or as files under a
 * local path, and pairs each PlayerPrefs entry with a time stamp kept under a derived key. The
 * Save overloads all end in the DateTime overload, which writes the value and then the stamp. The
 * Load methods read values back through one shared formatter, first setting a binder that limits
 * which types a stream may name. The time methods read only the stamp, so they also work for
 * entries written by SaveOnlyDate, which store no value; file saves carry no stamp.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ClientData : ClientDataMethodBase
{
	#region ＰＵＢＬＩＣ　ＭＥＴＨＯＤ

	/// <summary>
	/// Unit in which GetSavedDataTimeDiff and GetNowSavedDataTimeDiff report a difference.
	/// </summary>
	public enum TimeType
	{
		Second = 0,
		Minute = 1,
		Hour = 2,
		Day = 3,
	}

	/// <summary>
	/// Writes an empty value plus the given stamp, so HasSavedData reports true for the key
	/// afterwards.
	/// </summary>
	public static void SaveOnlyDate(string key, string date)
	{
		Save(key, null, ParseStringToDateTime(date));
	}

	public static void SaveOnlyDate(string key, DateTime date)
	{
		Save(key, null, date);
	}

	/// <summary>
	/// Stamps the entry with the current local time.
	/// </summary>
	public static void Save(string key, object sClass)
	{
		Save(key, sClass, DateTime.Now);
	}

	public static void Save(string key, object sClass, string date)
	{
		Save(key, sClass, ParseStringToDateTime(date));
	}

	/// <summary>
	/// The stamp is written after either branch, so it is updated whether the value is serialized,
	/// cleared to an empty string, or fails to serialize and is only logged.
	/// </summary>
	public static void Save(string key, object sClass, DateTime date)
	{
		if (sClass != null)
		{
			try
			{
				MemoryStream getMS = new MemoryStream();
				BF.Serialize(getMS, sClass);
				PlayerPrefs.SetString(key, Convert.ToBase64String(getMS.ToArray()));
			}
			catch
			(Exception e)
			{
				Debug.LogError("SAVE FAILURE : " + e);
			}
		}
		else
		{
			// A null value is kept as an empty string rather than removing the key.
			PlayerPrefs.SetString(key, "");
		}

		PlayerPrefs.SetString(GetSaveTimeKey(key), GetDateTimeFormat(date));
	}

	/// <summary>
	/// Writes only the value, so any earlier stamp for the key is left as it was.
	/// </summary>
	public static void SaveWithoutTime(string key, object sClass)
	{
		MemoryStream getMS = new MemoryStream();
		BF.Serialize(getMS, sClass);
		PlayerPrefs.SetString(key, Convert.ToBase64String(getMS.ToArray()));
	}

	public static T Load<T>(string key) where T : class
	{
		if (!HasSavedData(key))
		{
			return default(T);
		}

		try
		{
			var getMS = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key, string.Empty)));

			// The binder is replaced before each read so that the extra permitted assembly is the
			// one holding T; the formatter is static and shared by every call.
			BF.Binder = new SavedTypeBinder(typeof(T));
			// Returns null when the stored object is not a T, since `as` yields null on a
			// mismatch.
			return BF.Deserialize(getMS) as T;
		}
		catch (Exception e)
		{
			Debug.LogError("LoadFromPath Failure : " + e);
			// A failed read removes both the value and its stamp, so the next call returns null
			// straight from the missing-key check.
			DeleteSavedData(key);
			return default(T);
		}
	}

	/// <summary>
	/// Same steps as Load but for value types: a missing key or failed read gives new T(), and
	/// unlike Load a failure leaves the stored entry in place.
	/// </summary>
	public static T LoadStruct<T>(string key) where T : struct
	{
		if (!HasSavedData(key))
		{
			return new T();
		}

		try
		{
			var getMS = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key, string.Empty)));

			BF.Binder = new SavedTypeBinder(typeof(T));
			return (T)BF.Deserialize(getMS);
		}
		catch (Exception e)
		{
			Debug.LogError("LoadFromPath Failure : " + e);
			return new T();
		}
	}

	public static bool HasSavedData(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static bool SaveToPath(string key, object sClass)
	{
		string getPath = GetLocalPath(key);

		// CreateDirectory builds any missing parent folders and does nothing if they already
		// exist.
		Directory.CreateDirectory(Path.GetDirectoryName(getPath));
		// FileMode.Create replaces an existing file with an empty one before writing; returning
		// false inside the using block still closes the stream.
		using (FileStream fs = new FileStream(getPath, FileMode.Create))
		{
			try
			{
				BF.Serialize(fs, sClass);
			}
			catch (Exception e)
			{
				Debug.LogError("SaveToPath Failure : " + e + " / Path = " + getPath);
				return false;
			}
		}

		return true;
	}

	/// <summary> 讀取檔案在遊戲裡 </summary>
	/// <returns></returns>
	public static T LoadFromPath<T>(string key) where T : class
	{
		if (!HasSavedFileAtPath(key))
		{
			return default(T);
		}

		using (FileStream fs = new FileStream(GetLocalPath(key), FileMode.Open))
		{
			try
			{
				BF.Binder = new SavedTypeBinder(typeof(T));
				return BF.Deserialize(fs) as T;
			}
			catch (Exception e)
			{
				Debug.LogError("LoadFromPath Failure : " + e);
				// Unlike Load, a failed read leaves the file on disk.
				return null;
			}
		}
	}

	/// <summary>
	/// 刪除已存資料(PlayerPrefsKey)
	/// </summary>
	/// <param name="key"></param>
	public static void DeleteSavedData(string key)
	{
		// Removes the value and its stamp independently, so either one may already be missing.
		if (PlayerPrefs.HasKey(key)) { PlayerPrefs.DeleteKey(key); }
		string getDateKey = GetSaveTimeKey(key);
		if (PlayerPrefs.HasKey(getDateKey))
		{
			PlayerPrefs.DeleteKey(getDateKey);
		}
	}

	/// <summary>
	/// 刪除已存檔案資料　true = delete successful
	/// </summary>
	/// <param name="key"></param>
	public static bool DeleteSavedFile(string key)
	{
		// File.Delete does not throw for a missing file, so a key with no file still returns true;
		// false comes only from an exception such as a bad path or a locked file.
		try
		{ File.Delete(GetLocalPath(key)); }
		catch (Exception)
		{ return false; }

		return true;
	}

	/// <summary>
	/// 判斷 是否有存檔　true = has data
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public static bool HasSavedFileAtPath(string key)
	{
		return File.Exists(GetLocalPath(key));
	}

	/// <summary>
	/// 是否存檔日期是否不同
	/// </summary>
	/// <param name="key"></param>
	/// <param name="compareDate">比較日期格式 yyyy-MM-dd</param>
	/// <returns></returns>
	public static bool IsSavedDataDifferentDate(string key, string compareDate)
	{
		return IsSavedDataDifferentDate(key, ParseStringToDateTime(compareDate));
	}

	/// <summary>
	/// 是否存檔日期是否不同
	/// </summary>
	/// <param name="key"></param>
	/// <param name="compareDate">比較日期</param>
	/// <returns></returns>
	public static bool IsSavedDataDifferentDate(string key, DateTime compareDate)
	{
		string getDateKey = GetSaveTimeKey(key);

		// Without a stamp the && short-circuits and the result is false, though no date was
		// compared.
		return (PlayerPrefs.HasKey(getDateKey) && IsDifferentDate(GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)) , compareDate));
	}

	/// <summary>
	/// 取得時間差
	/// </summary>
	/// <param name="outPutType"></param>
	/// <param name="key"></param>
	/// <param name="compareDate">需比較的時間 yyyy-MM-dd HH:mm:ss</param>
	public static int GetSavedDataTimeDiff(TimeType outPutType ,string key, string compareDate)
	{
		return GetSavedDataTimeDiff(outPutType, key, GetDateTimeFromString(compareDate));
	}

	/// <summary>
	/// 取得時間差
	/// </summary>
	/// <param name="outPutType"></param>
	/// <param name="key"></param>
	/// <param name="compareDate"></param>
	public static int GetSavedDataTimeDiff(TimeType outPutType, string key, DateTime compareDate)
	{
		string getDateKey = GetSaveTimeKey(key);

		// In every case the saved stamp is the second argument and compareDate the first; a
		// missing stamp or an enum value outside the four cases gives -1.
		if (PlayerPrefs.HasKey(getDateKey))
		{
			switch (outPutType)
			{
				case TimeType.Day:
					return GetDateTimeDiff_Days(compareDate, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				case TimeType.Hour:
					return GetDateTimeDiff_Hours(compareDate, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				case TimeType.Minute:
					return GetDateTimeDiff_Minutes(compareDate, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				case TimeType.Second:
					return GetDateTimeDiff_Seconds(compareDate, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				default:
					break;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// 取得距離目前時間的差距
	/// </summary>
	/// <param name="outPutType"></param>
	/// <param name="key"></param>
	/// <returns></returns>
	public static int GetNowSavedDataTimeDiff(TimeType outPutType, string key)
	{
		// Same as the overload above with DateTime.Now as the comparison time, read separately
		// inside each case.
		string getDateKey = GetSaveTimeKey(key);

		if (PlayerPrefs.HasKey(getDateKey))
		{
			switch (outPutType)
			{
				case TimeType.Day:
					return GetDateTimeDiff_Days(DateTime.Now, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				case TimeType.Hour:
					return GetDateTimeDiff_Hours(DateTime.Now, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				case TimeType.Minute:
					return GetDateTimeDiff_Minutes(DateTime.Now, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				case TimeType.Second:
					return GetDateTimeDiff_Seconds(DateTime.Now, GetDateTimeFromString(PlayerPrefs.GetString(getDateKey)));
				default:
					break;
			}
		}

		return -1;
	}
	#endregion

	#region ＰＲＩＶＡＴＥ　ＭＥＴＨＯＤ

	/// <summary>
	/// /取得對應的key
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	static string GetSaveTimeKey(string key)
	{
		// The stamp for key "score" lives at "SaveDataTimeKey_score", in the same PlayerPrefs
		// store as the value.
		return ("SaveDataTimeKey_" + key);
	}
	#endregion

	#region ＰＲＯＰＥＲＴＹ

	/// <summary>
	/// One formatter serves every save and load; each load method overwrites its Binder before
	/// reading.
	/// </summary>
	static BinaryFormatter BF = new BinaryFormatter();

	/// <summary>
	/// Lets a saved file name only types of the core library, of this program or of the assembly
	/// of the type being loaded, so a replaced or shared file cannot have other classes built as
	/// it is read; any other type stops the load.
	/// </summary>
	class SavedTypeBinder : SerializationBinder
	{
		/// <summary>
		/// Assembly of this type is the third one IsAllowed accepts, besides the core library and
		/// this program's.
		/// </summary>
		readonly Type Loading;

		public SavedTypeBinder(Type loading)
		{
			Loading = loading;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null for a name it cannot resolve, so unknown types are refused
			// by the same exception as disallowed ones.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type))
			{
				throw new SerializationException("Type not allowed in a saved file : " + typeName + ", " + assemblyName);
			}
			return type;
		}

		bool IsAllowed(Type type)
		{
			// Arrays are judged by their element type, so an int[][] is checked down to int.
			if (type.IsArray)
			{
				return IsAllowed(type.GetElementType());
			}
			// Delegate types are refused even when they come from a permitted assembly.
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			if (type.Assembly != typeof(object).Assembly && type.Assembly != typeof(ClientData).Assembly && type.Assembly != Loading.Assembly)
			{
				return false;
			}
			// Generic arguments are checked one by one: List<int> passes because both parts live
			// in the core library, while a dictionary whose value type comes from any other
			// assembly is refused.
			foreach (Type argument in type.GetGenericArguments())
			{
				if (!IsAllowed(argument))
				{
					return false;
				}
			}
			return true;
		}
	}

	#endregion
}
