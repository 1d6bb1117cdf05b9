/*
 * Abstract base that builds a JsonAPIFormat from enum keys and sends it with Unity's WWW inside a
 * coroutine. Subclasses map a URL enum to a URL and each parameter enum to its value through
 * GetAPIUrl and GetAPIParam, and the enum value's ToString name becomes the field key. Get and
 * Post build the format, run CallAPI, and pass that same format object to the callback once
 * CallAPI ends, whether the call worked or not. CallAPI fills CallAPIUrl, Message, ResponceJson
 * and Status, and stops waiting early if the format's Status turns to Interrupt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public abstract class CallJsonAPIBase : ParseAPIMethod {

    #region Debug
    /// <summary>
    /// When true, CallAPI logs each POST field and Log writes its text; the other Debug.Log calls
    /// in this class run regardless of it.
    /// </summary>
    public bool ShowAPIDebug = false;

    #endregion

    #region API Format
    #endregion

    #region API Html
    public abstract string GetAPIUrl<TUrlTypeEnum>(TUrlTypeEnum type) where TUrlTypeEnum : struct;
    public abstract string GetAPIParam<TParamTypeEnum>(TParamTypeEnum type) where TParamTypeEnum : struct;

    #endregion

    /// <summary>
    /// True only for carrier data or local network reachability; any other state makes CallAPI skip
    /// the request and report NoNetwork.
    /// </summary>
    protected virtual bool IsConnected {
        get {
            switch (Application.internetReachability) {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return true;
                default:
                    return false;
            }
        }
    }

    #region CreateFormat
    /// <summary>
    /// Keys come from each enum value's name and values from GetAPIParam. A repeated key keeps its
    /// first value and sets SameParamKey; an empty value is still added as "" and sets
    /// HasEmptyParam. Status keeps the last problem found, e.g. (A, B, A) with B empty ends as
    /// SameParamKey, with Get holding A and B.
    /// </summary>
    protected JsonAPIFormat CreateGetTypeJsonAPIFormat<TUrlTypeEnum, TParamTypeEnum>(TUrlTypeEnum urlType, params TParamTypeEnum[] valueType)
           where TUrlTypeEnum : struct
           where TParamTypeEnum : struct {
        JsonAPIFormat format = new JsonAPIFormat();

        //建立URL
        format.Url = GetAPIUrl(urlType);

        //建立GET參數
        string getParamType = "";
        string getParamValue = "";
        for (int i = 0, max = valueType.Length; i < max; i++) {
            getParamType = valueType[i].ToString();
            getParamValue = GetAPIParam(valueType[i]);
            //不可有相同參數的key
            if (format.Get.ContainsKey(getParamType)) {
                Debug.Log("Same Param Key (" + i + ") : " + GetLogValueFormat("type", getParamType, "value", getParamValue));
                format.Status = RequestStatus.SameParamKey;
            }
            //不可參數值為空
            else if (string.IsNullOrEmpty(getParamValue)) {
                Debug.Log("Param No Value (" + i + ") : " + GetLogValueFormat("type", getParamType, "value", getParamValue));
                format.Status = RequestStatus.HasEmptyParam;
                format.Get.Add(getParamType, "");
            }
            else {
                Debug.Log("Add Get (" + i + ") : " + GetLogValueFormat("type", getParamType, "value", getParamValue));
                format.Get.Add(getParamType, getParamValue);
            }
        }
        return format;
    }

    /// <summary>
    /// Same rules as CreateGetTypeJsonAPIFormat, but it fills Post instead of Get and writes no
    /// log.
    /// </summary>
    protected JsonAPIFormat CreatePostTypeJsonAPIFormat<TUrlTypeEnum, TParamTypeEnum>(TUrlTypeEnum urlType, params TParamTypeEnum[] valueType)
          where TUrlTypeEnum : struct
          where TParamTypeEnum : struct {
        JsonAPIFormat format = new JsonAPIFormat();
        //建立URL
        format.Url = GetAPIUrl(urlType);

        //建立POST參數
        string getParamType = "";
        string getParamValue = "";
        for (int i = 0, max = valueType.Length; i < max; i++) {
            getParamType = valueType[i].ToString();
            getParamValue = GetAPIParam(valueType[i]);
            //不可有相同參數的key
            if (format.Post.ContainsKey(getParamType)) {
                format.Status = RequestStatus.SameParamKey;
            }
            //不可參數值為空
            else if (string.IsNullOrEmpty(getParamValue)) {
                format.Status = RequestStatus.HasEmptyParam;
                format.Post.Add(getParamType, "");
            }
            else {
                format.Post.Add(getParamType, getParamValue);
            }
        }
        return format;
    }

    #endregion

    #region Post Get
    ///<summary> 使用Get傳遞 </summary>
    public void Get<TUrlTypeEnum, TParamTypeEnum>(Action<JsonAPIFormat> callBack, TUrlTypeEnum urlType, params TParamTypeEnum[] valueType)
         where TUrlTypeEnum : struct
         where TParamTypeEnum : struct {
        // The callback sees the status CallAPI ends with; CallAPI sets Status to None first, which
        // replaces any status set while the format was built.
        JsonAPIFormat callData = CreateGetTypeJsonAPIFormat<TUrlTypeEnum, TParamTypeEnum>(urlType, valueType);
        StartCoroutine(CallAPI(callData, () => {
            callBack(callData);
        }));
    }

    ///<summary> 使用Post傳遞 </summary>
    public void Post<TUrlTypeEnum, TParamTypeEnum>(Action<JsonAPIFormat> callBack, TUrlTypeEnum urlType, params TParamTypeEnum[] valueType)
          where TUrlTypeEnum : struct
          where TParamTypeEnum : struct {
        JsonAPIFormat callData = CreatePostTypeJsonAPIFormat<TUrlTypeEnum, TParamTypeEnum>(urlType, valueType);
        StartCoroutine(CallAPI(callData, () => {
            callBack(callData);
        }));
    }
    #endregion

    #region CallAPI
    /// <summary>
    /// 呼叫API
    /// </summary>

    public virtual IEnumerator CallAPI(JsonAPIFormat data, Action onFinish = null) {
        // Both fields are reset first so a reused format does not carry an earlier result; an
        // Interrupt set before this point is cleared too.
        data.Status = RequestStatus.None;
        data.Message = "";
        if (IsConnected) {
            data.CallAPIUrl = data.Url;
            if (data.Get.Count > 0) {
                if (!data.CallAPIUrl.Contains("http") && data.CallAPIUrl.Contains("file://")) {
                    Debug.Log("載Local端的Server不適用Get型態Url");
                }
                else {
                    foreach (KeyValuePair<string, string> parameText in data.Get) {
                        // Keys and values are URL-escaped and appended. The first pair uses
                        // "?", or "&" if the URL already has one, e.g. "a?x=1" becomes
                        // "a?x=1&k=v".
                        data.CallAPIUrl += (data.CallAPIUrl.Contains("?") ? "&" : "?") + Uri.EscapeDataString(parameText.Key) + "=" + Uri.EscapeDataString(parameText.Value);
                    }
                }
            }

            WWW www;

            if (data.Post.Count > 0) {
                int logCount = 0;

                WWWForm form = new WWWForm();
                foreach (KeyValuePair<string, string> parameText in data.Post) {
                    form.AddField(parameText.Key, parameText.Value);
                    if (ShowAPIDebug) {
                        Debug.Log($"Post Param({logCount}) : {GetLogValueFormat("Key", parameText.Key, "Value", parameText.Value)}");
                        logCount++;
                    }
                }
                Debug.Log(data.CallAPIUrl);
                if (data.CallAPIUrl.Contains("file://")) {
                    www = new WWW(data.CallAPIUrl);
                }
                else {
                    www = new WWW(data.CallAPIUrl, form);
                }
            }
            else {
                Debug.Log("Post Count = 0");
                www = new WWW(data.CallAPIUrl);
            }

            // Polls once per frame. DoInterrupt on the same format ends the wait; the reply is
            // then never read and the WWW is disposed, but onFinish still runs.
            while (!www.isDone) {
                if (data.Status == RequestStatus.Interrupt) {
                    data.Message = "";
                    break;
                }
                yield return null;
            }
            if (data.Status != RequestStatus.Interrupt) {
                if (string.IsNullOrEmpty(www.error)) {
                    data.Status = RequestStatus.GetWWWSuccess;
                    for (int i = 0; i < 4; i++) {
                        bool breakBool = false;
                        try {
                            switch (i) {
                                case 0:
                                    data.Message = www.text;
                                    break;
                                case 1:
                                    data.Message = System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
                                    break;
                                case 2:
                                    data.Message = System.Text.Encoding.UTF8.GetString(www.bytes);
                                    break;
                                case 3:
                                    data.Message = System.Text.Encoding.Default.GetString(www.bytes);
                                    break;
                            }
                            data.ResponceJson = Json.Deserialize(data.Message) as Dictionary<string, object>;
                            data.Status = data.ResponceJson != null ? RequestStatus.GetJasonSuccess : RequestStatus.FormatError;
                            // A reply that parses to something other than an object gives a null
                            // ResponceJson, which moves on to the next decoding. If all four fail,
                            // the status ends as FormatError.
                            breakBool = data.ResponceJson == null;
                        }
                        catch (Exception ex) {
                            // A decoding or parse exception, such as a reply shorter than three
                            // bytes in the second try, stores the exception text and moves on to
                            // the next decoding; if the last try also throws, that text stays in
                            // Message.
                            data.Status = RequestStatus.FormatError;
                            data.Message = ex.Message;
                            breakBool = true;
                        }

                        if (!breakBool) {
                            break;
                        }
                    }
                    Debug.Log("GetResponse : " + GetLogValueFormat("data.Status", data.Status));
                    Debug.Log(Environment.NewLine + data.Message + Environment.NewLine);
                }
                else {
                    // A transport error skips decoding entirely, and Message holds WWW's error
                    // text.
                    data.Status = RequestStatus.ConnectError;
                    data.Message = www.error;
                }
            }
            // The WWW is disposed on every network path, interrupts included; onFinish below runs
            // on all paths, NoNetwork included.
            if (www != null) {
                www.Dispose();
                www = null;
            }
        }
        else {
            data.Status = RequestStatus.NoNetwork;
            data.Message = "";
        }

        if (onFinish != null) {
            onFinish();
        }
    }
    #endregion

    /// <summary>
    /// Writes info only when ShowAPIDebug is true.
    /// </summary>
    protected virtual void Log(string info) {
        if (ShowAPIDebug) {
            Debug.Log(info);
        }
    }
}
