/*
 * Shows a concrete CallJsonAPIBase that maps two enums to local JSON file URLs and fixed parameter
 * strings, then draws two buttons that call Post and log what comes back. GetAPIUrl and
 * GetAPIParam get their argument as a generic enum and convert it by name, so callers must pass
 * members whose names exist in UrlType or ValueType. Awake computes the button rectangles before
 * OnGUI draws them.
 */
using UnityEngine;

/// <summary>
/// 使用範例
/// </summary>
public class CallJsonAPIExample : CallJsonAPIBase
{
    /// <summary>
    /// Members are matched by name in GetAPIUrl through StringToEnum, so renaming one means
    /// updating its case there too.
    /// </summary>
    public enum UrlType
    {
        ClientServer_Easy = 0,
        ClientServer_Hard = 1,
    }

    /// <summary>
    /// GetAPIParam matches these by name; the example passes them to Post as parameter selectors.
    /// </summary>
    public enum ValueType
    {
        id = 0,
        post_value = 1,
    }

    #region 實現
    /// <summary>
    /// 取得API網址
    /// </summary>
    /// <typeparam name="TUrlTypeEnum"></typeparam>
    /// <param name="type"></param>
    /// <returns></returns>
    public override string GetAPIUrl<TUrlTypeEnum>(TUrlTypeEnum type)
    {
        // The argument is turned into text and parsed into UrlType, so an enum from another type
        // works only if its member name matches; an unmatched name makes StringToEnum throw rather
        // than reach the default case.
        switch (StringToEnum<UrlType>(type.ToString()))
        {
            case UrlType.ClientServer_Easy:
                return "file://" + Application.dataPath + "/My Tools/Script/Http/Example/Server_Easy.json";
            case UrlType.ClientServer_Hard:
                return "file://" + Application.dataPath + "/My Tools/Script/Http/Example/Server_Hard.json";
            default:
                return "";
        }
    }

    /// <summary>
    /// 取得API參數
    /// </summary>
    /// <typeparam name="TParamTypeEnum"></typeparam>
    /// <param name="type"></param>
    /// <returns></returns>
    public override string GetAPIParam<TParamTypeEnum>(TParamTypeEnum type)
    {
        // Same name-based conversion as GetAPIUrl; each ValueType maps to a fixed literal value.
        switch (StringToEnum<ValueType>(type.ToString()))
        {
            case ValueType.id:
                return "テストユーザー";
            case ValueType.post_value:
                return "測試";
            default:
                return "";
        }
    }
    #endregion

    #region Test
    private void OnGUI()
    {
        if (GUI.Button(BtnPos_1, "取得範例1"))
        {
            // The lambda runs with the call's result; ResponceJson is read as a string-keyed
            // dictionary of the decoded response.
            Post(
                (value) =>
                {
                    Debug.LogWarning("成功取得JsonAPIFormat 1");

                    foreach (var kvp in value.ResponceJson)
                    {
                        Debug.LogWarning("Key = " + kvp.Key + " / Value = " + kvp.Value);
                    }
                },
                CallJsonAPIExample.UrlType.ClientServer_Easy, CallJsonAPIExample.ValueType.id);
        }

        if (GUI.Button(BtnPos_2, "取得範例2"))
        {
            Post(
                (value) =>
                {
                    Debug.LogWarning("成功取得JsonAPIFormat 2");

                    var dic = value.ResponceJson;
                    foreach (var kvp in dic)
                    {
                        Debug.LogWarning("Key = " + kvp.Key + " / Value = " + kvp.Value);
                    }

                    // ParseDicToDic returns null when the key is missing, null or not a
                    // dictionary, hence the null check.
                    var childDic = ParseDicToDic(dic, "class_value");
                    if (childDic != null)
                    {
                        foreach (var kvp in childDic)
                        {
                            Debug.Log("---dic Key = " + kvp.Key + " / Value = " + kvp.Value);
                        }
                    }

                    // ParseDicToList likewise returns null unless the value is a List<object>.
                    var childList = ParseDicToList(dic, "double_values");
                    if (childList != null)
                    {
                        foreach (var obj in childList)
                        {
                            Debug.Log("---list obj = " + obj);
                        }
                    }
                },
                CallJsonAPIExample.UrlType.ClientServer_Hard, CallJsonAPIExample.ValueType.id, CallJsonAPIExample.ValueType.post_value);
        }
    }

    private Rect BtnPos_1, BtnPos_2;
    /// <summary>
    /// Centers two 200x50 buttons; for a 1920x1080 screen xx = 860, yy = 490 and yy_down = 590,
    /// leaving a 50 px gap. The rectangles are computed once, so a later resize does not move them.
    /// </summary>
    private void Awake()
    {
        var w = Screen.width;
        var h = Screen.height;
        var xx = (w - 200) / 2;
        var yy = (h - 100) / 2;
        var yy_down = (h + 100) / 2;

        BtnPos_1 = new Rect(xx, yy, 200, 50);
        BtnPos_2 = new Rect(xx, yy_down, 200, 50);
    }
    #endregion
}
