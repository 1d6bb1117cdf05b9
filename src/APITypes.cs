/// <summary>The web API calls; APIDefine maps each to its URL.</summary>
public enum APIType
{
    Login,
    GetListActivity,
    GetAllModuleResource,
    GetModuleResource,
    GetInteractiveInfo,
    GetM4InteractiveInfo,
    GetPCAssetbundleS3Path
}

/// <summary>Parameters added to a call by name: the name is the posted key, APIDefine.GetAPIParam gives the value.</summary>
public enum APIParamType
{
    AppPlatform,
    BrandName,
    UniqueAppCode,
    os,
    udid
}

/// <summary>The server's error_code as a number ("0000" is Success); Void and Unknown are the client's own readings of an empty or unlisted code.</summary>
public enum APIErrorCode
{
    Void = -2,
    Unknown = -1,
    Success = 0
}
