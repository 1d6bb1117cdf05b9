/*
 * Sends API requests through UniWeb from a coroutine and turns the outcome into a typed reply. The
 * typed coroutine shows the connecting UI, waits, starts a timeout, and then runs the untyped
 * request coroutine. That coroutine builds the query or form body and polls until the request is
 * done or interrupted. It leaves the result in data.Status and data.Message, which the typed
 * callback switches on. Server certificates are checked against SSL_KEY through a static UniWeb
 * hook set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class ServerConnectorMethodWithUniWebBase : ServerConnectorMethodBase
{
    public string SSL_KEY;

    protected void DoCallAPIUseUniWeb<T>(APIType apiType, JsonAPIFormat data, Action<T> response, float delayDuration = 0f) where T : APIResponseDataBase, new()
    {
        // This stops any earlier call on this component, its timeout included, and that call's
        // response never runs.
        StopAllCoroutines();
        StartCoroutine(CallAPIUseUniWeb(apiType, data, response, delayDuration));
    }

    protected IEnumerator CallAPIUseUniWeb<T>(APIType apiType, JsonAPIFormat data, Action<T> response, float delayDuration = 0f) where T : APIResponseDataBase, new()
    {
        //先開啟UI => 避免UI反應不及時的狀態下，有玩家繼續點按造成錯誤
        EnableConnectingByAPIType(apiType);

        //暫時延遲，等待UI動畫反應
        if (delayDuration > 0) yield return new WaitForSeconds(delayDuration);

        //看api類型是否要有預設delay時間
        yield return DelayByAPIType(apiType);

        //Server timeout設置
        //UnityWebRequest "timeout" not working
        //https://issuetracker.unity3d.com/issues/unitywebrequest-timeout-not-working-when-certificate-validation-is-handled
        //有問題取消CallAPIUseUniWeb的request 但實際server已收到，並做了修改
        var TimeOut = false;
        // Runs alongside the request. If it fires first, TimeOut is set and data.DoInterrupt is
        // called, and an Interrupt status is then reported through NoNextStepHandle.
        StartCoroutine(CalcConnectDuration(() =>
        {
            TimeOut = true;
            data.DoInterrupt();
        }));

        //呼叫API取得結果
        yield return StartCoroutine(CallAPIUseUniWeb(data, () => {
            // The connecting UI is hidden first, before any response handling, whatever the
            // status.
            DisableConnectingByAPIType(apiType);

            switch (data.Status) {
                // None means the request coroutine set no outcome; the application quits.
                case RequestStatus.None:
                    Application.Quit();
                    break;
                case RequestStatus.GetWWWSuccess:
                case RequestStatus.ConnectError:
                case RequestStatus.NoNetwork:
                case RequestStatus.FormatError:
                    //打server過程發生錯誤
                    NoNextStepHandle(apiType, data, response);
                    break;
                case RequestStatus.GetJasonSuccess:
                    // The reply is parsed into a fresh T, and response receives it whatever its
                    // ErrorCode, so callers check ErrorCode themselves.
                    var dataParse = new T();
                    ClassJsonParser.ParseText(data.Message, ref dataParse);
                    if (dataParse != null)
                    {
                        if (dataParse.ErrorCode == APIErrorCode.Success)
                        {
                            response?.Invoke(dataParse);
                        }
                        else
                        {
                            response?.Invoke(dataParse);
                        }
                    }
                    //解析Json結果遇到問題(例如server傳錯格式)
                    else
                    {
                        NoNextStepHandle(apiType, data, response);
                    }
                    break;
                case RequestStatus.Interrupt:
                    // An interrupt that the timeout did not cause reports nothing.
                    if (TimeOut) NoNextStepHandle(apiType, data, response);
                    break;
                default:
                    break;
            }
        }));
    }

    protected IEnumerator CallAPIUseUniWeb(JsonAPIFormat data, Action onFinish = null)
    {
        // Reset first so nothing from an earlier call with the same data survives.
        data.Status = RequestStatus.None;
        data.Message = "";

        if (IsConnected)
        {
            // The URL is rebuilt from data.Url each time, so query parameters are not appended
            // twice on a repeated call.
            data.CallAPIUrl = data.Url;

            //參數不為0就要進行
            if (data.Get.Count != 0)
            {
                //如果為本地端的Server
                if (!data.CallAPIUrl.Contains("http") && data.CallAPIUrl.Contains("file://"))
                {
                    print("載Local端的Server不適用Get型態Url");
                }
                else
                {
                    // Example: Get {a: "1", b: "x y"} on a URL with no "?" appends "?a=1&b=x%20y".
                    foreach (var get in data.Get)
                    {
                        // The first parameter gets "?" and the rest get "&". Keys and values are
                        // URL-encoded.
                        data.CallAPIUrl += ((!data.CallAPIUrl.Contains("?")) ? "?" : "&") + Uri.EscapeDataString(get.Key) +"="+ Uri.EscapeDataString(get.Value);
                    }
                }
            }

                // PostData;
                UniWeb.Request www = null;
                if (data.Post.Count == 0)
                {
                    www = new UniWeb.Request("GET", data.CallAPIUrl);
                    www.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                }
                else
                {
                    // i counts only logged fields, so it advances only when ShowAPIDebug is on.
                    int i = 0;
                    var form = new WWWForm();

                    // 把所有 form data 都填入
                    foreach (var post in data.Post)
                    {
                        form.AddField(post.Key, post.Value);

                        if (ShowAPIDebug)
                        {
                            print("Post Param(" + i + ") : " + GetLogValueFormat("Key", post.Key, "Value", post.Value));
                            i++;
                        }
                    }

                    // 建立 request
                    www = new UniWeb.Request("POST", data.CallAPIUrl);
                    www.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    // The WWWForm encodes the fields, and its bytes are turned back into UTF-8
                    // text because the request body is set through Text.
                    www.Text = Encoding.UTF8.GetString(form.data);  // 把 data set 到 request 的 text上
                }
                www.Send();
                // Polls once per frame. An Interrupt status ends the wait early and skips all
                // response handling below.
                while (www.IsDone == false)
                {
                    if (data.Status == RequestStatus.Interrupt)
                    {
                        data.Message = "";
                        break;
                    }
                    yield return null;
                }

                if (data.Status != RequestStatus.Interrupt)
                {
                    if (www.Exception == null)
                    {
                        data.Status = RequestStatus.GetWWWSuccess;
                        // Up to four decodings are tried in order: the response text, UTF-8
                        // without the first three BOM bytes, full UTF-8, then the default
                        // encoding. The first that MiniJSON reads as an object wins; if none does,
                        // Status stays FormatError with the last Message. A body under three bytes
                        // makes the BOM attempt throw, which the catch handles.
                        for (int j = 0; j < 4; j++)
                        {
                            var isBreak = false;
                            try
                            {
                                switch (j)
                                {
                                    case 0:
                                        data.Message = www.Response.Text;
                                        break;
                                    case 1: //UTF-8 略過BOM
                                        data.Message = Encoding.UTF8.GetString(www.Response.Bytes, 3, www.Response.Bytes.Length - 3);
                                        break;
                                    case 2: //UTF-8
                                        data.Message = Encoding.UTF8.GetString(www.Response.Bytes);
                                        break;
                                    case 3: //Default
                                        data.Message = Encoding.Default.GetString(www.Response.Bytes);
                                        break;
                                }
                                data.ResponceJson = MiniJSON.Json.Deserialize(data.Message) as Dictionary<string, object>;
                                data.Status = data.ResponceJson != null ? RequestStatus.GetJasonSuccess : RequestStatus.FormatError;
                                isBreak = data.ResponceJson != null ? true : false;
                            }

                            catch (Exception ex)    //宣告異常
                            {
                                data.Status = RequestStatus.FormatError;
                                data.Message = ex.Message;
                                isBreak = false;
                            }
                            if (isBreak) break;
                        }
                        print("GetResponse : " + GetLogValueFormat("data.Status", data.Status));
                        print(Environment.NewLine + data.Message + Environment.NewLine);
                    }
                    else
                    {
                        data.Status = RequestStatus.ConnectError;
                        data.Message = www.Exception.Message;
                    }
                }
                if (www != null)
                {
                    www = null;
                }
        }
        else    //網路中斷
        {
            data.Status = RequestStatus.NoNetwork;
            data.Message = "";
        }

        // Runs on every outcome, NoNetwork and Interrupt included.
        if (onFinish != null)
        {
            onFinish();
        }
    }

    protected virtual bool ValidateServerDelegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate ceertificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
    {
        // The decision rests on the public key alone: its base64 form must equal SSL_KEY exactly,
        // so a null SSL_KEY rejects every certificate.
        return Convert.ToBase64String(ceertificate.GetPublicKey()).Equals(SSL_KEY);
    }

    protected virtual void Awake()
    {
        // The handler is static on UniWeb.Request, so the last component to run Awake decides
        // validation for all requests. Subclasses that override Awake must call this one.
        UniWeb.Request.OnValidateServerCertificate = ValidateServerDelegate;
        //伺服器證書與客戶端證書不匹配導致連線異常處理方法
    }
}
