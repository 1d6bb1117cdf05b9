using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using ApiServerStandIn;

/// Starts the API server stand-in once, in-process on a free loopback port, and points the code's fixed hosts at it.
public static class ApiServerRunner
{
    static int port;

    public static string Root => "http://127.0.0.1:" + Start() + "/";

    /// The stand-in's own data folder.
    public static string DataDir => typeof(ApiServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ApiServerDataDir").Value;

    public static int Start()
    {
        if (port == 0)
        {
            port = Serve(DataDir);
        }
        PointAt(port);
        return port;
    }

    /// Starts a server on a free loopback port, on the given data folder.
    public static int Serve(string data)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new ApiServer(free, data, null).Start();
        return free;
    }

    /// Points the code's fixed hosts at the server on the given port.
    public static void PointAt(int serverPort)
    {
        string local = "http://127.0.0.1:" + serverPort;
        Environment.SetEnvironmentVariable("UNITY_STANDIN_URLMAP", "https://api.service.example=" + local + ";http://api.service.example=" + local
            + ";https://s3-ap-southeast-1.amazonaws.com/m4editor-resource.lantalio.com=" + local + "/files");
        UnityEngine.StandIn.Web.ReloadUrlMap();
    }
}
