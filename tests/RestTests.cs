using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using PelbetecXR;
using UniWeb;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// UniWebSocket against a loopback echo server, ServerTimeHandler's ticks, ActiveObjectOnOff.
public class RestTests : StandInWorld
{
    static int FreePort()
    {
        // Binding to port 0 lets the OS pick an unused port; the probe is stopped so the server
        // can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// A WebSocket server on 127.0.0.1 that sends back each text message it gets.
    static HttpListener EchoServer(out int port)
    {
        port = FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // Only one context is accepted, so the server handles a single connection.
        Task.Run(async () =>
        {
            var ctx = await listener.GetContextAsync();
            var ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
            var buffer = new byte[1024];
            while (ws.State == WebSocketState.Open)
            {
                var r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                // A close frame is answered with the server's own close, which ends the loop.
                if (r.MessageType == WebSocketMessageType.Close) { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); break; }
                // Each received chunk is sent back with the same message type and end-of-message
                // flag, reusing one 1024-byte buffer.
                await ws.SendAsync(new ArraySegment<byte>(buffer, 0, r.Count), r.MessageType, r.EndOfMessage, CancellationToken.None);
            }
        });
        return listener;
    }

    [Fact]
    public void UniWebSocketSendsAndReceivesTheEcho()
    {
        using var server = EchoServer(out int port);
        // The map rewrites the host in the URI to the loopback port, and ReloadUrlMap makes the
        // change take effect.
        Environment.SetEnvironmentVariable("UNITY_STANDIN_URLMAP", "ws://echo.example=ws://127.0.0.1:" + port);
        Web.ReloadUrlMap();
        IWebSocket socket = new UniWebSocket { URI = new Uri("ws://echo.example/chat") };
        socket.Connect();
        // Connected only turns true once frames run, so the test pumps the player instead of
        // checking right after Connect.
        Assert.True(Player.RunUntil(() => socket.Connected));
        // Mixing ASCII and non-ASCII characters checks that the text comes back unchanged.
        socket.Send("hello 你好");
        string echo = null;
        // The first non-null RecvText result is stored in echo, so a later poll returning null
        // cannot lose it.
        Assert.True(Player.RunUntil(() => echo != null || (echo = socket.RecvText()) != null, 1000000));
        Assert.Equal("hello 你好", echo);
        Assert.Null(socket.Error);
        socket.Close();
        Assert.False(socket.Connected);
    }

    [Fact]
    public void UniWebSocketReportsARefusedConnection()
    {
        // Nothing listens on the freshly freed port, so the failure appears in Error after frames
        // run, not as an exception from Connect.
        IWebSocket socket = new UniWebSocket { URI = new Uri("ws://127.0.0.1:" + FreePort() + "/") };
        socket.Connect();
        Assert.True(Player.RunUntil(() => socket.Error != null, 1000000));
        Assert.False(socket.Connected);
        // The test only finishes if WaitForActivity returns after the failed connect.
        socket.WaitForActivity();
    }

    class Listener : IServerTime
    {
        public readonly List<DateTime> Ticks = new List<DateTime>();
        public void OnTickTime(DateTime time) => Ticks.Add(time);
    }

    [Fact]
    public void ServerTimeHandlerTicksRegisteredListenersEachSecond()
    {
        var start = new DateTime(2024, 5, 1, 12, 0, 0);
        var handler = ServerTimeHandler.ins;
        handler.CurrentTime = start;
        Listener kept = new Listener(), dropped = new Listener();
        handler.RegisterListener(kept);
        // Registering kept twice still gives it each tick once.
        handler.RegisterListener(kept);
        handler.RegisterListener(dropped);
        Player.RunFor(1.5f);
        handler.UnregisterListener(dropped);
        Player.RunFor(1.5f);
        Assert.Equal(new[] { start.AddSeconds(1), start.AddSeconds(2), start.AddSeconds(3) }, kept.Ticks);
        Assert.Equal(new[] { start.AddSeconds(1), start.AddSeconds(2) }, dropped.Ticks);
        // CurrentTime moves forward one second per tick.
        Assert.Equal(start.AddSeconds(3), handler.CurrentTime);
    }

    class OneShot : IServerTime
    {
        /// <summary>
        /// Removing itself from inside its own callback changes the listener set during dispatch;
        /// the test checks that the other listener and the clock carry on.
        /// </summary>
        public void OnTickTime(DateTime time) => ServerTimeHandler.ins.UnregisterListener(this);
    }

    [Fact]
    public void AListenerThatUnregistersInItsTickDoesNotStopTheClock()
    {
        var start = new DateTime(2024, 5, 1, 12, 0, 0);
        var handler = ServerTimeHandler.ins;
        handler.CurrentTime = start;
        var counter = new Listener();
        handler.RegisterListener(new OneShot());
        handler.RegisterListener(counter);
        Player.RunFor(2.5f);
        Assert.Equal(new[] { start.AddSeconds(1), start.AddSeconds(2), start.AddSeconds(3) }, counter.Ticks);
        Assert.Equal(start.AddSeconds(3), handler.CurrentTime);
    }

    [Fact]
    public void ActiveObjectOnOffTurnsTargetsOnAndOffAtAwakeOrAfterItsDelay()
    {
        GameObject on = new GameObject("on"), off = new GameObject("off");
        on.SetActive(false);
        var holder = new GameObject("switch");
        // The holder starts inactive so Awake waits until SetActive(true), when the target lists
        // are already filled; the switch happens then, with no frame run.
        holder.SetActive(false);
        var now = holder.AddComponent<ActiveObjectOnOff>();
        now.OnTargets.Add(on);
        now.OffTargets.Add(off);
        holder.SetActive(true);
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);

        var later = new GameObject("later");
        later.SetActive(false);
        var delayed = later.AddComponent<ActiveObjectOnOff>();
        delayed.OffTargets.Add(on);
        // With AwakeTrigger off and a 0.5 s delay, the target is still on after 0.4 s and off
        // after 0.6 s.
        delayed.AwakeTrigger = false;
        delayed.DelayDuration = 0.5f;
        later.SetActive(true);
        Player.RunFor(0.4f);
        Assert.True(on.activeSelf);
        Player.RunFor(0.2f);
        Assert.False(on.activeSelf);
    }
}
