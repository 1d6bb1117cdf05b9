// Replacement of the UniWeb library written from its callers: a WebSocket client handed on to ClientWebSocket, raising its events from its receiving thread.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UniWeb
{
    public class WebSocket
    {
        public event Action<MemoryStream> OnMessageRecvBinary;
        public event Action<string> OnMessageRecvText;
        public event Action<Exception> OnError;
        public event Action<WebSocket> OnClose;

        readonly string url;
        readonly ClientWebSocket socket = new ClientWebSocket();
        readonly object sendLock = new object();

        public Exception Exception { get; private set; }
        public bool Connected { get { return socket.State == WebSocketState.Open; } }

        public WebSocket(string url)
        {
            this.url = url;
        }

        /// <summary>Connects and receives on a background task; the protocol, if given, is asked of the server.
        /// The next frame of the player loop waits for the connection to open or fail, as for a web request.</summary>
        public void Connect(string protocol)
        {
            if (!string.IsNullOrEmpty(protocol)) socket.Options.AddSubProtocol(protocol);
            var opened = new TaskCompletionSource<bool>();
            UnityEngine.StandIn.Player.Track(opened.Task);
            Task.Run(async () =>
            {
                try
                {
                    await socket.ConnectAsync(new Uri(UnityEngine.StandIn.Web.MapUrl(url)), CancellationToken.None);
                    opened.SetResult(true);
                    var buffer = new byte[8192];
                    while (socket.State == WebSocketState.Open)
                    {
                        var message = new MemoryStream();
                        WebSocketReceiveResult r;
                        do
                        {
                            r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            message.Write(buffer, 0, r.Count);
                        } while (!r.EndOfMessage);
                        if (r.MessageType == WebSocketMessageType.Close)
                        {
                            if (socket.State == WebSocketState.CloseReceived) await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                            break;
                        }
                        if (r.MessageType == WebSocketMessageType.Text) OnMessageRecvText?.Invoke(Encoding.UTF8.GetString(message.ToArray()));
                        else OnMessageRecvBinary?.Invoke(message);
                    }
                }
                catch (Exception e)
                {
                    Exception = e;
                    OnError?.Invoke(e);
                }
                opened.TrySetResult(false);
                OnClose?.Invoke(this);
            });
        }

        public void Send(string text)
        {
            SendFrame(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text);
        }

        /// <summary>A count below zero sends from offset to the end.</summary>
        public void Send(byte[] buffer, int offset, int count)
        {
            SendFrame(new ArraySegment<byte>(buffer, offset, count < 0 ? buffer.Length - offset : count), WebSocketMessageType.Binary);
        }

        void SendFrame(ArraySegment<byte> data, WebSocketMessageType type)
        {
            lock (sendLock) socket.SendAsync(data, type, true, CancellationToken.None).GetAwaiter().GetResult();
        }

        public void Close()
        {
            if (socket.State == WebSocketState.Open)
                socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
