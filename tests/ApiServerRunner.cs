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

    public static int Start()
    {
        // A zero port means the server has not started in this process; later calls only rewrite
        // the URL map and reload it.
        if (port == 0)
        {
            // Binding port 0 on loopback gets a free port, which is released at once so the server
            // can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string data = typeof(ApiServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ApiServerDataDir").Value;
            new ApiServer(free, data, null).Start();
            port = free;
        }
        string local = "http://127.0.0.1:" + port;
        // The fixed hosts are redirected to the local server; the storage host maps to its /files
        // path.
        Environment.SetEnvironmentVariable("UNITY_STANDIN_URLMAP", "https://api.service.example=" + local + ";http://api.service.example=" + local
            + ";https://s3-ap-southeast-1.amazonaws.com/m4editor-resource.lantalio.com=" + local + "/files");
        UnityEngine.StandIn.Web.ReloadUrlMap();
        return port;
    }
}
