/// <summary>
/// Holds one endpoint URL per API. APIDefine.GetAPIUrl picks a field by APIType, and Clear sets all
/// seven back to null.
/// </summary>
[System.Serializable]
public class APIUrlData : IClearStruct
{
    public string Login, GetListActivity, GetAllListModule, GetListModule, GetTargetContent, GetM4InteractiveInfo, GetPCAssetbundleS3Path;

    public void Clear()
    {
        Login = default(string);
        GetListModule = default(string);
        GetListActivity = default(string);
        GetAllListModule = default(string);
        GetTargetContent = default(string);
        GetM4InteractiveInfo = default(string);
        GetPCAssetbundleS3Path = default(string);
    }
}
