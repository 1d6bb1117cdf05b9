/*
 * Wraps a WebSocket so callers can poll for received messages instead of handling events. Incoming
 * binary and text messages are buffered in two separate queues, each guarded by locking on the
 * queue itself, while connect, send and close serialize on a separate lock object. An auto-reset
 * wait handle is signalled on each received message, error or close, so a consumer can block in
 * WaitForActivity and then drain Recv and RecvText until they return null. Connect must run before
 * any send or close, since those calls use the socket it creates.
 */
namespace UniWeb {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    public class UniWebSocket: IWebSocket {
        public void WaitForActivity() {
            // Auto-reset means one Set releases one waiter, and several Sets before a wait
            // collapse into a single release, so after waking a caller should drain both queues
            // rather than read one message.
            this.ready.WaitOne();
        }

        private Queue<byte[]> incomingBinary = new Queue<byte[]>();
        private Queue<string> incomingText = new Queue<string>();
        private object wslock = new object();
        private WebSocket ws;
        private EventWaitHandle ready = new EventWaitHandle(false, EventResetMode.AutoReset);

        public void Send(string str) {
            lock (wslock) {
                ws.Send(str);
            }
        }

        /// <summary>
        /// Returns null when no text message is waiting and never blocks; pair it with
        /// WaitForActivity to wait.
        /// </summary>
        public string RecvText() {
            lock (incomingText) {
                if (incomingText.Count == 0) {
                    return null;
                } else {
                    return incomingText.Dequeue();
                }
            }
        }

        public Uri URI { get; set; }

        public void Connect() {
            lock (wslock) {
                ws = new WebSocket(URI.ToString());
                ws.OnMessageRecvBinary += OnMessageRecvBinary;
                ws.OnMessageRecvText += OnMessageRecvText;
                ws.OnError += OnError;
                ws.OnClose += OnClose;
                ws.Connect(null);
            }
        }

        void OnError(Exception e) {
            ready.Set();
        }

        void OnClose(WebSocket ws) {
            ready.Set();
        }

        public void Send(Byte[] buffer) {
            lock (wslock) {
                ws.Send(buffer, 0, -1);
            }
        }

        public void Send(byte[] buffer, int offset, int count) {
            lock (wslock) {
                ws.Send(buffer, offset, count);
            }
        }

        /// <summary>
        /// Returns null when the binary queue is empty, so null means nothing is buffered right
        /// now.
        /// </summary>
        public byte[] Recv() {
            lock (incomingBinary) {
                if (incomingBinary.Count == 0) {
                    return null;
                } else {
                    return incomingBinary.Dequeue();
                }
            }
        }

        public void Close() {
            lock (wslock) {
                ws.Close();
            }
        }

        public bool Connected {
            get {
                return ws != null && ws.Connected;
            }
        }

        public string Error {
            get {
                if(ws != null) {
                    return ws.Exception?.Message;
                }
                return null;
            }
        }

        void OnMessageRecvBinary(MemoryStream stream) {
            lock (incomingBinary) {
                // Set runs while the queue lock is held, so a woken reader that calls Recv waits
                // on that lock until the enqueue below has finished.
                ready.Set();
                incomingBinary.Enqueue(stream.ToArray());
            }
        }

        void OnMessageRecvText(string text) {
            lock (incomingText) {
                ready.Set();
                incomingText.Enqueue(text);
            }
        }
    }
}
