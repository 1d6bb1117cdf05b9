// Replacement of the UniWeb library written from its callers: an HTTP request and its response, handed on to HttpClient.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace UniWeb
{
    public class Response
    {
        public int status;
        public byte[] Bytes = new byte[0];
        public Headers headers = new Headers();
        public string Text { get { return Encoding.UTF8.GetString(Bytes); } }
    }

    public class Request
    {
        /// <summary>Asked about each server certificate; null accepts what the system accepts.</summary>
        public static RemoteCertificateValidationCallback OnValidateServerCertificate;

        static HttpClient client;
        static HttpClient Client
        {
            get
            {
                if (client == null)
                {
                    var handler = new HttpClientHandler();
                    handler.ServerCertificateCustomValidationCallback = (msg, cert, chain, errors) =>
                        OnValidateServerCertificate == null ? errors == SslPolicyErrors.None : OnValidateServerCertificate(msg, cert, chain, errors);
                    client = new HttpClient(handler);
                }
                return client;
            }
        }

        public string method;
        public Uri uri;
        public Headers Headers = new Headers();
        public byte[] Bytes;
        public Response Response;
        public Exception Exception;
        public bool IsDone;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        public string Text
        {
            get { return Bytes == null ? null : Encoding.UTF8.GetString(Bytes); }
            set { Bytes = value == null ? null : Encoding.UTF8.GetBytes(value); }
        }

        public void Send()
        {
            IsDone = false;
            var task = Task.Run(async () =>
            {
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), UnityEngine.StandIn.Web.MapUrl(uri.ToString()));
                    if (Bytes != null) msg.Content = new ByteArrayContent(Bytes);
                    var lines = new MemoryStream();
                    var writer = new BinaryWriter(lines);
                    Headers.WriteTo(writer);
                    writer.Flush();
                    foreach (var line in Encoding.UTF8.GetString(lines.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int colon = line.IndexOf(':');
                        string name = line.Substring(0, colon), value = line.Substring(colon + 1).Trim();
                        if (!msg.Headers.TryAddWithoutValidation(name, value) && msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(name, value);
                    }
                    var answer = await Client.SendAsync(msg).ConfigureAwait(false);
                    var response = new Response { status = (int)answer.StatusCode, Bytes = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false) };
                    foreach (var h in answer.Headers) foreach (var v in h.Value) response.headers.Add(h.Key, v);
                    foreach (var h in answer.Content.Headers) foreach (var v in h.Value) response.headers.Add(h.Key, v);
                    Response = response;
                }
                catch (Exception e)
                {
                    Exception = e;
                }
                IsDone = true;
            });
            UnityEngine.StandIn.Player.Track(task);
        }
    }
}
