/*
 * Runs API requests as coroutines. DoCallAPI starts CallAPI, which flags the API type as
 * connecting, waits any delay, then runs the request while CalcConnectDuration times it in
 * parallel and interrupts it on timeout. When the request finishes, its status decides whether the
 * parsed result reaches the response callback or goes to NoNextStepHandle. TryAgain reissues a
 * call no sooner than MinRetryDuration after the last connect began. ConnectDuration and
 * IsConnecting are shared by these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


/// <summary>
/// 後台串接部分，全部塞在同一支會太過肥大，故切部分
/// </summary>
public abstract partial class ServerConnectorMethodBase : CallJsonAPIBase
{
    #region API Call
    /// <summary>
    /// 呼叫 API，同時修正 ReturnClass，可用於處理 JsonAPIFormat 自帶的 Response & NextAction
    /// </summary>
    protected void DoCallAPI<T>(APIType apiType, JsonAPIFormat data, Action<T> response, float delayDuration = 0f) where T : APIResponseDataBase, new()
    {
        StartCoroutine(CallAPI(apiType, data, response, delayDuration));
    }

    protected IEnumerator CallAPI<T>(APIType apiType, JsonAPIFormat data, Action<T> response, float delayDuration = 0f) where T : APIResponseDataBase, new()
    {
        EnableConnectingByAPIType(apiType);

        // Prepare Connect
        if (delayDuration > 0f)
        {
            yield return new WaitForSeconds(delayDuration);
        }
        yield return DelayByAPIType(apiType);

        // Start Connect
        bool timeOut = false;
        // The timer runs alongside the request; setting timeOut before interrupting lets the
        // Interrupt case tell a timeout apart from other interrupts.
        StartCoroutine(CalcConnectDuration(() => 
        { 
            timeOut = true;
            data.DoInterrupt();
        }));
        yield return StartCoroutine(CallAPI(data, () =>
        {
            // Cleared first, so the connecting flag for this API type drops whatever the status
            // turns out to be.
            DisableConnectingByAPIType(apiType);
            switch (data.Status)
            {
                case RequestStatus.None:
                    Application.Quit();
                    break;
                case RequestStatus.GetWWWSuccess:
                case RequestStatus.ConnectError:
                case RequestStatus.NoNetwork:
                case RequestStatus.FormatError:
                    NoNextStepHandle(apiType, data, response);
                    break;
                case RequestStatus.GetJasonSuccess:
                    T result = new T();
                    // The result is passed by ref, so the parser can replace it; the null check
                    // below covers that case.
                    ClassJsonParser.ParseText(data.Message, ref result);
                    if (result != null)
                    {
                        // An error code goes to the no-next-step handler, unless the API type
                        // still wants the data.
                        if (result.ErrorCode == APIErrorCode.Success || StillResponseDataWhenErrorAPIType(apiType))
                        {
                            response?.Invoke(result);
                        }
                        else
                        {
                            NoNextStepHandle(apiType, data, response);
                        }
                    }
                    else
                    {
                        NoNextStepHandle(apiType, data, response);
                    }
                    break;
                case RequestStatus.Interrupt:
                    // An interrupt not caused by the timer is dropped: neither the callback nor
                    // the handler runs.
                    if (timeOut)
                    {
                        NoNextStepHandle(apiType, data, response);
                    }
                    break;
                default:
                    break;
            }
        }));
    }

    protected void TryAgain<T>(APIType apiType, JsonAPIFormat data, Action<T> response) where T : APIResponseDataBase, new()
    {
        Debug.Log("Call API TryAgain：" + apiType);
        // Example: MinRetryDuration 3 and ConnectDuration 1 give a 2-second delay; at 3 or more
        // the retry starts at once.
        if (ConnectDuration >= MinRetryDuration)
        {
            DoCallAPI(apiType, data, response);
        }
        else
        {
            DoCallAPI(apiType, data, response, MinRetryDuration - ConnectDuration);
        }
    }
    #endregion

    #region 連線處理
    protected void DisableConnecting(bool instantClose = false)
    {
        bool _result = IsConnecting;
        IsConnecting = false;
    }

    protected IEnumerator CalcConnectDuration(Action timeOutCallBack)
    {
        ConnectDuration = 0f;
        yield return WaitForEOF;
        // If IsConnecting is false here, the loop ends and no timeout fires.
        while (IsConnecting)
        {
            ConnectDuration += Time.deltaTime;
            // The callback fires once, as soon as the summed frame times reach ConnectTimeout, and
            // then the loop stops.
            if (ConnectDuration < ConnectTimeout)
            {
                yield return WaitForEOF;
            }
            else
            {
                timeOutCallBack?.Invoke();
                break;
            }
        }
    }
    #endregion
}
