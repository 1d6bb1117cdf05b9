/*
 * Abstracts a WebSocket client addressed by a URI, exchanging text or raw bytes, where bytes can
 * be sent as an array slice given by offset and count.
 */
using System;

namespace UniWeb
{
    public interface IWebSocket
    {
        Uri URI { get; set; }
        string Error { get; }
        bool Connected { get; }

        void Connect();
        void Send(string text);
        string RecvText();
        void Send(byte[] bytes);
        void Send(byte[] bytes, int offset, int count);
        byte[] Recv();
        void Close();

        void WaitForActivity();
    }
}
