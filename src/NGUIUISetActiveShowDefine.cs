/*
 * Holds the serialized settings the show controller reads for each effect and for its callback,
 * plus collection helpers that run registered actions whenever their contents change. The settings
 * form a hierarchy: a base with effect type, duration and tween easing; a layer adding an
 * Animation and clip name; and one class per effect and direction adding from and to values,
 * delays and defaults. CallBackDictionary and CallBackList hide Add, Remove and Clear behind
 * versions that notify listeners after the change. CallBackListenerBase keeps a listener list,
 * created on first use, that is invoked on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIUISetActiveShowDefine
{

}

[System.Serializable]
public class NGUIUIShowCallBackSetting          //NGUIUISetActiveShowCtrller 開關關閉時, 可自行決定當動畫播畢或指定秒數後會先回傳 True / False
{
    /// <summary>
    /// WaitAllDone waits for all three parts, BySec waits Duration seconds, and any other value
    /// calls back at once.
    /// </summary>
    public NGUIUIShowCallBackOption Option;
    /// <summary>
    /// Read only when Option is BySec.
    /// </summary>
    public float Duration;
}

#region --- Element Section ---
[System.Serializable]
public class NGUIUIShowValueBase                //NGUIUISetActiveShowCtrller 開啟關閉設定基礎值
{
    /// <summary>
    /// Disable turns the effect off, ByValue tweens between values and ByAnimation plays a clip.
    /// The controller handles ByAniValueTool only for scale.
    /// </summary>
    public NGUIUIShowType ShowType;
    /// <summary>
    /// Seconds used both for the tween and for the wait before the final step. ByAnimation waits
    /// for the clip's length instead.
    /// </summary>
    public float Duration;
    public UITweener.Style TweenStyle;
    public UITweener.Method TweenType = UITweener.Method.EaseInOut;
}

[System.Serializable]
public class NGUIUIShowValueWithAniBase : NGUIUIShowValueBase           //NGUIUISetActiveShowCtrller 開啟關閉設定基礎值(如果有用動畫的, 可以設定動畫)
{
    public Animation Ani;
    public string AniName;

    /// <summary>
    /// Caches the first Animation found, so later calls return it whatever object is passed in.
    /// </summary>
    protected Animation _CTargetAni;
    public Animation GetCopyTargetAni(GameObject obj)
    {
        if (_CTargetAni == null)
        {
            _CTargetAni = obj.GetComponent<Animation>();
        }

        return _CTargetAni;
    }
}

[System.Serializable]
public class NGUIUIActiveShow_FadeActiveValue : NGUIUIShowValueBase                     //NGUIUISetActiveShowCtrller 開啟關閉設定動作 (透明度)
{
    public bool SetDefaultValueOnAwake;
    /// <summary>
    /// When set, the show fades from the current alpha, or from the clone's alpha if a clone
    /// exists, instead of from From.
    /// </summary>
    public bool FromValueUseCurValue;
    public float DefaultValue;
    public float From;
    public float To;
}

[System.Serializable]
public class NGUIUIActiveShow_FadeDeactiveValue : NGUIUIShowValueBase                   //NGUIUISetActiveShowCtrller 開啟關閉設定動作 (透明度)
{
    public float To;
    public float Delay;                                                                 //開始動畫起始秒數
}

[System.Serializable]
public class NGUIUIActiveShow_MoveActiveValue : NGUIUIShowValueWithAniBase              //NGUIUISetActiveShowCtrller 開啟關閉設定動作 (位移)
{
    public bool SetDefaultValueOnAwake;
    public bool SetDefaultValueOnActive;
    public Vector3 DefaultValue;
    /// <summary>
    /// Defaults to true, so the move starts from wherever Target currently sits.
    /// </summary>
    public bool FromValueUseCurValue = true;
    public Vector3 From;
    public Vector3 To;
    public float Delay;
}

[System.Serializable]
public class NGUIUIActiveShow_MoveDeactiveValue : NGUIUIShowValueWithAniBase            //NGUIUISetActiveShowCtrller 開啟關閉設定動作 (位移)
{
    public Vector3 To;
    public float Delay;
}

[System.Serializable]
public class NGUIUIActiveShow_ScaleActiveValue : NGUIUIShowValueWithAniBase             //NGUIUISetActiveShowCtrller 開啟關閉設定動作 (縮放)
{
    public bool SetDefaultValueOnAwake;
    public bool SetDefaultValueOnActive;
    /// <summary>
    /// Defaults to one, the unscaled size.
    /// </summary>
    public Vector3 DefaultValue = Vector3.one;
    public bool FromValueUseCurValue = true;
    public Vector3 From;
    public Vector3 To = Vector3.one;                                                //設定物件的縮放大小
    public float Delay;
    public AniShowValueDefine.ScaleType EffectType = AniShowValueDefine.ScaleType.PopUp;		//運用 AnimationShowValueTool 功能實現大小變化效果的方式
}

[System.Serializable]
public class NGUIUIActiveShow_ScaleDeactiveValue : NGUIUIShowValueWithAniBase        //NGUIUISetActiveShowCtrller 開啟關閉設定動作 (縮放)
{
    public Vector3 To;
    public float Delay;
    /// <summary>
    /// Used only when ShowType is ByAniValueTool.
    /// </summary>
    public AniShowValueDefine.ScaleType EffectType = AniShowValueDefine.ScaleType.PopBack; //運用 AnimationShowValueTool 功能實現大小變化效果的方式
}
#endregion

#region --- CallBack Section ---
/// <summary>
/// Only the hidden Add, Remove and Clear notify listeners. Because they use new rather than
/// override, changes made through a Dictionary reference or through the indexer notify no one.
/// </summary>
public class CallBackDictionary<T1, T2> : Dictionary<T1, T2>
{
    private List<System.Action> List = new List<System.Action>();

    public CallBackDictionary(params System.Action[] callBackFunction)
    {
        for (int Index = 0, Cnt = callBackFunction.Length; Index < Cnt; Index++)
        {
            Register(callBackFunction[Index]);
        }
    }

    /// <summary>
    /// Duplicates are ignored, so each action runs at most once per change.
    /// </summary>
    public void Register(System.Action callBackFunction)
    {
        if (!List.Contains(callBackFunction))
        {
            List.Add(callBackFunction);
        }
    }

    public void Unregister(System.Action callBackFunction)
    {
        if (List.Contains(callBackFunction))
        {
            List.Remove(callBackFunction);
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key before DoCallBack is reached, so listeners are not
    /// told of a failed add.
    /// </summary>
    public new void Add(T1 key, T2 obj)
    {
        base.Add(key, obj);
        DoCallBack();
    }

    /// <summary>
    /// Notifies even when the key was absent and nothing was removed.
    /// </summary>
    public new void Remove(T1 key)
    {
        base.Remove(key);
        DoCallBack();
    }

    public new void Clear()
    {
        base.Clear();
        DoCallBack();
    }

    /// <summary>
    /// The list is copied first, so a listener that registers another during the loop is not called
    /// this round, and one that removes itself does not cut the loop short.
    /// </summary>
    public void DoCallBack()
    {
        System.Action[] Calls = List.ToArray();
        for (int Index = 0, Cnt = Calls.Length; Index < Cnt; Index++)
        {
            if (Calls[Index] != null)
            {
                Calls[Index]();
            }
        }
    }
}

/// <summary>
/// Works like CallBackDictionary for a list: only calls made through this type notify, and Remove
/// notifies even when the item was absent.
/// </summary>
public class CallBackList<T> : List<T>
{
    private List<System.Action> List = new List<System.Action>();

    public CallBackList(params System.Action[] callBackFunction)
    {
        for (int Index = 0, Cnt = callBackFunction.Length; Index < Cnt; Index++)
        {
            Register(callBackFunction[Index]);
        }
    }

    public void Register(System.Action callBackFunction)
    {
        if (!List.Contains(callBackFunction))
        {
            List.Add(callBackFunction);
        }
    }

    public void Unregister(System.Action callBackFunction)
    {
        if (List.Contains(callBackFunction))
        {
            List.Remove(callBackFunction);
        }
    }

    public new void Add(T obj)
    {
        base.Add(obj);
        DoCallBack();
    }

    public new void Remove(T obj)
    {
        base.Remove(obj);
        DoCallBack();
    }

    /// <summary>
    /// RemoveAt throws on an out-of-range index before any listener is called.
    /// </summary>
    public new void RemoveAt(int index)
    {
        base.RemoveAt(index);
        DoCallBack();
    }

    public new void Clear()
    {
        base.Clear();
        DoCallBack();
    }

    /// <summary>
    /// Runs a copy of the listener list, so a listener that registers or unregisters during the
    /// loop does not change this round.
    /// </summary>
    private void DoCallBack()
    {
        System.Action[] Calls = List.ToArray();
        for (int Index = 0, Cnt = Calls.Length; Index < Cnt; Index++)
        {
            if (Calls[Index] != null)
            {
                Calls[Index]();
            }
        }
    }
}

/// <summary>
/// Keeps update listeners in a list created on the first AddUpdateListener. Nothing here calls
/// DoListenerUpdate; it runs only when invoked from outside.
/// </summary>
public class CallBackListenerBase
{
    protected List<System.Action> UpdateListener;

    public virtual void AddUpdateListener(System.Action action)
    {
        if (UpdateListener == null)
        {
            UpdateListener = new List<System.Action>();
        }

        if (!UpdateListener.Contains(action))
        {
            UpdateListener.Add(action);
        }
    }

    public virtual void RemoveUpdateListener(System.Action action)
    {
        if (UpdateListener != null)
        {
            if (UpdateListener.Contains(action))
            {
                UpdateListener.Remove(action);
            }
        }
    }

    /// <summary>
    /// Iterates a copy, so listeners may add or remove listeners while being called.
    /// </summary>
    public virtual void DoListenerUpdate()
    {
        if (UpdateListener != null)
        {
            System.Action[] Listeners = UpdateListener.ToArray();
            for (int Index = 0, Cnt = Listeners.Length; Index < Cnt; Index++)
            {
                if (Listeners[Index] != null)
                {
                    Listeners[Index]();
                }
            }
        }
    }

    /// <summary>
    /// Empties the list and sets it back to null, so the next AddUpdateListener starts a fresh
    /// list.
    /// </summary>
    public virtual void Clear()
    {
        if (UpdateListener != null)
        {
            for (int Index = 0, Cnt = UpdateListener.Count; Index < Cnt; Index++)
            {
                UpdateListener[0] = null;
                UpdateListener.RemoveAt(0);
            }
            UpdateListener.Clear();
            UpdateListener = null;
        }
    }
}
#endregion
