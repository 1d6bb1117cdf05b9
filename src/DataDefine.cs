/*
 * Builds and parses the string keys that tag downloaded files, and turns URLs into local file
 * paths. A key joins a hierarchy, a field name with an optional [index] and an AppFileType, using
 * two separator characters. The ByKey methods read those pieces back, which is how
 * DataDonwloadBase routes a finished download to a field. The URL helpers pick a file name and
 * extension and place the file under persistentDataPath/download/.
 */
using System;

public class DataDefine
{
    #region 檔案判斷
    public static char SplashFieldChar = '╴';
    public static char SplashTypeChar = '→';
    /// <summary>
    /// Example: hierarchy "Module", field "photo_masks", png and index 2 give
    /// "Module╴photo_masks[2]→png"; a negative index leaves out the bracket part.
    /// </summary>
    public static string GetFileKey(string hierarchy, string classFieldName, AppFileType fileType, int index = -1)
    {
        if (index >= 0)
        {
            return hierarchy + SplashFieldChar + classFieldName + "[" + index + "]" + SplashTypeChar + fileType;
        }
        else
        {
            return hierarchy + SplashFieldChar + classFieldName + SplashTypeChar + fileType;
        }
    }
    /// <summary>
    /// A missing extension, or one that fails to parse as an AppFileType, yields Unknown because
    /// the parse exception is caught.
    /// </summary>
    public static AppFileType GetFileTypeByURL(string url)
    {
        AppFileType fileType = AppFileType.Unknown;
        var fileString = Method.GetLastCharString(url, '.');
        if (!string.IsNullOrEmpty(fileString))
        {
            try
            {
                fileType = Method.StringToEnum<AppFileType>(fileString);
            }
            catch (Exception)
            {
                fileType = AppFileType.Unknown;
            }
        }
        return fileType;
    }
    public static AppFileType GetFileTypeByKey(string key)
    {
        AppFileType fileType = AppFileType.Unknown;
        var fileString = Method.GetLastCharString(key, SplashTypeChar);
        if (!string.IsNullOrEmpty(fileString))
        {
            try
            {
                fileType = Method.StringToEnum<AppFileType>(fileString);
            }
            catch (Exception)
            {
                fileType = AppFileType.Unknown;
            }
        }
        return fileType;
    }
    public static string GetClassFieldNameByKey(string key)
    {
        return Method.GetBetweenString(key, SplashFieldChar, SplashTypeChar);
    }
    /// <summary>
    /// Returns -1 unless both brackets are present and the text between them is non-empty; that
    /// text then goes to Method.ParseValueToInt.
    /// </summary>
    public static int GetIndexByClassField(string fieldString)
    {
        int index = -1;
        if (fieldString.Contains("[") && fieldString.Contains("]"))
        {
            var value = Method.GetBetweenString(fieldString, '[', ']');
            if (!string.IsNullOrEmpty(value))
            {
                index = Method.ParseValueToInt(value);
            }
        }

        return index;
    }
    public static string GetFileNameByURL(string url, AppFileType assignFileType)
    {
        var fileName = Method.GetLastCharString(url, '=');
        if (fileName.Contains("/")) fileName = Method.GetLastCharString(url, '/');
        // A name without a dot gets the assigned type as its extension; for example, "clip" with
        // mp4 becomes "clip.mp4".
        if (!fileName.Contains(".")) fileName = fileName + "." + assignFileType;

        return fileName;
    }
    public static string GetLocalPath(string fileName)
    {
        var directory1st = "";
        // Stripping persistentDataPath and "/download/" first means a path this method already
        // produced maps to itself, since both pieces are put back.
        string middle = fileName.Replace(UnityEngine.Application.persistentDataPath, "").Replace("/download/", "");
        return UnityEngine.Application.persistentDataPath + "/download/" + directory1st + middle;
    }
    public static string GetFileLocalPathByURL(string url)
    {
        return GetLocalPath(GetFileNameByURL(url, GetFileTypeByURL(url)));
    }
    #endregion
}
