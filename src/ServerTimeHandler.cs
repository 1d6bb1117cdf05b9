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

            // The length is read once per tick, so a listener added during the loop waits until
            // the next tick. Removing one during the loop can throw.
            for (int i = 0, length = TickTimeList.Count; i < length; i++)
            {
                if (TickTimeList[i] != null) TickTimeList[i].OnTickTime(CurrentTime);
            }
            yield return WaitFor1;
        }
    }
    #endregion
}
