/*
 * Reports whether the device has network access. The synchronous check reads Unity's reachability
 * status and falls back to an HTTP fetch. The coroutine pings one of two fixed addresses and
 * reports through a callback. A non-empty UseURL overrides the host that UseGoogle picks for the
 * synchronous check, and UseGoogle alone picks the ping address. Callers reach the component
 * through the lazily cached ins property.
 */
using UnityEngine;
using System.Collections;
using System;

using System.IO;
using System.Net;

public class NetworkCheck : MonoBehaviour
{
    static NetworkCheck gInstance;
    /// <summary>
    /// Caches the first result of Method.GetInstance in gInstance. Unity's overloaded null check
    /// makes a destroyed instance count as null, so it is fetched again.
    /// </summary>
    public static NetworkCheck ins
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = Method.GetInstance<NetworkCheck>(true);
            }
            return gInstance;
        }
    }

    /// <summary>
    /// When true, IsConnected(string) reports connected without checking anything.
    /// </summary>
    bool OffLineMode = false;
    public bool UseGoogle = false;

    /// <summary>
    /// A non-empty UseURL takes precedence; otherwise UseGoogle picks between two fixed hosts.
    /// </summary>
    public bool IsConnected() {
        if (!string.IsNullOrEmpty(UseURL))
            return IsConnected(UseURL);

        if(UseGoogle) {
            return IsConnected("http://www.google.com/");
        } else {
            return IsConnected("http://www.baidu.com/");
        }
    }

    public bool IsConnected(bool useGoogle) {
        // The flag is stored on the component, so later IsConnected() and PingConnect calls keep
        // this choice.
        UseGoogle = useGoogle;
        return IsConnected();
    }


    public bool IsConnected(string hostedURL) {
        if (OffLineMode)
            return true;
        NetworkReachability internetReachability = Application.internetReachability;
        // Each of the three listed reachability states decides the result directly; the HTTP fetch
        // below runs only for a state not listed here.
        switch (internetReachability)
        {
            case NetworkReachability.NotReachable:
                return false;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
        }
        try
        {
            // WebRequest.Create in GetHtmlFromURL sits outside that method's try, so an invalid
            // URL throws here and this catch turns it into false.
            if (string.IsNullOrEmpty(GetHtmlFromURL(hostedURL)))
                return false;
           return true;
        }
        catch
        {
            return false;
        }
    }


    public string UseURL = "";
    public IEnumerator PingConnect(Action<bool> result) {
        string serverIP = "";
        if (UseGoogle)
        {
            serverIP = "203.66.155.50";
        }
        else
        {
            serverIP = "202.108.22.5";
        }
        Ping ping = new Ping(serverIP);

        // Elapsed time is summed from Time.deltaTime, so the 2 second limit follows scaled game
        // time and does not advance while the time scale is zero.
        float timeCounter = 0f;
        bool connectResult = true;
        WaitForEndOfFrame waitForEOF = new WaitForEndOfFrame();
        while (!ping.isDone)
        {
            yield return waitForEOF;

            if (timeCounter > 2f)
            {
                timeCounter = 0;
                Debug.Log("Link Timeout : " + ping.time);
                connectResult = false;
                break;
            }
            timeCounter += Time.deltaTime;
        }

        // On success the ping time is yielded once before the callback runs; on timeout the
        // callback receives false straight away.
        if (connectResult)
            yield return ping.time;

        result(connectResult);
    }

    string GetHtmlFromURL(string url) {
        string strResult = string.Empty;
        HttpWebRequest objRequest = WebRequest.Create(url) as HttpWebRequest;
        // Both limits are in milliseconds, capping connecting and reading at 4.5 seconds each.
        objRequest.Timeout = 4500;
        objRequest.ReadWriteTimeout = 4500;

        try
        {
            using (HttpWebResponse response = (HttpWebResponse)objRequest.GetResponse())
            {
                // Only status codes 200 to 298 are read; any other code that reaches this point
                // leaves strResult empty.
                if ((int)response.StatusCode >= 200 && (int)response.StatusCode < 299)
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        // At most 80 characters are read, yet all 80 buffer slots are appended,
                        // including unfilled '\0' ones. Any accepted response therefore gives an
                        // 80 character, non-empty string, even with an empty body.
                        char[] cs = new char[80];
                        sr.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            strResult += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            // Timeouts, read errors and the error statuses that GetResponse throws on all end here
            // with an empty string.
            return "";
        }

        return strResult;
    }

}
