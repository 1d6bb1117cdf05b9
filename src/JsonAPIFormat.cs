/*
 * Holds one request and its result: the URL, GET and POST pairs, the status, the final URL, the
 * reply text and the parsed JSON object that CallAPI fills in.
 */
using System.Collections.Generic;
using UnityEngine;
// RequestStatus (one enum for every request) is in CommonTypes.cs.

public class JsonAPIFormat
{
    #region Variable
    public RequestStatus Status;
    public string Url;
    public string CallAPIUrl;
    public string Message;
    public Dictionary<string, string> Get = new Dictionary<string, string>();
    public Dictionary<string, string> Post = new Dictionary<string, string>();
    public Dictionary<string, object> ResponceJson;
    #endregion

    public JsonAPIFormat() {
        Status = RequestStatus.None;
    }


    /// <summary>
    /// Reads values as key, value pairs. A trailing key without a value is dropped, a null key
    /// skips its pair, a null value becomes "", and a repeated key keeps its first value with a
    /// warning. Keys and values are trimmed, e.g. (" id", 5, "x") adds id = "5".
    /// </summary>
    public void AddValuesToPost(params object[] values) {
        int end = values.Length;
        //如果是單數
        if (end % 2 != 0) {
            end -= 1;
        }
        for (int i = 0; i < end; i++) {
            // 只需要Key
            if (i % 2 == 0 && values[i] != null) {
                if (Post.ContainsKey(values[i].ToString().Trim())) {
                    Debug.LogWarning("Post already has key : " + values[i]);
                }
                else {
                    Post.Add(values[i].ToString().Trim(), values[i + 1] == null ? "" : values[i + 1].ToString().Trim());
                }
            }
        }
    }

    /// <summary>
    /// Same pairing rules as AddValuesToPost, but keys and values are not trimmed.
    /// </summary>
    public void AddValuesToGet(params object[] values) {
        int end = values.Length;
        //如果是單數
        if (end % 2 != 0) {
            end -= 1;
        }
        for (int i = 0; i < end; i++) {
            // 只需要Key
            if (i % 2 == 0 && values[i] != null) {
                if (Get.ContainsKey(values[i].ToString())) {
                    Debug.LogWarning("Get already has key : " + values[i]);
                }
                else {
                    Get.Add(values[i].ToString(), values[i + 1] == null ? "" : values[i + 1].ToString());
                }
            }
        }
    }

    /// <summary>
    /// CallAPI checks this each frame while it waits for the reply and stops waiting once it sees
    /// it.
    /// </summary>
    public void DoInterrupt() {
        Status = RequestStatus.Interrupt;
    }

    /// <summary>
    /// Status, Url, CallAPIUrl and Message are kept.
    /// </summary>
    public void Clear() {
        Get.Clear();
        Post.Clear();
        if (ResponceJson != null) {
            ResponceJson.Clear();
        }
    }
}
