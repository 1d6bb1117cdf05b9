using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts in an empty scene at time 0, with its own data folder.
public abstract class StandInWorld : IDisposable
{
    protected readonly string DataRoot;

    protected StandInWorld()
    {
        DataRoot = Path.Combine(Path.GetTempPath(), "m4tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", DataRoot);
        PlayerPrefs.StandInReset();
        Player.Reset();
    }

    public virtual void Dispose()
    {
        Player.Reset();
        try { Directory.Delete(DataRoot, true); } catch (IOException) { }
    }
}
