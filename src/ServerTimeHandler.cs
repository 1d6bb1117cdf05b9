using PelbetecXR;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerTimeHandler : MonoBehaviour
{
    #region Singleton
    private static ServerTimeHandler gInstance = null;
    /// <summary>
    /// Lazy singleton; the instance is looked up on first access and cached after that.
    /// </summary>
    public static ServerTimeHandler ins
    {
        get
        {
            if (gInstance == null) gInstance = Method.GetInstance<ServerTimeHandler>();
            return gInstance;
        }
    }
    #endregion

    private WaitForSeconds WaitFor1 = new WaitForSeconds(1);
    public DateTime CurrentTime;

    void Start() { StartCoroutine(TickTime()); }

    #region Method - Interface
    private List<IServerTime> TickTimeList = new List<IServerTime>();

    public void RegisterListener(IServerTime i)
    {
        // Adding a listener twice is ignored, so each listener gets one tick per second.
        if (!TickTimeList.Contains(i)) TickTimeList.Add(i);
    }
    public void UnregisterListener(IServerTime i)
    {
        if (TickTimeList.Contains(i)) TickTimeList.Remove(i);
    }

    /// <summary>
    /// Advances the clock by local one-second waits, so it can drift from real server time and
    /// keeps counting until it is set again.
    /// </summary>
    IEnumerator TickTime()
    {
        while (true)
        {
            CurrentTime = CurrentTime.AddSeconds(1);

            // The list is copied once per tick, so a listener added during the loop waits until
            // the next tick. A listener removed during the loop is not called for the rest of it.
            IServerTime[] snapshot = TickTimeList.ToArray();
            for (int i = 0, length = snapshot.Length; i < length; i++)
            {
                if (snapshot[i] != null && TickTimeList.Contains(snapshot[i])) snapshot[i].OnTickTime(CurrentTime);
            }
            yield return WaitFor1;
        }
    }
    #endregion
}
