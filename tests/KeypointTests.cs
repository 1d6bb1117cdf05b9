using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Keypoints, and the check that recognition images rest on. The compute shader is the engine stand-in's: a dispatch
// leaves the buffers empty, so no level finds a keypoint; the native plugin is its stand-in in stubs/NativeCVWrapper.
public class KeypointTests : StandInWorld
{
    [Fact]
    public void BlankShaderFindsNoKeypointsSoAnImageIsRefused()
    {
        var errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => { if (type != LogType.Log) errors.Add(text); };
        Application.logMessageReceived += onLog;
        try
        {
            Resources.StandInRegister("ORBDetection", new ComputeShader());
            new GameObject("detector").AddComponent<ImageKeypointDetect>();
            Player.Frame();

            Assert.Equal(0, ImageKeypointDetect.GetKeypointLength(new Texture2D(64, 48)));
            Assert.Empty(errors);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }
    }
}
