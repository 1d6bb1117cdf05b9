using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// DoCallBack. 有些事件物件可能給多個呼叫者使用. 要確保呼叫者有收到事件訂閱時. 便可用Callback的方式.
/// </summary>
public class CallBackTool : MonoBehaviour
{
    /// <summary>
    /// The gInstance.
    /// </summary>
    private static CallBackTool gInstance = null;

    /// <summary>
    /// Gets the ins.
    /// </summary>
    /// <value>The ins.</value>
    public static CallBackTool ins
    {
        // The instance is created on first access, so the registry exists only once something
        // reads ins; Method.GetInstance is not shown here.
        get
        {
            if (gInstance == null)
                gInstance = Method.GetInstance<CallBackTool>(true);

            return gInstance;
        }
    }

    /// <summary>
    /// The CommonCB.
    /// </summary>
    private Dictionary<string, List<Action>> CommonCB = null;

    /// <summary>
    /// The IntCB.
    /// </summary>
    private Dictionary<string, List<Action<int>>> IntCB = null;

    /// <summary>
    /// The FloatCB.
    /// </summary>
    private Dictionary<string, List<Action<float>>> FloatCB = null;

    /// <summary>
    /// The string callback.
    /// </summary>
    private Dictionary<string, List<Action<string>>> StringCB = null;

    #region Register CallBack

