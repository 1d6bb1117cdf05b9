/*
 * Runs Unity coroutines on one helper component under string keys, so each run can later be
 * stopped by its key or by its done callback. Every run is wrapped by _ExeCoroutine, which waits
 * for the inner coroutine, then frees the key and fires the callback stored in CallBack. The timer
 * and lerp methods build on this path. The Seq methods queue coroutines, actions and waits by
 * sequence number, and one runner coroutine keyed by that number drains each queue.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ExeCoroutineHelper : MonoBehaviour
{
    static ExeCoroutineHelper gInstance;
    /// <summary>
    /// Cached after the first GetInstance lookup. The Seq methods return it so their calls can
    /// chain.
    /// </summary>
    static ExeCoroutineHelper ins
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = GetInstance<ExeCoroutineHelper>();
            }
            return gInstance;
        }
    }

    /// <summary>
    /// CallBack maps a run's key to its done callback. ExeThread maps the key to every enumerator
    /// started for that run, so Stop can halt them all.
    /// </summary>
    Dictionary<string, System.Action> CallBack = new Dictionary<string, System.Action>();
    Dictionary<string, List<System.Collections.IEnumerator>> ExeThread = new Dictionary<string, List<System.Collections.IEnumerator>>();
    /// <summary>
    /// Creates the key's list on first use and ignores an enumerator that is already listed.
    /// </summary>
    void AddExeThread(string key, System.Collections.IEnumerator value)
    {
        if (!ExeThread.ContainsKey(key))
        {
            ExeThread.Add(key, new List<System.Collections.IEnumerator>());
        }

        if (!ExeThread[key].Contains(value))
        {
            ExeThread[key].Add(value);
        }
    }
    /// <summary>
    /// Only forgets the enumerators; it does not stop them.
    /// </summary>
    void RemoveExeThread(string key)
    {
        if (ExeThread.ContainsKey(key))
        {
            for (int i = 0, iMax = ExeThread[key].Count; i < iMax; ++i)
            {
                ExeThread[key][0] = null;
                ExeThread[key].RemoveAt(0);
            }
            ExeThread.Remove(key);
        }
    }











    #region Exe
    /// <summary>
    /// Keyed by the coroutine's hash, with a numeric suffix added if that key is taken.
    /// </summary>
    public string Exe(System.Collections.IEnumerator coroutine, System.Action doneCallBack = null)
    {
        return ExeByAssignKey(GetUniqueKey(coroutine), coroutine, doneCallBack);
    }

    /// <summary>
    /// consider it as single thread
    /// </summary>
    public string ExeKeyByCallBack(System.Collections.IEnumerator coroutine, System.Action doneCallBack)
    {
        // Keyed by the callback, so one callback cannot own two running keys. A null callback
        // gives an empty key, and ExeByAssignKey then falls back to a key taken from the
        // coroutine.
        return ExeByAssignKey(GetUniqueKey(doneCallBack), coroutine, doneCallBack);
    }
    /// <summary>
    /// Returns the key actually used, which may differ from assignKey: an empty assignKey or one
    /// already running is replaced by a key derived from the coroutine. If the coroutine is null or
    /// the derived key clashes, it logs an error and returns an empty string without starting
    /// anything.
    /// </summary>
    public string ExeByAssignKey(string assignKey, System.Collections.IEnumerator coroutine, System.Action doneCallBack = null)
    {
        if (coroutine == null)
        {
            Debug.LogError("coroutine = null");
            return "";
        }

        string key = "";
        if (string.IsNullOrEmpty(assignKey))
        {
            key = GetUniqueKey(coroutine);
        }
        else
        {
            key = ExeThread.ContainsKey(assignKey) ? GetUniqueKey(coroutine) : assignKey;
        }

        if (ExeThread.ContainsKey(key))
        {
            Debug.LogError("應該不會有一樣的Key才對 : " + key);
            return "";
        }

        // Done action order: the key and its callback are freed first, so the callback can start
        // new work under the same key.
        System.Collections.IEnumerator c_Exe = _ExeCoroutine(key, coroutine, () => {
            RemoveExeThread(key);

            if (CallBack.ContainsKey(key) && CallBack[key] != null)
            {
                System.Action done = CallBack[key];
                CallBack.Remove(key);
                done();
            }
        });

        // The wrapper is registered before it starts so that Stop(key) can find it. _ExeCoroutine
        // then adds the inner coroutine under the same key.
        AddExeThread(key, c_Exe);

        if (doneCallBack != null)
        {
            CallBack.Add(key, doneCallBack);
        }

        StartCoroutine(c_Exe);

        return key;
    }
    /// <summary>
    /// Finds the first key whose stored callback equals callBack by delegate equality and stops
    /// that run. Returns false when the callback is not registered, which includes runs started
    /// without one.
    /// </summary>
    public bool Stop(Action callBack)
    {
        if (CallBack.ContainsValue(callBack))
        {
            string key = "";
            foreach (KeyValuePair<string, Action> kv in CallBack)
            {
                if (kv.Value == callBack)
                {
                    key = kv.Key;
                    break;
                }
            }

            return Stop(key);

        }
        return false;
    }
    /// <summary>
    /// Stops every enumerator recorded under the key, both the wrapper and the inner coroutine, and
    /// drops the callback without calling it. Returns true only when the key was running and no
    /// StopCoroutine call threw. The key is forgotten in either case.
    /// </summary>
    public bool Stop(string key)
    {
        bool result = false;
        if (!string.IsNullOrEmpty(key))
        {
            if (ExeThread.ContainsKey(key))
            {
                result = true;

                try
                {
                    for (int i = 0, iMax = ExeThread[key].Count; i < iMax; ++i)
                    {
                        StopCoroutine(ExeThread[key][i]);
                    }
                }
                catch (System.Exception tEE)
                {
                    Debug.LogError(tEE);
                    result = false;
                }

                RemoveExeThread(key);
            }

            if (CallBack.ContainsKey(key))
            {
                CallBack.Remove(key);
            }
        }
        return result;
    }


    /// <summary>
    /// Yielding on the nested StartCoroutine makes the done action wait until the inner coroutine
    /// finishes. A run halted by Stop never reaches the done action.
    /// </summary>
    IEnumerator _ExeCoroutine(string threadKey, IEnumerator coroutine, Action doneCallBack)
    {
        AddExeThread(threadKey, coroutine);

        yield return StartCoroutine(coroutine);

        if (doneCallBack != null)
        {
            doneCallBack();
        }
    }

    public string GetKey(object obj)
    {
        string key = "";
        if (obj != null)
        {
            try
            {
                // A delegate is keyed by its method and target, as Unity's runtime hashes it; .NET
                // gives every delegate of one type and target the same hash.
                key = (obj is Delegate d ? d.Method.GetHashCode() ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(d.Target) : obj.GetHashCode()).ToString();
            }
            catch (Exception tEE)
            {
                Debug.LogError(tEE);
            }
        }
        return key;
    }
    /// <summary>
    /// Appends _1, _2 and so on until the key is free: if "1234" and "1234_1" are running, the
    /// result is "1234_2". An empty key from a null object is returned unchanged.
    /// </summary>
    public string GetUniqueKey(object obj)
    {
        string key = GetKey(obj);

        if (!string.IsNullOrEmpty(key))
        {
            int i = 0;
            string p_key = key;
            while (ExeThread.ContainsKey(key))
            {
                key = p_key + "_" + (++i).ToString();
            }
        }
        return key;
    }
    #endregion





    #region Count time
    public string CountTime(float maxTime, System.Action<float> listener, System.Action endCallBack)
    {
        return ExeKeyByCallBack(_CountTime(maxTime, listener, false), endCallBack);
    }
    public string CountTimeRealTime(float maxTime, System.Action<float> listener, System.Action endCallBack)
    {
        return ExeKeyByCallBack(_CountTime(maxTime, listener, true), endCallBack);
    }

    public string CountTimeByKey(string key, float maxTime, System.Action<float> listener, System.Action endCallBack)
    {
        return ExeByAssignKey(key, _CountTime(maxTime, listener, false), endCallBack);
    }
    public string CountTimeRealTimeByKey(string key, float maxTime, System.Action<float> listener, System.Action endCallBack)
    {
        return ExeByAssignKey(key, _CountTime(maxTime, listener, true), endCallBack);
    }




    /// <summary>
    /// Reports elapsed time to listener once per frame until it reaches maxTime, then reports
    /// exactly maxTime once and ends. With maxTime 1 and frames at 0, 0.4, 0.8 and 1.1 seconds, the
    /// listener receives 0, 0.4, 0.8 and then 1. A negative maxTime never ends and sends no final
    /// report. When realTime is set, it measures unscaled time since startup instead of Time.time.
    /// </summary>
    IEnumerator _CountTime(float maxTime, Action<float> listener, bool realTime = false)
    {
        float passedTime = 0f;
        float startTime = realTime ? Time.realtimeSinceStartup : Time.time;
        while (true)
        {
            if (realTime)
            {
                passedTime = Time.realtimeSinceStartup - startTime;
            }
            else
            {
                passedTime = Time.time - startTime;
            }

            if (maxTime >= 0f && passedTime >= maxTime)
            {
                break;
            }

            if (listener != null)
            {
                listener(passedTime);
            }

            yield return null;
        }

        if (maxTime >= 0f && listener != null)
        {
            listener(maxTime);
        }
    }
    #endregion




    #region Lerp value
    /// <summary>
    /// The value grows at a fixed rate per frame rather than being computed from elapsed time:
    /// going from 0 to 10 over 2 seconds adds 5 × deltaTime each frame. The closing
    /// listener(maxTime) call from _CountTime adds one more step, and then the end action sets
    /// exactly toValue. A null result starts nothing and returns an empty string.
    /// </summary>
    public string LerpValue(string key, float duration, float fromValue, float toValue, System.Action<float> result, System.Action doneCallBack = null, bool realTime = false)
    {
        if (result != null)
        {
            float rValue = fromValue;
            float deltaValue = (toValue - fromValue) / duration;

            if (realTime)
            {
                return CountTimeRealTimeByKey(key, duration, (float value) =>
                {
                    // The unscaled delta matches the real-time clock that CountTimeRealTimeByKey
                    // uses.
                    rValue += deltaValue * Time.unscaledDeltaTime;
                    result(rValue);
                }, () =>
                {
                    result(toValue);
                    if (doneCallBack != null)
                    {
                        doneCallBack();
                    }
                });
            }
            else
            {
                return CountTimeByKey(key, duration, (float value) =>
                {
                    rValue += deltaValue * Time.deltaTime;
                    result(rValue);

                }, () =>
                {
                    result(toValue);
                    if (doneCallBack != null)
                    {
                        doneCallBack();
                    }
                });
            }
        }
        return "";
    }
    /// <summary>
    /// Elapsed time is mapped onto the span between the curve's first and last keys. The curve's
    /// value is rescaled so the first key's value gives fromValue and the last key's gives toValue.
    /// With keys (0,0) and (1,1), duration 2 and values 10 to 20, at 1 second the curve is read at
    /// 0.5, and a reading of 0.5 yields 15.
    /// </summary>
    public string LerpValue(string key, float duration, float fromValue, float toValue, AnimationCurve aniCurve, System.Action<float> result, System.Action doneCallBack = null, bool realTime = false)
    {
        if (result != null)
        {
            if (aniCurve.length == 0)
            {
                Debug.LogError("aniCurve.length = 0");
                return "";
            }

            Keyframe start = aniCurve[0];
            Keyframe end = aniCurve[aniCurve.length - 1];

            float fTime = start.time;
            float fValue = start.value;

            float valueDelta = end.value - fValue;
            float timeRatio = (end.time - fTime) / duration;

            float rValue = 0f;

            if (realTime)
            {
                return CountTimeRealTimeByKey(key, duration, (float value) =>
                {
                    rValue = fromValue + (toValue - fromValue) * (aniCurve.Evaluate(fTime + timeRatio * value) - fValue) / valueDelta;
                    result(rValue);
                }, () =>
                {
                    result(toValue);
                    if (doneCallBack != null)
                    {
                        doneCallBack();
                    }
                });
            }
            else
            {
                return CountTimeByKey(key, duration, (float value) =>
                {
                    rValue = fromValue + (toValue - fromValue) * (aniCurve.Evaluate(fTime + timeRatio * value) - fValue) / valueDelta;
                    result(rValue);

                }, () =>
                {
                    result(toValue);
                    if (doneCallBack != null)
                    {
                        doneCallBack();
                    }
                });
            }
        }
        return "";
    }
    #endregion






    #region Seq exe
    /// <summary>
    /// The current sequence number. Every SeqExe and Wait call joins whichever sequence this holds
    /// at the moment of the call; it is 0 until the first NewSeq.
    /// </summary>
    int SeqIndex = 0;

    /// <summary>
    /// Starts a new sequence and passes its number to seqIndexCallBack; StopSeq needs that number
    /// later.
    /// </summary>
    public ExeCoroutineHelper NewSeq(System.Action<int> seqIndexCallBack = null)
    {
        SeqIndex++;

        if (seqIndexCallBack != null)
        {
            seqIndexCallBack(SeqIndex);
        }
        return ins;
    }
    /// <summary>
    /// Halts the runner and any step coroutine under the sequence key, then drops the steps still
    /// queued.
    /// </summary>
    public ExeCoroutineHelper StopSeq(int seqIndex)
    {
        string key = GetSeqIndexThreadKey(seqIndex);
        Stop(key);
        ClearSeqList(seqIndex);
        return ins;
    }
    public ExeCoroutineHelper SeqExe(System.Collections.IEnumerator coroutine)
    {
        CheckSeqList();
        SeqExeList[SeqIndex].Add(new SeqListFormat(coroutine));

        ExeSeqList();

        return ins;
    }
    public ExeCoroutineHelper SeqExe(System.Action action)
    {
        CheckSeqList();
        SeqExeList[SeqIndex].Add(new SeqListFormat(action));

        ExeSeqList();

        return ins;
    }
    public ExeCoroutineHelper Wait(float waitDuration)
    {
        CheckSeqList();
        SeqExeList[SeqIndex].Add(new SeqListFormat(waitDuration));

        ExeSeqList();

        return ins;
    }
    void CheckSeqList()
    {
        if (!SeqExeList.ContainsKey(SeqIndex))
        {
            SeqExeList.Add(SeqIndex, new List<SeqListFormat>());
        }
    }


    string GetSeqIndexThreadKey(int seqIndex)
    {
        return "GetSeqIndexKey_" + seqIndex;
    }

    void ExeSeqList() //執行一次
    {
        //連續呼叫會先進入緩衝區，等著被執行
        string SeqIndexThreadKey = GetSeqIndexThreadKey(SeqIndex);
        // A runner already draining this sequence picks up the new entry, because its loop
        // rechecks the count. Only an idle sequence gets a new runner.
        if (!ExeThread.ContainsKey(SeqIndexThreadKey))
        {
            ExeByAssignKey(SeqIndexThreadKey, _ExeSeqList(SeqIndexThreadKey, SeqIndex));
        }
    }



    Dictionary<int, List<SeqListFormat>> SeqExeList = new Dictionary<int, List<SeqListFormat>>();




    /// <summary>
    /// Runs the steps strictly one after another, head first. Each step coroutine is recorded under
    /// the thread key so StopSeq halts it too. The list is cleared once it is empty.
    /// </summary>
    IEnumerator _ExeSeqList(string threadKey, int seqIndex) //執行完清空SeqList
    {
        if (SeqExeList.ContainsKey(seqIndex))
        {
            while (SeqExeList[seqIndex].Count > 0)
            {
                SeqListFormat CurExeSeqList = SeqExeList[seqIndex][0];
                if (CurExeSeqList != null)
                {
                    if (CurExeSeqList.Coroutine != null)
                    {
                        AddExeThread(threadKey, CurExeSeqList.Coroutine);

                        yield return StartCoroutine(CurExeSeqList.Coroutine);

                        CurExeSeqList.Coroutine = null;
                    }

                    // Within one entry the order is coroutine, then action, then wait; each
                    // constructor fills only one of them.
                    if (CurExeSeqList.Action != null)
                    {
                        CurExeSeqList.Action();
                        CurExeSeqList.Action = null;
                    }

                    if (CurExeSeqList.WaitDuration > 0f)
                    {
                        // WaitForSeconds counts scaled time, and a zero or negative duration skips
                        // the wait.
                        yield return new WaitForSeconds(CurExeSeqList.WaitDuration);
                        CurExeSeqList.WaitDuration = 0f;
                    }

                    CurExeSeqList.Clear();
                }

                if (SeqExeList[seqIndex].Count > 0)
                {
                    SeqExeList[seqIndex][0] = null;
                    SeqExeList[seqIndex].RemoveAt(0);
                }
            }


            ClearSeqList(seqIndex);
        }
    }

    private class SeqListFormat
    {
        public IEnumerator Coroutine = null;
        public Action Action = null;
        public float WaitDuration = 0f;


        public SeqListFormat() { }
        public SeqListFormat(IEnumerator coroutine)
        {
            Coroutine = coroutine;
        }
        public SeqListFormat(Action action)
        {
            Action = action;
        }
        public SeqListFormat(float waitDuration)
        {
            WaitDuration = waitDuration;
        }

        public void Clear()
        {
            Coroutine = null;
            Action = null;
            WaitDuration = 0f;
        }
    }

    /// <summary>
    /// Empties the sequence's list but leaves that empty list in SeqExeList under its number.
    /// </summary>
    void ClearSeqList(int seqIndex)
    {
        if (SeqExeList.ContainsKey(seqIndex))
        {
            for (int i = 0, iMax = SeqExeList[seqIndex].Count; i < iMax; ++i)
            {
                if (SeqExeList[seqIndex][0] != null)
                {
                    SeqExeList[seqIndex][0].Clear();
                    SeqExeList[seqIndex][0] = null;
                }
                SeqExeList[seqIndex].RemoveAt(0);
            }
            SeqExeList[seqIndex].Clear();
        }
    }



    /// <summary>
    /// Prefers a component of type T already in the scene, then a GameObject named after T, and
    /// creates that object if none exists. A component is added only when autoGenerateNew is set
    /// and the application is playing; otherwise null can be returned.
    /// </summary>
    static T GetInstance<T>(bool autoGenerateNew = true) where T : Component
    {
        T instance = FindObjectOfType(typeof(T)) as T;
        if (instance == null)
        {
            string goName = typeof(T).Name;
            GameObject goT = GameObject.Find(goName);

            if (autoGenerateNew && Application.isPlaying)
            {
                if (goT == null)
                {
                    goT = new GameObject(goName);
                }

                instance = goT.AddComponent<T>();
            }
        }
        return instance;
    }
    #endregion
}
