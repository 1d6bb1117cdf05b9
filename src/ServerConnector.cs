/*
 * Singleton client for the backend API. Start picks the URL set for the chosen ServerAPI, and each
 * public method builds a POST request, logs a banner and hands the typed result to the caller's
 * callback through DoCallAPI. The protected overrides adjust the shared connection logic: no data
 * on error, a fixed 1.5 second delay, resetting the connecting state, and delayed retries for the
 * two module-resource calls. GetInteractiveInfo also post-processes its result in
 * FixInteractiveData, reading the raw JSON again to attach the first 3D model entry to each
 * matching module.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;


public partial class ServerConnector:ServerConnectorMethodWithUniWebBase
{
    static ServerConnector gInstance;
    public static ServerConnector ins
    {
        get
        {
            // The cached instance is set only when Method.GetInstance returns non-null, so the
            // lookup repeats until an instance is found.
            if (gInstance == null) gInstance = Method.GetInstance<ServerConnector>(false);
            return gInstance;
        }
    }

    public APIUrlData APIUrl;
    /// <summary>
    /// Read once in Start; changing it later does not rewrite the URLs.
    /// </summary>
    public ServerAPI serverAPI;

    public enum ServerAPI
    {
        Formal = 0,
        Test = 1,
    }

    /// <summary>
    /// Listed in the component's Inspector context menu, so the API cache can be cleared by hand in
    /// the editor.
    /// </summary>
    [ContextMenu("清除所有API暫存資料")]
    void ClearAllAPIParam()
    {
        APIDefine.ClearAllAPIParam();
    }

    void Start()
    {
        // Writes through ins, not this, so the instance that ins resolves to receives the URLs;
        // the Test set leaves every address empty, and any other value leaves APIUrl untouched.
        switch (serverAPI)
        {
            case ServerAPI.Formal:
                ins.APIUrl.Login = "https://api.service.example/m4_interactive/validate_account";
                ins.APIUrl.GetListActivity = "https://api.service.example/m4_interactive/fetch_data_by_account";
                ins.APIUrl.GetAllListModule = "https://api.service.example/m4_interactive/fetch_data_by_event_id";
                ins.APIUrl.GetListModule = "https://api.service.example/m4_interactive/fetch_data_by_interactive_id";
                ins.APIUrl.GetTargetContent = "https://api.service.example/target/log/insert";
                ins.APIUrl.GetM4InteractiveInfo = "https://api.service.example/track_m4/fetch_m4_json";
                ins.APIUrl.GetPCAssetbundleS3Path = "https://api.service.example/GetModel3dFileName/GetData";
                break;
            case ServerAPI.Test:
                ins.APIUrl.Login = "";
                ins.APIUrl.GetListModule = "";
                ins.APIUrl.GetListActivity = "";
                ins.APIUrl.GetAllListModule = "";
                ins.APIUrl.GetTargetContent = "";
                ins.APIUrl.GetM4InteractiveInfo = "";
                ins.APIUrl.GetPCAssetbundleS3Path = "";
                break;
        }
    }

    #region 連線設定
    protected override bool StillResponseDataWhenErrorAPIType(APIType apiType)
    {
        // No API type gets response data once an error occurs.
        return false;
    }

    protected override void EnableConnectingByAPIType(APIType apiType)
    {
    }

    protected override void DisableConnectingByAPIType(APIType apiType)
    {
        // For every API type, both the base-class connecting state and the IsConnecting flag are
        // reset.
        DisableConnecting();
        IsConnecting = false;
    }

    protected override WaitForSeconds DelayByAPIType(APIType apiType)
    {
        // A new object is created on each call; the base class's cached ConnectDelay_Long has the
        // same 1.5 second length.
        return new WaitForSeconds(1.5f);
    }

    protected override void NoNextStepHandle<T>(APIType apiType, JsonAPIFormat data, Action<T> response)
    {
        switch (apiType)
        {
            case APIType.GetAllModuleResource:
            case APIType.GetModuleResource:
                // Only the two module-resource calls retry, resending the same data 15 seconds
                // later; no count is kept here, so each time this handler runs again, another
                // retry is scheduled.
                ExeMethod.DelayAction(15f, () =>
                {
                    TryAgain(apiType, data, response);
                });
                break;
        }
    }
    #endregion

    #region 所有 API 功能
    /// <summary>
    /// 取得 登入 資料
    /// </summary>
    /// <param name="UserID"></param>
    /// <param name="PW"></param>
    /// <param name="clientResult"></param>
    /// <returns></returns>
    public void Login(string UserID, string PW, Action<Login> clientResult)
    {
        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(PW);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] md5_result = md5.ComputeHash(buffer);
        // The password is sent as its MD5 digest in lowercase hex: BitConverter gives "AB-01-..."
        // for bytes 0xAB, 0x01, and removing the dashes and lowering the case gives 32 characters
        // starting "ab01".
        string pw_result = BitConverter.ToString(md5_result).Replace("-", String.Empty).ToLower();

        Debug.Log(Environment.NewLine + "—————— 【API】Login ——————");
        APIType runApiType = APIType.Login;
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType);
        sendData.AddValuesToPost("account", UserID);
        sendData.AddValuesToPost("password", pw_result);
        DoCallAPI<Login>(runApiType, sendData, (Login result) =>
        {
            // The ?. call lets callers pass a null callback; the request is still sent.
            clientResult?.Invoke(result);
        });
    }

    public void GetListActivity(string UserID,Action<UserActivityDatas> clientResult)
    {
        Debug.Log(Environment.NewLine + "—————— 【API】取得 活動 互動 列表 ——————");
        APIType runApiType = APIType.GetListActivity;
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType);
        sendData.AddValuesToPost("account", UserID);

        DoCallAPI<UserActivityDatas>(runApiType, sendData, (UserActivityDatas result) =>
        {
            clientResult?.Invoke(result);
        });
    }

    public void GetAllModuleResource(int event_id,int interactive_id, Action<GetAllModuleResourceData> clientResult)
    {
        // Converts both ids with ToString and reuses the string overload.
        GetAllModuleResource(event_id.ToString(), interactive_id.ToString(), clientResult);
    }

    public void GetAllModuleResource(string event_id, string interactive_id, Action<GetAllModuleResourceData> clientResult)
    {
        Debug.Log(Environment.NewLine + "—————— 【API】取得所有模組資源 ——————");
        APIType runApiType = APIType.GetAllModuleResource;
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType);
        sendData.AddValuesToPost("event_id", event_id);
        sendData.AddValuesToPost("interactive_id", interactive_id);
        DoCallAPI<GetAllModuleResourceData>(runApiType, sendData, (GetAllModuleResourceData result) =>
        {
            clientResult?.Invoke(result);
        });
    }

    public void GetModuleResource(int interactive_id ,Action<GetModuleResourceData> clientResult)
    {
        Debug.Log(Environment.NewLine + "—————— 【API】取得特定模組資源 ——————");
        APIType runApiType = APIType.GetModuleResource;
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType);
        // interactive_id is posted as an int here, not as a string as in GetAllModuleResource.
        sendData.AddValuesToPost("interactive_id", interactive_id);
        DoCallAPI<GetModuleResourceData>(runApiType, sendData, (GetModuleResourceData result) =>
        {
            clientResult?.Invoke(result);
        });
    }

    public void GetInteractiveInfo(string TargetID, Action<InteractiveData> clientResult)
    {
        Debug.Log(Environment.NewLine + "—————— 【API】GetInteractiveInfo ——————");
        APIType runApiType = APIType.GetInteractiveInfo;
        // The os and udid APIParamType values are also passed when the request is built for this
        // call.
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType, APIParamType.os, APIParamType.udid);
        sendData.AddValuesToPost("id", TargetID);
        sendData.AddValuesToPost("version", 20150903);

        DoCallAPI<InteractiveData>(runApiType, sendData, (InteractiveData result) =>
        {
            if (result != null)
            {
                // Runs only on a non-null result and before the callback, so callers receive the
                // adjusted data; sendData.Message is handed over as the JSON text to parse again.
                FixInteractiveData(sendData.Message, ref result);
            }
            clientResult?.Invoke(result);
        });
    }

    /// <summary>
    /// 修正 InteractiveData 類別 並將原始資料套用於1個3d物件之上
    /// </summary>
    void FixInteractiveData(string jsonString, ref InteractiveData result)
    {
        //為了1.1.9版本將原始資料內容裡面的3d物件1個存在到data3d裡面
        Dictionary<string, object> dicResult = Json.Deserialize(jsonString) as Dictionary<string, object>;
        // Raw entry i is written to result.contents[i], so the code relies on both lists keeping
        // the same order.
        List<object> moduleData = Method.ParseDicChildToList(dicResult, "contents");
        if (Method.CheckHasClassValue(moduleData) && result.contents != null)
        {
            for (int i = 0, imax = moduleData.Count; i < imax; i++)
            {
                if (moduleData[i] != null)
                {
                    // A hard cast: an entry that is not a JSON object throws InvalidCastException.
                    Dictionary<string, object> dicModuleData = (Dictionary<string, object>)moduleData[i];
                    if (dicModuleData != null)
                    {
                        ModuleType moduleType = Method.StringToEnum<ModuleType>(Method.ParseDicChildToString<string, object>(dicModuleData, "type"));
                        // Only model3d and drawar modules get a data3d; modules of other types are
                        // left untouched.
                        if (moduleType == ModuleType.model3d || moduleType == ModuleType.drawar)
                        {
                            List<object> m3dData = Method.ParseDicChildToList(dicModuleData, "data");

                            if (Method.CheckHasClassValue(m3dData))
                            {
                                for (int x = 0, xmax = m3dData.Count; x < xmax; x++)
                                {
                                    if (m3dData[x] != null)
                                    {
                                        Dictionary<string, object> dicM3dData = (Dictionary<string, object>)m3dData[x];
                                        if (dicM3dData != null)
                                        {
                                            ModelDataClass modelData = new ModelDataClass();
                                            // The dictionary is turned back into JSON text so that
                                            // ClassJsonParser can fill a ModelDataClass from it.
                                            ClassJsonParser.ParseText(ClassJsonParser.ConvertDictionaryToJsonText(dicM3dData), ref modelData);
                                            // The check on result.contents with i + 1 guards the
                                            // contents[i] write; when it fails, the entry is
                                            // skipped.
                                            if (!Method.CheckHasClassValue(result.contents, i + 1)) break;
                                            result.contents[i].data3d = modelData;
                                            // Exits only the inner loop: the first non-null data
                                            // entry is kept, and the outer loop moves on to the
                                            // next module.
                                            break;//存在單一物件即可
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // id is read from the raw JSON, not from result; for the first fixed id the first module
        // becomes vr360 when contents is not empty, and for the second all contents are discarded,
        // so the caller receives null contents.
        string id = Method.ParseDicChildToString<string, object>(dicResult, "id");
        // 要做 360panorama 不要改
        // 無UI VR
        if (id == "6c956b84f34d47a3a06271bd8e9b3fbd")
        {
            if (Method.CheckHasClassValue(result.contents))
                result.contents[0].type = ModuleType.vr360;
        }
        // 辨識GIF不需要
        else if (id == "55017211ad0341c694b1be4ea27f44dc")
        {
            result.contents = null;
        }
    }


    /// <summary>
    /// 取得M4 3D 類型的編輯器資訊
    /// </summary>
    public void GetM4InteractiveInfo(string trackID, Action<M4Data_Extension> clientResult)
    {
        // Caching.ClearCache empties Unity's AssetBundle cache before each request, so cached
        // bundles have to be downloaded again afterwards.
        Caching.ClearCache();
        Debug.Log(Environment.NewLine + "—————— 【API】GetM4InteractiveInfo ——————");
        APIType runApiType = APIType.GetM4InteractiveInfo;
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType);
        sendData.AddValuesToPost("track_id", trackID);
        
        DoCallAPI<M4Data_Extension>(runApiType, sendData, (M4Data_Extension result) =>
        {
            clientResult?.Invoke(result);
        });
    }


    /// <summary>
    /// 查看要使用的ssetbundle 的 s3 檔案位置。非3d互動則回傳空白
    /// </summary>
    public void GetPCAssetbundleS3Path(string trackID, Action<PCAssetbundleS3PathData> clientResult)
    {
        Debug.Log(Environment.NewLine + "—————— 【API】取得對應ID的S3路徑 ——————");
        APIType runApiType = APIType.GetPCAssetbundleS3Path;
        var sendData = CreatePostTypeJsonAPIFormat<APIType, APIParamType>(runApiType);
        // Posts only track_id; the result goes to the callback unchanged.
        sendData.AddValuesToPost("track_id", trackID);

        DoCallAPI<PCAssetbundleS3PathData>(runApiType, sendData, (PCAssetbundleS3PathData result) =>
        {
            clientResult?.Invoke(result);
        });
    }
    #endregion
}
