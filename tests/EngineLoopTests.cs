using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class EngineLoopTests : StandInWorld
{
    class Probe : MonoBehaviour
    {
        public string log = "";
        void Awake() => log += "A";
        void OnEnable() => log += "E";
        void Start() => log += "S";
        void Update() => log += "U";
        void OnDisable() => log += "D";
        void OnDestroy() => log += "X";
    }

    [Fact]
    public void LifecycleFollowsActivationAndDestroy()
    {
        var go = new GameObject("probe");
        go.SetActive(false);
        var p = go.AddComponent<Probe>();
        Assert.Equal("", p.log);
        go.SetActive(true);
        Player.Frames(2);
        go.SetActive(false);
        Object.Destroy(go);
        Assert.True(go != null);
        Player.Frame();
        Assert.Equal("AESUUDX", p.log);
        Assert.True(go == null);
    }
}
