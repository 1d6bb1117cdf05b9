using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//=================================
//呼叫方式
//1.方法名稱
//  直接呼叫為靜態   ex: ExeMethod.Exe()
//2.使用方法
//   2-1:Stop 
//   ex:1.string key = ExeMethod.Exe( ExeMethod.DelayActionRealTime(time,()=>{}) )
//      2.string key = ExeMethod.CountTime(time,(timeCount)=>{},()=>{});
//      3.string key = ExeMethod.LerpValue(time,fromValue,toValue,(value)=>{},()=>{});

//      if(ExeMethod.Stop(key))
//      {
//      }         
//       
//      if(ExeMethod.StopDelayAction( ()=>{} ))
//      {}

//=================================
public class ExeMethod : object {

    /// <summary>
    /// Cached helper instance, filled lazily by the Coroutine getter; every static method here
    /// routes through it.
    /// </summary>
    static ExeCoroutineHelper corIns = null;
    public static ExeCoroutineHelper Coroutine
    {
        get
        {
            // A Unity object that was destroyed compares equal to null here, so a lost helper is
            // looked up or created again on the next call.
            if (corIns == null)
            {
                // Reuses an ExeCoroutineHelper already in the scene before creating one, so
                // normally a single helper runs every scheduled routine.
                corIns = GetInstance<ExeCoroutineHelper>(true);
            }
            return corIns;
        }
    }
    /// <summary>
    /// 直接進行
    /// </summary>
    /// <param name="coroutine"></param>
    /// <returns></returns>
    public static string Exe(IEnumerator coroutine)
    {
        return Coroutine.Exe(coroutine, null);
    }
    /// <summary>
    /// 直接進行,並設定回呼方法
    /// </summary>
    /// <param name="coroutine">排程方法</param>
    /// <param name="doneCallBack">結束回呼</param>
    /// <returns>key</returns>
    public static string Exe(IEnumerator coroutine, Action doneCallBack)
    {
        return Coroutine.Exe(coroutine, doneCallBack);
    }
    /// <summary>
    /// 取個別Item Key
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static string GetKey(object target)
    {
        return Coroutine.GetKey(target);
    }
    /// <summary>
    /// 設定結束回呼
    /// </summary>
    /// <param name="coroutine"></param>
    /// <param name="doneCallBack"></param>
    /// <returns></returns>
    public static string ExeKeyByCallBack(IEnumerator coroutine, Action doneCallBack)
    {
        return Coroutine.ExeKeyByCallBack(coroutine, doneCallBack);
    }
    /// <summary>
    /// 直接進行,並指定Key
    /// </summary>
    /// <param name="assignKey"></param>
    /// <param name="coroutine"></param>
    /// <param name="doneCallBack"></param>
    public static string ExeByAssignKey(string assignKey, IEnumerator coroutine,Action doneCallBack=null)
    {
        return Coroutine.ExeByAssignKey(assignKey, coroutine, doneCallBack);
    }
    /// <summary>
    /// 停止方法
    /// </summary>
    /// <param name="callBack"></param>
    public static bool Stop(Action callBack)
    {
        return Coroutine.Stop(callBack);
    }
    /// <summary>
    /// 停止方法
    /// </summary>
    /// <param name="key"></param>
    public static bool Stop(string key)
    {
        return Coroutine.Stop(key);
    }
    /// <summary>
    /// 建立連續處理
    /// </summary>
    /// <param name="seqIndexCallBack">索引回呼</param>
    /// <returns></returns>
    public static ExeCoroutineHelper NewSeq(Action<int> seqIndexCallBack=null)
    {
        return Coroutine.NewSeq(seqIndexCallBack);
    }
    /// <summary>
    /// 直接建立並進行連續處裡
    /// </summary>
    /// <param name="coroutine"></param>
    /// <returns></returns>
    public static ExeCoroutineHelper NewSeq(IEnumerator coroutine)
    {
        // Same as passing a null index callback; the sequence starts with this coroutine as its
        // first step.
        return NewSeq(null,coroutine);
    }
    /// <summary>
    /// 直接建立並進行連續處裡
    /// </summary>
    /// <param name="coroutine"></param>
    /// <param name="seqIndexCallBack"></param>
    /// <returns></returns>
    public static ExeCoroutineHelper NewSeq(Action<int> seqIndexCallBack,IEnumerator coroutine)
    {
        return Coroutine.NewSeq(seqIndexCallBack).SeqExe(coroutine);
    }
    /// <summary>
    /// 直接建立並進行連續處裡
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public static ExeCoroutineHelper NewSeq(Action action)
    {
        return NewSeq(null,action);
    }
    public static ExeCoroutineHelper NewSeq(Action<int> seqIndexCallBack ,Action action)
    {
        return Coroutine.NewSeq(seqIndexCallBack).SeqExe(action);
    }
    public static ExeCoroutineHelper NewSeq(float waitDuration)
    {
        return NewSeq(null, waitDuration);
    }
    public static ExeCoroutineHelper NewSeq(Action<int> seqIndexCallBack, float waitDuration)
    {
        // The new sequence opens with a pause of waitDuration before any later step.
        return Coroutine.NewSeq(seqIndexCallBack).Wait(waitDuration);
    }
    /// <summary>
    /// 停止連續處理
    /// </summary>
    /// <param name="seqIndex"></param>
    /// <returns></returns>
    public static ExeCoroutineHelper StopSeq(int seqIndex)
    {
        return Coroutine.StopSeq(seqIndex);
    }
    /// <summary>
    /// 即時時間計數
    /// </summary>
    /// <param name="maxTime">最大時間</param>
    /// <param name="endCallBack">timeCount 結束時回呼</param>
    public static string CountTimeRealTime(float maxTime, Action endCallBack)
    {
        return Coroutine.CountTimeRealTime(maxTime, null, endCallBack);
    }
    /// <summary>
    ///即時時間計數
    /// </summary>
    /// <param name="maxTime">最大時間</param>
    /// <param name="listener">timeCount 回呼</param>
    /// <param name="endCallBack">timeCount 結束時回呼</param>
    public static string CountTimeRealTime(float maxTime, Action<float> listener, Action endCallBack)
    {
        return Coroutine.CountTimeRealTime(maxTime, listener, endCallBack);
    }
    /// <summary>
    /// 時間計數
    /// </summary>
    /// <param name="maxTime">最大時間</param>
    /// <param name="endCallBack">timeCount 結束時回呼</param>
    public static string CountTime(float maxTime, Action endCallBack)
    {
        return Coroutine.CountTime(maxTime, null, endCallBack);
    }
    /// <summary>
    /// 時間計數
    /// </summary>
    /// <param name="maxTime">最大時間</param>
    /// <param name="listener">timeCount 回呼</param>
    /// <param name="endCallBack">timeCount 結束時回呼</param>
    public static string CountTime(float maxTime, Action<float> listener, Action endCallBack)
    {
        return Coroutine.CountTime(maxTime, listener, endCallBack);
    }
    /// <summary>
    /// 停止計數時間
    /// </summary>
    public static bool StopCountTime(string key)
    {
        return Coroutine.Stop(key);
    }
    /// <summary>
    /// 停止計數時間
    /// </summary>
    public static bool StopCountTime(Action endCallBack)
    {
        return Coroutine.Stop(endCallBack);
    }
    /// <summary>
    /// 延遲式啟動關閉物件
    /// </summary>
    /// <param name="target"></param>
    /// <param name="active"></param>
    /// <param name="delayDuration"></param>
    public static string DelayActiveObject(GameObject target, bool active, float delayDuration)
    {
       // The key comes from the target object, so a second delayed call on the same object can be
       // stopped with StopDelayActiveObject, which derives the same key.
       return Coroutine.CountTimeByKey(Coroutine.GetKey(target), delayDuration, null, () =>
        { target.SetActive(active); });
    }
    public static bool StopDelayActiveObject(GameObject target)
    {
        // Must derive the key the same way DelayActiveObject does, or the pending activation is
        // not found.
        return Coroutine.Stop(Coroutine.GetKey(target));
    }
    /// <summary>
    /// 延遲一個Frame執行
    /// </summary>
    /// <param name="exeAction"></param>
    public static string DelayActionNextFrame(Action exeAction)
    {
        // Waits one frame's worth of scaled time, measured from the previous frame's deltaTime; at
        // 60 fps that is about 0.0167 s. With timeScale at 0 this delay is 0.
        return Coroutine.CountTime(Time.deltaTime, null, exeAction);
    }
    /// <summary>
    /// 延遲執行
    /// </summary>
    /// <param name="delayDuration">延遲秒數</param>
    /// <param name="exeAction">回呼</param>
    public static string DelayAction(float delayDuration, Action exeAction)
    {
        return Coroutine.CountTime(delayDuration, null, exeAction);
    }
    public static string DelayActionRealTimeNextFrame(Action exeAction)
    {
        // Unscaled frame time, so the one-frame delay still elapses when Time.timeScale is 0.
        return Coroutine.CountTimeRealTime(Time.unscaledDeltaTime, null, exeAction);
    }
    /// <summary>
    /// 及時: 延遲執行
    /// </summary>
    /// <param name="delayDuration">延遲秒數</param>
    /// <param name="exeAction">回呼</param>
    public static string DelayActionRealTime(float delayDuration, Action exeAction)
    {
        return Coroutine.CountTimeRealTime(delayDuration, null, exeAction);
    }
    /// <summary>
    /// 停止延遲方法
    /// </summary>
    /// <param name="key">延遲方法回傳的key</param>
    public static bool StopDelayAction(string key)
    {
        return Coroutine.Stop(key);
    }
    /// <summary>
    /// 停止延遲方法
    /// </summary>
    /// <param name="exeAction">相同類似exeAction</param>
    public static bool StopDelayAction(Action exeAction)
    {
        return Coroutine.Stop(exeAction);
    }
    /// <summary>
    /// 值內插
    /// </summary>
    /// <param name="lastKey"></param>
    /// <param name="duration">持續時間</param>
    /// <param name="fromValue">起始值</param>
    /// <param name="toValue">終止值</param>
    /// <param name="result">結果回呼</param>
    /// <param name="doneCallBack">完成回呼</param>
    /// <returns></returns>
    public static string LerpValueAndStopLast(string lastKey, float duration, float fromValue, float toValue, Action<float> result, Action doneCallBack=null)
    {
        // Stops whatever still runs under lastKey before starting a new tween under the same key,
        // so two tweens never feed the same result callback at once.
        Coroutine.Stop(lastKey);
        // The last argument false selects scaled game time; the RealTime variants pass true.
        return Coroutine.LerpValue(lastKey, duration, fromValue, toValue, result, doneCallBack, false);
    }
    public static string LerpValue(float duration, float fromValue, float toValue, Action<float> result, Action doneCallBack = null)
    {
        // The key is derived from the result callback, so the caller must keep the returned string
        // to stop this tween.
        return Coroutine.LerpValue(Coroutine.GetUniqueKey(result), duration, fromValue, toValue, result, doneCallBack, false);
    }
    public static string LerpValue(string key, float duration, float fromValue, float toValue, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(key, duration, fromValue, toValue, result, doneCallBack, false);
    }
    /// <summary>
    /// 值內插
    /// </summary>
    /// <param name="lastKey"></param>
    /// <param name="duration">持續時間</param>
    /// <param name="fromValue">起始值</param>
    /// <param name="toValue">終止值</param>
    /// <param name="aniCurve">動畫曲線</param>
    /// <param name="result">結果回呼</param>
    /// <param name="doneCallBack">完成回呼</param>
    /// <returns></returns>
    public static string LerpValueAndStopLast(string lastKey, float duration, float fromValue, float toValue, AnimationCurve aniCurve, Action<float> result, Action doneCallBack = null)
    {
        // Same stop-then-restart order as the linear version; the curve only changes how progress
        // is shaped between fromValue and toValue.
        Coroutine.Stop(lastKey);
        return Coroutine.LerpValue(lastKey, duration, fromValue, toValue,aniCurve, result, doneCallBack, false);
    }
    public static string LerpValue(float duration, float fromValue, float toValue, AnimationCurve aniCurve, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(Coroutine.GetUniqueKey(result), duration, fromValue, toValue, aniCurve, result, doneCallBack, false);
    }
    public static string LerpValue(string key, float duration, float fromValue, float toValue, AnimationCurve aniCurve, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(key, duration, fromValue, toValue, aniCurve, result, doneCallBack, false);
    }
    /// <summary>
    /// 及時: 值內插
    /// </summary>
    /// <param name="lastKey"></param>
    /// <param name="duration">持續時間</param>
    /// <param name="fromValue">起始值</param>
    /// <param name="toValue">終止值</param>
    /// <param name="result">結果回呼</param>
    /// <param name="doneCallBack">完成回呼</param>
    /// <returns></returns>
    public static string LerpValueAndStopLastRealTime(string lastKey, float duration, float fromValue, float toValue, Action<float> result, Action doneCallBack = null)
    {
        // Stop first, then restart under lastKey, timed by real time so a paused timeScale does
        // not freeze the tween.
        Coroutine.Stop(lastKey);
        return Coroutine.LerpValue(lastKey, duration, fromValue, toValue, result, doneCallBack,true);
    }
    public static string LerpValueRealTime(float duration, float fromValue, float toValue, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(Coroutine.GetUniqueKey(result), duration, fromValue, toValue, result, doneCallBack, true);
    }
    public static string LerpValueRealTime(string key, float duration, float fromValue, float toValue, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(key, duration, fromValue, toValue, result, doneCallBack, true);
    }
    /// <summary>
    /// 及時: 值內插
    /// </summary>
    /// <param name="lastKey"></param>
    /// <param name="duration">持續時間</param>
    /// <param name="fromValue">起始值</param>
    /// <param name="toValue">終止值</param>
    /// <param name="aniCurve">動畫曲線</param>
    /// <param name="result">結果回呼</param>
    /// <param name="doneCallBack">完成回呼</param>
    /// <returns></returns>
    public static string LerpValueAndStopLastRealTime(string lastKey, float duration, float fromValue, float toValue, AnimationCurve aniCurve, Action<float> result, Action doneCallBack = null)
    {
        // Curve-shaped version of the real-time restart; the key is reused as the new tween's key.
        Coroutine.Stop(lastKey);
        return Coroutine.LerpValue(lastKey, duration, fromValue, toValue, aniCurve, result, doneCallBack, true);
    }
    public static string LerpValueRealTime(float duration, float fromValue, float toValue, AnimationCurve aniCurve, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(Coroutine.GetUniqueKey(result), duration, fromValue, toValue, aniCurve, result, doneCallBack, true);
    }
    public static string LerpValueRealTime(string key, float duration, float fromValue, float toValue, AnimationCurve aniCurve, Action<float> result, Action doneCallBack = null)
    {
        return Coroutine.LerpValue(key, duration, fromValue, toValue, aniCurve, result, doneCallBack, true);
    }
    /// <summary>
    /// 停止值內插
    /// </summary>
    /// <param name="key">Lerp方法有回傳字串</param>
    /// <returns></returns>
    public static bool StopLerpValue(string key)
    {
        return Coroutine.Stop(key);
    }

    static T GetInstance<T>(bool autoGenerateNew = true) where T : Component
    {
        // Finds the first active object of type T in the loaded scenes; inactive ones are not
        // returned.
        T instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

        if (instance == null)
        {
            string name = typeof(T).Name;

            // A new object is only created in play mode; in the editor outside play mode this
            // returns null and the Coroutine getter will try again on the next call.
            if (autoGenerateNew && Application.isPlaying == true)
            {
                // The new GameObject is named after the type so it can be recognised in the
                // hierarchy.
                var go = new GameObject(name);
                instance = go.AddComponent<T>();
            }
        }

        return instance;
    }
}
