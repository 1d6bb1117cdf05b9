/*
 * Abstract connection base over CallJsonAPIBase: subclasses supply per-API-type hooks for error
 * handling, retries, connecting state and delays, while URL and parameter lookups go to APIDefine
 * by enum member name. Lazily cached WaitForSeconds objects provide short, mid and long delays of
 * 0.3, 1 and 1.5 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// 後台連線類別
/// </summary>
public abstract partial class ServerConnectorMethodBase : CallJsonAPIBase
{
    public float ConnectTimeout = 20f;
    protected float ConnectDuration = 0f;
    protected float MinRetryDuration = 3f;
    /// <summary>
    /// One WaitForEndOfFrame is shared by every yield, so no new one is allocated each frame.
    /// </summary>
    protected WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();

    protected abstract bool StillResponseDataWhenErrorAPIType(APIType apiType);
    /// <summary>
    /// T must be an APIResponseDataBase with a parameterless constructor.
    /// </summary>
    protected abstract void NoNextStepHandle<T>(APIType apiType, JsonAPIFormat data, Action<T> response) where T : APIResponseDataBase, new();
    protected abstract void EnableConnectingByAPIType(APIType apiType);
    protected abstract void DisableConnectingByAPIType(APIType apiType);
    protected abstract WaitForSeconds DelayByAPIType(APIType apiType);
    public bool IsConnecting { get; protected set; }

    #region 可覆寫
    public override string GetAPIUrl<TUrlTypeEnum>(TUrlTypeEnum type)
    {
        // Converts by name, so the member name of type must also exist in APIType.
        return APIDefine.GetAPIUrl(StringToEnum<APIType>(type.ToString()));
    }

    public override string GetAPIParam<TParamTypeEnum>(TParamTypeEnum type)
    {
        // Converts by name, so the member name of type must also exist in APIParamType.
        return APIDefine.GetAPIParam(StringToEnum<APIParamType>(type.ToString()));
    }
    #endregion

    #region 連線大類 (備用)
    WaitForSeconds _ConnectDelay_Short;
    protected WaitForSeconds ConnectDelay_Short
    {
        get
        {
            // Created on first use and then reused; Unity allows the same WaitForSeconds to be
            // yielded many times.
            if (_ConnectDelay_Short == null) _ConnectDelay_Short = new WaitForSeconds(0.3f);
            return _ConnectDelay_Short;
        }
    }

    WaitForSeconds _ConnectDelay_Mid;
    protected WaitForSeconds ConnectDelay_Mid
    {
        get
        {
            if (_ConnectDelay_Mid == null) _ConnectDelay_Mid = new WaitForSeconds(1f);
            return _ConnectDelay_Mid;
        }
    }

    WaitForSeconds _ConnectDelay_Long;
    protected WaitForSeconds ConnectDelay_Long
    {
        get
        {
            if (_ConnectDelay_Long == null) _ConnectDelay_Long = new WaitForSeconds(1.5f);
            return _ConnectDelay_Long;
        }
    }
    #endregion
}