    /// <summary>
    /// Registers the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterCallBack(object callBackKey, Action callBack)
    {
        // Object keys are turned into strings, so an enum value and its name string reach the same
        // list; a null key throws here.
        RegisterCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Registers the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterCallBack(string callBackKey, Action callBack)
    {
        // Each of the four dictionaries is created on first registration, so every lookup below
        // first checks it for null.
        if (CommonCB == null)
            CommonCB = new Dictionary<string, List<Action>>();

        if (CommonCB.ContainsKey(callBackKey) == false)
            CommonCB.Add(callBackKey, new List<Action>());

        // The same delegate is stored at most once per key, so registering twice does not make it
        // fire twice; unregistering once removes it.
        if (CommonCB[callBackKey].Contains(callBack) == false)
            CommonCB[callBackKey].Add(callBack);
    }

    /// <summary>
    /// Registers the int call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterIntCallBack(object callBackKey, Action<int> callBack)
    {
        RegisterIntCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Registers the int call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterIntCallBack(string callBackKey, Action<int> callBack)
    {
        if (IntCB == null)
            IntCB = new Dictionary<string, List<Action<int>>>();

        if (IntCB.ContainsKey(callBackKey) == false)
            IntCB.Add(callBackKey, new List<Action<int>>());

        if (IntCB[callBackKey].Contains(callBack) == false)
            IntCB[callBackKey].Add(callBack);
    }

    /// <summary>
    /// Registers the float call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterFloatCallBack(object callBackKey, Action<float> callBack)
    {
        RegisterFloatCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Registers the float call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterFloatCallBack(string callBackKey, Action<float> callBack)
    {
        if (FloatCB == null)
            FloatCB = new Dictionary<string, List<Action<float>>>();

        if (FloatCB.ContainsKey(callBackKey) == false)
            FloatCB.Add(callBackKey, new List<Action<float>>());

        if (FloatCB[callBackKey].Contains(callBack) == false)
            FloatCB[callBackKey].Add(callBack);
    }

    /// <summary>
    /// Registers the string call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterStringCallBack(object callBackKey, Action<string> callBack)
    {
        RegisterStringCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Registers the string call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void RegisterStringCallBack(string callBackKey, Action<string> callBack)
    {
        if (StringCB == null)
            StringCB = new Dictionary<string, List<Action<string>>>();

        if (StringCB.ContainsKey(callBackKey) == false)
            StringCB.Add(callBackKey, new List<Action<string>>());

        if (StringCB[callBackKey].Contains(callBack) == false)
            StringCB[callBackKey].Add(callBack);
    }

    #endregion

    #region Unregister CallBack

    /// <summary>
    /// Common->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterCallBack(object callBackKey, Action callBack)
    {
        UnregisterCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Common->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterCallBack(string callBackKey, Action callBack)
    {
        // Unregistering a key or delegate that was never registered does nothing and does not
        // throw.
        if (CommonCB != null &&
            CommonCB.ContainsKey(callBackKey) &&
            CommonCB[callBackKey].Contains(callBack))
            CommonCB[callBackKey].Remove(callBack);
    }

    /// <summary>
    /// Common->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterCallBack(object callBackKey)
    {
        UnregisterCallBack(callBackKey.ToString());
    }

    /// <summary>
    /// Common->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterCallBack(string callBackKey)
    {
        // This drops every subscriber under the key at once, unlike the overload that removes a
        // single delegate.
        if (CommonCB != null && CommonCB.ContainsKey(callBackKey))
        {
            CommonCB[callBackKey].Clear();
            CommonCB.Remove(callBackKey);
        }
    }

    /// <summary>
    /// Int->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterIntCallBack(object callBackKey, Action<int> callBack)
    {
        UnregisterIntCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Int->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterIntCallBack(string callBackKey, Action<int> callBack)
    {
        if (IntCB != null &&
            IntCB.ContainsKey(callBackKey) &&
            IntCB[callBackKey].Contains(callBack))
            IntCB[callBackKey].Remove(callBack);
    }

    /// <summary>
    /// Int->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterIntCallBack(object callBackKey)
    {
        UnregisterIntCallBack(callBackKey.ToString());
    }

    /// <summary>
    /// Int->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterIntCallBack(string callBackKey)
    {
        if (IntCB != null && IntCB.ContainsKey(callBackKey))
        {
            IntCB[callBackKey].Clear();
            IntCB.Remove(callBackKey);
        }
    }

    /// <summary>
    /// Float->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterFloatCallBack(object callBackKey, Action<float> callBack)
    {
        UnregisterFloatCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// Float->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterFloatCallBack(string callBackKey, Action<float> callBack)
    {
        if (FloatCB != null &&
            FloatCB.ContainsKey(callBackKey) &&
            FloatCB[callBackKey].Contains(callBack))
            FloatCB[callBackKey].Remove(callBack);
    }

    /// <summary>
    /// Float->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterFloatCallBack(object callBackKey)
    {
        UnregisterFloatCallBack(callBackKey.ToString());
    }

    /// <summary>
    /// Float->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterFloatCallBack(string callBackKey)
    {
        if (FloatCB != null && FloatCB.ContainsKey(callBackKey))
        {
            FloatCB[callBackKey].Clear();
            FloatCB.Remove(callBackKey);
        }
    }

    /// <summary>
    /// String->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterStringCallBack(object callBackKey, Action<string> callBack)
    {
        UnregisterStringCallBack(callBackKey.ToString(), callBack);
    }

    /// <summary>
    /// String->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="callBack">Call back.</param>
    public void UnregisterStringCallBack(string callBackKey, Action<string> callBack)
    {
        if (StringCB != null &&
            StringCB.ContainsKey(callBackKey) &&
            StringCB[callBackKey].Contains(callBack))
            StringCB[callBackKey].Remove(callBack);
    }

    /// <summary>
    /// String->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterStringCallBack(object callBackKey)
    {
        UnregisterStringCallBack(callBackKey.ToString());
    }

    /// <summary>
    /// String->Unregisters the call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void UnregisterStringCallBack(string callBackKey)
    {
        if (StringCB != null && StringCB.ContainsKey(callBackKey))
        {
            StringCB[callBackKey].Clear();
            StringCB.Remove(callBackKey);
        }
    }

    #endregion

    #region CallBack

    /// <summary>
    /// The common call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void DoCallBack(object callBackKey)
    {
        DoCallBack(callBackKey.ToString());
    }

    /// <summary>
    /// The common call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    public void DoCallBack(string callBackKey)
    {
        // The list is copied before the loop, so a handler may unregister itself or its key
        // during a call; changes made meanwhile take effect from the next call.
        if (CommonCB != null && CommonCB.ContainsKey(callBackKey))
            foreach (Action cb in new List<Action>(CommonCB[callBackKey]))
                cb();
    }

    /// <summary>
    /// The int call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="value">Value.</param>
    public void DoIntCallBack(object callBackKey, int value)
    {
        DoIntCallBack(callBackKey.ToString(), value);
    }

    /// <summary>
    /// The int call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="value">Value.</param>
    public void DoIntCallBack(string callBackKey, int value)
    {
        // Same single pass as DoCallBack; an unknown key or empty dictionary calls nothing.
        if (IntCB != null && IntCB.ContainsKey(callBackKey))
            foreach (Action<int> cb in new List<Action<int>>(IntCB[callBackKey]))
                cb(value);
    }

    /// <summary>
    /// The float call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="value">Value.</param>
    public void DoFloatCallBack(object callBackKey, float value)
    {
        DoFloatCallBack(callBackKey.ToString(), value);
    }

    /// <summary>
    /// The float call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="value">Value.</param>
    public void DoFloatCallBack(string callBackKey, float value)
    {
        if (FloatCB != null && FloatCB.ContainsKey(callBackKey))
            foreach (Action<float> cb in new List<Action<float>>(FloatCB[callBackKey]))
                cb(value);
    }

    /// <summary>
    /// The string call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="value">Value.</param>
    public void DoStringCallBack(object callBackKey, string value)
    {
        DoStringCallBack(callBackKey.ToString(), value);
    }

    /// <summary>
    /// The string call back.
    /// </summary>
    /// <param name="callBackKey">Call back key.</param>
    /// <param name="value">Value.</param>
    public void DoStringCallBack(string callBackKey, string value)
    {
        // A null value is passed through to each subscriber as is.
        if (StringCB != null && StringCB.ContainsKey(callBackKey))
            foreach (Action<string> cb in new List<Action<string>>(StringCB[callBackKey]))
                cb(value);
    }

    #endregion
}
