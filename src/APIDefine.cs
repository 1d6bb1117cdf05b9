/*
 * Maps API and parameter enums to concrete values for server calls. GetAPIUrl reads each endpoint
 * from the APIUrlData held by ServerConnector.ins, so it returns something useful only after that
 * object has been filled. The parameter helpers share one key scheme: "APIParamKey_" plus the enum
 * member name. SetAPIParam stores through ClientData with that key, and ClearAllAPIParam deletes
 * with it.
 */
using System;
using UnityEngine;

public class APIDefine
{
    /// <summary>
    /// Three cases map to differently named fields: GetAllModuleResource to GetAllListModule,
    /// GetModuleResource to GetListModule, and GetInteractiveInfo to GetTargetContent. Unmapped
    /// types log an error and return an empty string.
    /// </summary>
    public static string GetAPIUrl(APIType apiType)
    {
        switch (apiType)
        {
            case APIType.Login:
                return ServerConnector.ins.APIUrl.Login;

            case APIType.GetListActivity:
                return ServerConnector.ins.APIUrl.GetListActivity;

            case APIType.GetAllModuleResource:
                return ServerConnector.ins.APIUrl.GetAllListModule;

            case APIType.GetModuleResource:
                return ServerConnector.ins.APIUrl.GetListModule;

            case APIType.GetInteractiveInfo:
                return ServerConnector.ins.APIUrl.GetTargetContent;

            case APIType.GetM4InteractiveInfo:
                return ServerConnector.ins.APIUrl.GetM4InteractiveInfo;

            case APIType.GetPCAssetbundleS3Path:
                return ServerConnector.ins.APIUrl.GetPCAssetbundleS3Path;

            default:
                Debug.LogError("未輸入URL，先使用Client假資料 APIType：" + apiType);
                return "";
        }
    }
    private static int TempI = 0;

    #region APIParam
    private static string GetAPIParamSaveKey(APIParamType apiParamType)
    {
        return GetAPIParamSaveKey(apiParamType.ToString());
    }
    /// <summary>
    /// The string overload lets ClearAllAPIParam build keys from Enum.GetNames; for the member
    /// AppPlatform both overloads give "APIParamKey_AppPlatform".
    /// </summary>
    private static string GetAPIParamSaveKey(string apiParamTypeString)
    {
        return "APIParamKey_" + apiParamTypeString;
    }
    /// <summary>
    /// Values come from code only, not from what SetAPIParam stored, and BrandName and
    /// UniqueAppCode return the same fixed string.
    /// </summary>
    public static string GetAPIParam(APIParamType apiParamType)
    {
        switch (apiParamType)
        {
            case APIParamType.AppPlatform:
                return AppDefine.Platform.ToString();

            case APIParamType.BrandName:
            case APIParamType.UniqueAppCode:
                return "RuntimeEditor";

            default:
                Debug.LogError("未輸入回傳參數 APIParamType：" + apiParamType);
                return "";
        }
    }
    public static void SetAPIParam(APIParamType apiParamType, string value)
    {
        ClientData.Save(GetAPIParamSaveKey(apiParamType), value);
    }
    public static void ClearAllAPIParam()
    {
        //全部設定清除
        var array = Enum.GetNames(typeof(APIParamType));
        for (int i = 0, length = array.Length; i < length; i++)
        {
            ClientData.DeleteSavedData(GetAPIParamSaveKey(array[i]));
        }
    }
    #endregion
}
