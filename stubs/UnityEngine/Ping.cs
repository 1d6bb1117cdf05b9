// Stand-in of the Unity engine: Ping, an ICMP echo sent on System.Net's Ping to the address as UNITY_STANDIN_URLMAP maps it; tracked as outside work as a web request is, so the next frame waits for the answer; done when it is in (a failed echo leaves it not done, time -1, as Unity's).
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        readonly Task<System.Net.NetworkInformation.PingReply> reply;

        public Ping(string address)
        {
            ip = address;
            reply = new System.Net.NetworkInformation.Ping().SendPingAsync(StandIn.Web.MapUrl(address), 2000);
            StandIn.Player.Track(reply);
        }

        public string ip { get; }
        public bool isDone => reply.IsCompletedSuccessfully && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success;
        public int time => isDone ? (int)reply.Result.RoundtripTime : -1;
    }
}
