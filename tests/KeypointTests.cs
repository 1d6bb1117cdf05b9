using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// J30 (keypoints) and the check J9 rests on. The compute shader is the engine stand-in's: a dispatch
// leaves the buffers empty, so no level finds a keypoint and the native Nth_ElememtExt is never
// reached. The native NativeCVWrapper plugin is a device not on this machine and has no stand-in:
// OrbCal.Initialize calls its Initial() last, .NET throws DllNotFoundException there, and the loop
// logs it from Start as Unity does for a missing plugin; the shader and material are set by then.
public class KeypointTests : StandInWorld
{
    [Fact]
    public void BlankShaderFindsNoKeypointsSoAnImageIsRefused()
    {
        var logged = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) logged.Add(text); };
        Application.logMessageReceived += onLog;
        try
        {
            Resources.StandInRegister("ORBDetection", new ComputeShader());
            new GameObject("detector").AddComponent<ImageKeypointDetect>();
            Player.Frame();

            Assert.Equal(0, ImageKeypointDetect.GetKeypointLength(new Texture2D(64, 48)));
            Assert.Contains(logged, l => l.StartsWith(nameof(DllNotFoundException)));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Resources.StandInRegister("ORBDetection", null);
        }
    }

    [Fact]
    public void DetectWithoutTextureThrows()
    {
        var orb = new OrbCal();
        Assert.Throws<ArgumentNullException>(() => orb.KeypointDetect(null));
    }
}
