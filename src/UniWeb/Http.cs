/*
 * Low-level HTTP/1.x helpers over raw streams: a case-insensitive multi-value header table,
 * constants for methods and header names, and static readers and writers. Reading takes lines up
 * to LF and collects key-value headers until a blank line. The body is then read either as
 * hex-sized chunks or by Content-Length. WriteResponse writes the reverse: a status line, headers,
 * a blank line and the body. HttpTransport opens a TCP connection to host and port, while the
 * stream it disposes is assigned by its user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Battlehub.RTCommon;
using Connect;
using UnityEngine;

namespace UniWeb
{
    public class Headers
    {
        /// <summary>
        /// Keys keep the spelling first used, and lookups compare lowercase forms, so
        /// Content-Length and content-length share one list.
        /// </summary>
        private Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();
        private StringBuilder sb = new StringBuilder();
        public void Add(string name, string value)
        {
            // Adding appends, so a repeated name keeps every value in insertion order.
            List<string> lst = GetAll(name);
            lst.Add(value);
        }

        public string Get(string name)
        {
            List<string> lst = GetAll(name);
            // A missing header reads as an empty string, not null.
            if (lst.Count == 0) return "";
            return lst[0];
        }

        public bool Contains(string name)
        {
            List<string> lst = GetAll(name);
            if (lst.Count == 0) return false;
            return true;
        }

        /// <summary>
        /// Scans every key with ToLower. A miss registers an empty list under the given name, so
        /// even Get and Contains leave an entry behind; such empty entries write no lines in
        /// WriteTo.
        /// </summary>
        public List<string> GetAll(string name)
        {
            foreach (string key in headers.Keys)
            {
                if (name.ToLower() == key.ToLower())
                {
                    return headers[key];
                }
            }

            List<string> lst = new List<string>();
            headers.Add(name, lst);
            return lst;
        }

        public void Set(string name, string value)
        {
            // Replaces all earlier values with the one given.
            List<string> lst = GetAll(name);
            lst.Clear();
            lst.Add(value);
        }

        public void Pop(string name)
        {
            // Unlike GetAll, removal matches the stored key exactly, case included.
            if (headers.ContainsKey(name))
            {
                headers.Remove(name);
            }
        }

        internal void WriteTo(BinaryWriter stream)
        {
            foreach (string key in headers.Keys)
            {
                foreach (string value in headers[key])
                {
                    // Each value becomes its own "Name: value" line ending in CRLF; the blank line
                    // that ends the header block is left to the caller.
                    stream.Write(Encoding.UTF8.GetBytes(key + ": " + value));
                    stream.Write(Http.EOL);
                }
            }
        }

        public void Clear()
        {
            headers.Clear();
        }

        public override string ToString()
        {
            // Values of a repeated header are joined with commas on one line, and the shared
            // StringBuilder is emptied before returning.
            foreach (string key in headers.Keys)
            {
                sb.AppendFormat("{0}:{1}\n", key, string.Join(",", GetAll(key).ToArray()));
            }
            string ret = sb.ToString();
            sb.Length = 0;
            return ret;
        }
    }

	public class Http
	{
		public const string GET = "GET";
		public const string PUT = "PUT";
		public const string POST = "POST";
		public const string DELETE = "DELETE";
		public const string HEAD = "HEAD";
		public const string OPTION = "OPTIONS";
		public const string PATCH = "PATCH";
		public const string TRACE = "TRACE";
		public const string CONNECT = "CONNECT";

		internal const string TRANSFER_ENCODING = "Transfer-Encoding";
		internal const string CHUNKED = "chunked";

		internal const string CONTENT_ENCODING = "Content-Encoding";
		internal const string GZIP = "gzip";

		internal const string CONTENT_LENGTH = "Content-Length";

		internal const string IF_NONE_MATCH = "If-None-Match";

		internal const string HOST = "Host";

		internal const string USER_AGENT = "User-Agent";

		internal const string ACCEPT_ENCODING = "Accept-Encoding";

		internal const string COOKIE = "Cookie";

		/// <summary>
		/// When reading, only the LF at index 1 is used as the line terminator.
		/// </summary>
		internal static byte[] EOL = new byte[] { (byte)'\r', (byte)'\n' }; // CR LF

		internal static UTF8Encoding enc = new UTF8Encoding();

		internal const string HTTPS = "https";
		internal const string WSS = "wss";

		internal const string SET_COOKIE = "Set-Cookie";
		internal const string LOCATION = "Location";
		internal const string HTTP1_0 = "HTTP/1.0";

		internal const string CONNECTION = "Connection";
		internal const string CLOSE = "CLOSE";
		internal const string ETAG = "etag";

		internal const string AUTHORIZATION = "Authorization";

		internal const string ACCEPT = "Accept";
		internal const string HTTP1_1 = "HTTP/1.1";

		internal const string UPGRADE = "upgrade";
		internal const string SEC_WEBSOCKET_KEY = "Sec-WebSocket-Key";
		internal const string SEC_WEBSOCKET_PROTOCOL = "Sec-WebSocket-Protocol";
		internal const string SEC_WEBSOCKET_VERSION = "Sec-WebSocket-Version";
		internal const string ORIGIN = "Origin";
		internal const string SEC_WEBSOCKET_ACCEPT = "Sec-Websocket-Accept";
		internal const string WEBSOCKET = "websocket";

		/// <summary>
		/// Reads one byte at a time up to LF and drops the LF; Trim then removes the preceding CR
		/// and surrounding spaces. I/O errors and end of stream both become HTTPException, so a
		/// line not ended by LF throws.
		/// </summary>
		internal static string ReadLine(Stream stream) {
			List<byte> bytes = new List<byte>();
			while(true) {
				int rd = -1;
				try {
					rd = stream.ReadByte();
				} catch (IOException) {
					throw new HTTPException("Terminated Stream");
				}
				if (rd == -1) throw new HTTPException("Unterminated Stream");
				byte bt = (byte)rd;
				if (bt == EOL[1])
					break;
				bytes.Add(bt);
			}
			var arr = bytes.ToArray();
			return enc.GetString(arr, 0, arr.Length).Trim();
		}

		internal static string[] ReadKeyValue(Stream stream) {
			string line = ReadLine(stream);
			// Null marks the blank line that closes a header block. A line without a colon also
			// yields null, which ends CollectHeaders just the same.
			if (line == "") return null;
			int i = line.IndexOf(':');
			if (i == -1) return null;
			return new string[] {
				line.Substring(0, i).Trim(),
				line.Substring(i + 1).Trim(),
			};
		}

        internal static void ReadChunks(Stream inputStream, Stream output, ref float progress)
        {
            byte[] buf = new byte[8192];
            while (true)
            {
                // Each chunk starts with its size in hex, e.g. "1A" is 26 bytes; size 0 marks the
                // last chunk and ends the loop.
                int i = int.Parse(ReadLine(inputStream), System.Globalization.NumberStyles.HexNumber);
                if (i == 0) break;
                if (i < 0) throw new HTTPException("Invalid Chunk Size");
                progress = 0f;
                int tot = i;
                while (i > 0)
                {
                    int b = inputStream.Read(buf, 0, buf.Length < i ? buf.Length : i);
                    if (b <= 0) throw new HTTPException("Unterminated Stream");
                    output.Write(buf, 0, b);
                    // Progress is per chunk and is computed before i drops. For a 20000-byte chunk
                    // read in 8192-byte slices it goes 0, then about 0.41, then about 0.82, and is
                    // set to 1 after the loop.
                    progress = 1f - (float)i / ((float)tot);
                    i -= b;
                }
                progress = 1f;
                // Skips the CRLF that follows each chunk's data.
                inputStream.ReadByte();
                inputStream.ReadByte();
            }
        }

        internal static void ReadBody(Stream inputStream, Stream output, Headers headers, bool strict, ref float progress)
        {
            byte[] buf = new byte[8192];
            int length = 0;
            // headers.Get returns an empty string when Content-Length is absent, so TryParse fails
            // and the other branch runs.
            if (int.TryParse(headers.Get(CONTENT_LENGTH), out length))
            {
                if (length > 0)
                {
                    int l = length;
                    while (l > 0)
                    {
                        int c = inputStream.Read(buf, 0, buf.Length < l ? buf.Length : l);
                        // A read of 0 stops early, leaving fewer than length bytes in output
                        // without an error.
                        if (c == 0) break;
                        l -= c;
                        output.Write(buf, 0, c);
                        progress = 1f - ((float)l) / ((float)length);
                    }
                }
            }
            else
            {
                // With no usable length, non-strict mode reads until the stream ends and strict
                // mode reads no body; progress is 1 either way.
                if (!strict)
                {
                    for (int c = inputStream.Read(buf, 0, buf.Length); 
					     c > 0; 
					     c = inputStream.Read(buf, 0, buf.Length)) {
                        output.Write(buf, 0, c);
                    }
                }
                progress = 1f;
            }
        }

		internal static void CollectHeaders(Stream inputStream, Headers headers) {
			while (true) {
				string[] kv = ReadKeyValue(inputStream);
				if (kv == null) break;
				headers.Add(kv[0], kv[1]);
			}
		}

		internal static void WriteResponse(Stream stream, int status, string message, Headers headers, byte[] bytes)
		{
			// A null body is sent as zero bytes with Content-Length 0.
			if (bytes == null) bytes = new byte[0];
			var bw = new BinaryWriter(stream);
			bw.Write(enc.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\n", status, message)));
			// Overwrites any Content-Length the caller set, and it does so in the passed Headers
			// object itself.
			headers.Set(CONTENT_LENGTH, bytes.Length.ToString());
			headers.WriteTo(bw);
			bw.Write(enc.GetBytes("\r\n"));
			bw.Write(bytes);
			bw.Flush();
		}
	}

    public class HTTPException : Exception
    {
        public HTTPException(string message) : base(message)
        {
        }
    }

    internal class HttpTransport : IDisposable
    {
        public string host;
        public int port;

        public System.Net.Sockets.TcpClient client;
        public Stream stream;

        public void Connect()
        {
            client = new System.Net.Sockets.TcpClient();
            client.Connect(host, port);
        }

        public void Dispose()
        {
            // stream must have been assigned before this call, or it throws
            // NullReferenceException.
            stream.Dispose();
        }
    }

}
