// Stand-in of the application's web API server, written for this project's tests: it answers the endpoints that ServerConnector and M4EditorManager call, from the files in data/.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace ApiServerStandIn
{
    /// <summary>
    /// Settings: port from the first argument or APISERVER_PORT (default 8642); data folder from
    /// APISERVER_DATA (default: data/ beside the project); optional APISERVER_STATE, a writable
    /// folder where uploads are also kept and reloaded from. Without it uploads live in memory only.
    /// The shipped data files are only ever read.
    /// </summary>
    public static class Program
    {
        public const int DefaultPort = 8642;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("APISERVER_PORT");
            if (!string.IsNullOrWhiteSpace(portText) && (!int.TryParse(portText.Trim(), out port) || port <= 0 || port > 65535))
            {
                Console.Error.WriteLine("ApiServer: bad port '" + portText + "'");
                return 2;
            }

            string dataDir = FindDataDir();
            if (dataDir == null)
            {
                Console.Error.WriteLine("ApiServer: no data folder found (set APISERVER_DATA)");
                return 2;
            }
            string stateDir = Environment.GetEnvironmentVariable("APISERVER_STATE");
            if (string.IsNullOrWhiteSpace(stateDir)) stateDir = null;

            var server = new ApiServer(port, dataDir, stateDir);
            try
            {
                server.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ApiServer: cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }

            using (var stop = new ManualResetEventSlim(false))
            {
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                Console.WriteLine("ApiServer listening on http://127.0.0.1:" + port + "/");
                Console.Out.Flush();
                stop.Wait();
            }
            server.Stop();
            return 0;
        }

        static string FindDataDir()
        {
            string env = Environment.GetEnvironmentVariable("APISERVER_DATA");
            if (!string.IsNullOrWhiteSpace(env))
                return Directory.Exists(env) ? Path.GetFullPath(env) : null;

            var candidates = new List<string>();
            foreach (var attr in typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
                if (attr.Key == "ApiServerDataDir" && !string.IsNullOrEmpty(attr.Value)) candidates.Add(attr.Value);
            candidates.Add(Path.Combine(AppContext.BaseDirectory, "data"));
            candidates.Add(Path.Combine(Directory.GetCurrentDirectory(), "stubs", "ApiServer", "data"));
            candidates.Add(Path.Combine(Directory.GetCurrentDirectory(), "data"));
            foreach (var c in candidates)
                if (Directory.Exists(c) && File.Exists(Path.Combine(c, "events.json"))) return Path.GetFullPath(c);
            return null;
        }
    }

    /// <summary>
    /// The server: routes by path, reads the posted fields (query string, urlencoded or multipart
    /// body) and builds every answer from the data files and those fields.
    /// </summary>
    public sealed class ApiServer
    {
        static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
        };
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        static readonly Regex IdPattern = new Regex("^[A-Za-z0-9_-]{1,128}$");

        readonly int port;
        readonly string dataDir;
        readonly string stateDir;
        readonly HttpListener listener = new HttpListener();
        readonly ConcurrentDictionary<string, string> m4Uploads = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);
        readonly List<JsonObject> targetLog = new List<JsonObject>();
        readonly object stateLock = new object();
        Task loop;

        public ApiServer(int port, string dataDir, string stateDir)
        {
            this.port = port;
            this.dataDir = dataDir;
            this.stateDir = stateDir;
        }

        public void Start()
        {
            LoadState();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            loop = Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
            try { loop?.Wait(2000); } catch (Exception) { }
        }

        async Task AcceptLoop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { break; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        #region Request handling
        sealed class Answer
        {
            public int Status = 200;
            public string ContentType = "application/json; charset=utf-8";
            public byte[] Body = new byte[0];
            public string Note = "";
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
            Answer answer;
            Dictionary<string, string> fields = null;
            try
            {
                if (path.StartsWith("/files/", StringComparison.OrdinalIgnoreCase))
                {
                    answer = ServeFile(path.Substring("/files/".Length), req.HttpMethod);
                }
                else
                {
                    fields = ReadFields(req);
                    answer = Route(NormalizePath(path), req.HttpMethod, fields);
                }
            }
            catch (Exception e)
            {
                answer = new Answer { Status = 500, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(e.ToString()), Note = e.Message };
            }

            try
            {
                var res = ctx.Response;
                res.StatusCode = answer.Status;
                res.ContentType = answer.ContentType;
                res.ContentLength64 = answer.Body.Length;
                if (req.HttpMethod != "HEAD") res.OutputStream.Write(answer.Body, 0, answer.Body.Length);
                res.OutputStream.Close();
            }
            catch (Exception) { }

            Console.Error.WriteLine("[ApiServer] " + req.HttpMethod + " " + path + FieldsForLog(fields) + " -> " + answer.Status + " " + answer.Note);
        }

        static string NormalizePath(string path)
        {
            path = path.Trim().TrimEnd('/').ToLowerInvariant();
            return path.Length == 0 ? "/" : path;
        }

        Answer Route(string path, string method, Dictionary<string, string> f)
        {
            if (method != "GET" && method != "POST" && method != "HEAD")
                return ReplyAnswer("unknown_api", null);
            switch (path)
            {
                case "/":
                    return new Answer
                    {
                        ContentType = "text/plain; charset=utf-8",
                        Body = Encoding.UTF8.GetBytes("ApiServer stand-in; data: " + dataDir + "\n"),
                        Note = "root",
                    };
                case "/m4_interactive/validate_account": return ValidateAccount(f);
                case "/m4_interactive/fetch_data_by_account": return FetchDataByAccount(f);
                case "/m4_interactive/fetch_data_by_event_id": return FetchDataByEventId(f);
                case "/m4_interactive/fetch_data_by_interactive_id": return FetchDataByInteractiveId(f);
                case "/target/log/insert": return TargetLogInsert(f);
                case "/track_m4/fetch_m4_json": return FetchM4Json(f);
                case "/track_m4/insert": return InsertM4Json(f);
                case "/getmodel3dfilename/getdata": return GetModel3dFileName(f);
                default: return ReplyAnswer("unknown_api", null);
            }
        }
        #endregion

        #region Endpoints
        /// <summary> account + password (the lowercase MD5 hex of the typed password). </summary>
        Answer ValidateAccount(Dictionary<string, string> f)
        {
            string account = Field(f, "account");
            string password = Field(f, "password");
            if (account.Length == 0 || password.Length == 0) return ReplyAnswer("login_empty", null);
            JsonObject acc = FindAccount(account);
            if (acc == null) return ReplyAnswer("login_user_error", null);
            if (!string.Equals(Str(acc["password_md5"]), password, StringComparison.OrdinalIgnoreCase))
                return ReplyAnswer("login_password_error", null);
            string status = Str(acc["status"]);
            if (status.Length > 0 && !string.Equals(status, "active", StringComparison.OrdinalIgnoreCase))
                return ReplyAnswer("login_status_fail", null);
            return ReplyAnswer("login_success", null);
        }

        /// <summary> account: its events (event_data) and their interactives (m4_data). </summary>
        Answer FetchDataByAccount(Dictionary<string, string> f)
        {
            JsonObject acc = FindAccount(Field(f, "account"));
            if (acc == null) return ReplyAnswer("fetch_fail", null);
            JsonObject events = ReadData("events.json");
            var eventIds = Arr(acc["event_ids"]).Select(Str).ToList();

            var eventData = new JsonArray();
            foreach (var id in eventIds)
            {
                JsonObject ev = Arr(events["events"]).OfType<JsonObject>().FirstOrDefault(e => Str(e["id"]) == id);
                if (ev != null) eventData.Add(new JsonObject { ["id"] = ev["id"].DeepClone(), ["event_title"] = Str(ev["event_title"]) });
            }
            var m4Data = new JsonArray();
            foreach (JsonObject it in Arr(events["interactives"]).OfType<JsonObject>())
            {
                if (!eventIds.Contains(Str(it["event_id"]))) continue;
                m4Data.Add(new JsonObject
                {
                    ["M4ID"] = it["M4ID"]?.DeepClone(),
                    ["event_id"] = it["event_id"]?.DeepClone(),
                    ["interactive_id"] = it["interactive_id"]?.DeepClone(),
                    ["interactive_title"] = Str(it["interactive_title"]),
                });
            }
            return ReplyAnswer("fetch_success", r => { r["event_data"] = eventData; r["m4_data"] = m4Data; });
        }

        /// <summary>
        /// event_id + interactive_id: the tracks of that interactive of that event; with an empty
        /// interactive_id, the tracks of every interactive of the event.
        /// </summary>
        Answer FetchDataByEventId(Dictionary<string, string> f)
        {
            string eventId = Field(f, "event_id");
            string interactiveId = Field(f, "interactive_id");
            JsonObject events = ReadData("events.json");
            if (!Arr(events["events"]).OfType<JsonObject>().Any(e => Str(e["id"]) == eventId))
                return ReplyAnswer("fetch_fail", null);
            var interactives = Arr(events["interactives"]).OfType<JsonObject>()
                .Where(i => Str(i["event_id"]) == eventId && (interactiveId.Length == 0 || Str(i["interactive_id"]) == interactiveId))
                .ToList();
            if (interactives.Count == 0) return ReplyAnswer("fetch_fail", null);
            return ReplyAnswer("fetch_success", r => r["interactive_data"] = TrackList(interactives));
        }

        /// <summary> interactive_id: the tracks of that interactive (the M4 track last). </summary>
        Answer FetchDataByInteractiveId(Dictionary<string, string> f)
        {
            string interactiveId = Field(f, "interactive_id");
            JsonObject events = ReadData("events.json");
            var interactives = Arr(events["interactives"]).OfType<JsonObject>()
                .Where(i => interactiveId.Length > 0 && Str(i["interactive_id"]) == interactiveId).ToList();
            if (interactives.Count == 0) return ReplyAnswer("fetch_fail", null);
            return ReplyAnswer("fetch_success", r => r["interactive_data"] = TrackList(interactives));
        }

        /// <summary>
        /// id (the track id), os, udid, version: logs the scan and answers the track's M1/M3
        /// content in the InteractiveData shape.
        /// </summary>
        Answer TargetLogInsert(Dictionary<string, string> f)
        {
            string id = Field(f, "id");
            var entry = new JsonObject
            {
                ["time"] = DateTime.UtcNow.ToString("o"),
                ["id"] = id,
                ["os"] = Field(f, "os"),
                ["udid"] = Field(f, "udid"),
                ["version"] = Field(f, "version"),
            };
            TrackInfo t = FindTrack(id);
            entry["found"] = t != null;
            AppendTargetLog(entry);
            if (t == null) return ReplyAnswer("track_not_found", null);

            return ReplyAnswer("fetch_success", r =>
            {
                foreach (var kv in t.Data)
                {
                    if (kv.Key == "model3d_files" || kv.Key == "error_code" || kv.Key == "comment") continue;
                    r[kv.Key] = kv.Value?.DeepClone();
                }
                r["track_id"] = t.TrackId;
                if (t.Interactive != null)
                {
                    r["event_id"] = Str(t.Interactive["event_id"]);
                    r["event_title"] = t.Event != null ? Str(t.Event["event_title"]) : "";
                    r["interactive_id"] = Str(t.Interactive["interactive_id"]);
                    r["interactive_title"] = Str(t.Interactive["interactive_title"]);
                }
            });
        }

        /// <summary>
        /// track_id: the original (platform) asset bundle file names of the track's 3D model, in
        /// "comment"; an empty list for a track without a model.
        /// </summary>
        Answer GetModel3dFileName(Dictionary<string, string> f)
        {
            TrackInfo t = FindTrack(Field(f, "track_id"));
            if (t == null) return ReplyAnswer("track_not_found", null);
            var files = new JsonArray();
            foreach (JsonObject item in Arr(t.Data["model3d_files"]).OfType<JsonObject>())
            {
                files.Add(new JsonObject
                {
                    ["android_filename_ori"] = Str(item["android_filename_ori"]),
                    ["ios_filename_ori"] = Str(item["ios_filename_ori"]),
                });
            }
            return ReplyAnswer("fetch_success", r => r["comment"] = files);
        }

        /// <summary> track_id: the last uploaded M4 JSON of the track, else the shipped one. </summary>
        Answer FetchM4Json(Dictionary<string, string> f)
        {
            TrackInfo t = FindTrack(Field(f, "track_id"));
            if (t == null) return ReplyAnswer("track_not_found", null);

            string text;
            string source;
            if (m4Uploads.TryGetValue(t.TrackId, out text)) source = "upload";
            else
            {
                string file = Path.Combine(dataDir, "m4", t.TrackId + ".json");
                if (!File.Exists(file)) return ReplyAnswer("m4_empty", null);
                text = File.ReadAllText(file, Encoding.UTF8);
                source = "data";
            }
            var m4 = JsonNode.Parse(text, null, ReadOptions) as JsonObject;
            if (m4 == null) return ReplyAnswer("m4_empty", null);
            var answer = ReplyAnswer("fetch_success", r =>
            {
                foreach (var kv in m4)
                {
                    if (kv.Key == "error_code" || kv.Key == "comment") continue;
                    r[kv.Key] = kv.Value?.DeepClone();
                }
            });
            answer.Note += " (" + source + ")";
            return answer;
        }

        /// <summary>
        /// track_id + m4_json (form fields, as M4EditorManager posts them): keeps the JSON for the
        /// next fetch. Failures answer an HTTP error, the only thing that caller reads.
        /// </summary>
        Answer InsertM4Json(Dictionary<string, string> f)
        {
            string trackId = Field(f, "track_id");
            string json;
            if (f == null || !f.TryGetValue("m4_json", out json) || string.IsNullOrWhiteSpace(json) || trackId.Length == 0)
                return ReplyAnswer("insert_fail", null);
            TrackInfo t = FindTrack(trackId);
            if (t == null) return ReplyAnswer("insert_track_not_found", null);

            JsonObject m4;
            try { m4 = JsonNode.Parse(json, null, ReadOptions) as JsonObject; }
            catch (JsonException) { m4 = null; }
            if (m4 == null) return ReplyAnswer("insert_fail", null);

            string normalized = m4.ToJsonString(WriteOptions);
            m4Uploads[t.TrackId] = normalized;
            SaveUpload(t.TrackId, normalized);
            var answer = ReplyAnswer("insert_success", r => r["track_id"] = t.TrackId);
            answer.Note += " (" + normalized.Length + " chars)";
            return answer;
        }
        #endregion

        #region Data
        sealed class TrackInfo
        {
            public string TrackId;
            public JsonObject Data;
            public JsonObject Interactive;
            public JsonObject Event;
            public JsonObject Listing;
        }

        JsonObject ReadData(string relative)
        {
            string file = Path.Combine(dataDir, relative);
            if (!File.Exists(file)) return new JsonObject();
            return JsonNode.Parse(File.ReadAllText(file, Encoding.UTF8), null, ReadOptions) as JsonObject ?? new JsonObject();
        }

        JsonObject FindAccount(string account)
        {
            account = (account ?? "").Trim();
            if (account.Length == 0) return null;
            return Arr(ReadData("accounts.json")["accounts"]).OfType<JsonObject>()
                .FirstOrDefault(a => string.Equals(Str(a["account"]), account, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> A track is known when data/tracks/&lt;track_id&gt;.json exists. </summary>
        TrackInfo FindTrack(string trackId)
        {
            trackId = (trackId ?? "").Trim();
            if (!IdPattern.IsMatch(trackId)) return null;
            string file = Path.Combine(dataDir, "tracks", trackId + ".json");
            if (!File.Exists(file)) return null;
            var info = new TrackInfo { TrackId = trackId, Data = ReadData(Path.Combine("tracks", trackId + ".json")) };
            JsonObject events = ReadData("events.json");
            foreach (JsonObject it in Arr(events["interactives"]).OfType<JsonObject>())
            {
                JsonObject listing = Arr(it["tracks"]).OfType<JsonObject>().FirstOrDefault(tr => Str(tr["track_id"]) == trackId);
                if (listing == null) continue;
                info.Interactive = it;
                info.Listing = listing;
                info.Event = Arr(events["events"]).OfType<JsonObject>().FirstOrDefault(e => Str(e["id"]) == Str(it["event_id"]));
                break;
            }
            return info;
        }

        /// <summary>
        /// The interactive_data entries (id, title, type, track_id) of the given interactives; the
        /// type is the track's module type, or "m4" for a track whose content is M4 JSON.
        /// </summary>
        JsonArray TrackList(IEnumerable<JsonObject> interactives)
        {
            var list = new JsonArray();
            foreach (var it in interactives)
            {
                foreach (JsonObject tr in Arr(it["tracks"]).OfType<JsonObject>())
                {
                    string trackId = Str(tr["track_id"]);
                    TrackInfo t = FindTrack(trackId);
                    string type = "";
                    if (t != null)
                    {
                        if (t.Data["is_m4"] is JsonValue m && m.TryGetValue<bool>(out bool isM4) && isM4) type = "m4";
                        else
                        {
                            var first = Arr(t.Data["contents"]).OfType<JsonObject>().FirstOrDefault();
                            if (first != null) type = Str(first["type"]);
                        }
                    }
                    list.Add(new JsonObject
                    {
                        ["id"] = tr["id"]?.DeepClone(),
                        ["title"] = Str(tr["title"]),
                        ["type"] = type,
                        ["track_id"] = trackId,
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Builds an answer from the named entry of data/replies.json (error_code, comment and an
        /// optional http_status that is not sent), then lets the endpoint add its fields.
        /// </summary>
        Answer ReplyAnswer(string key, Action<JsonObject> fill)
        {
            JsonObject entry = ReadData("replies.json")[key] as JsonObject;
            var reply = new JsonObject();
            int status = 200;
            if (entry != null)
            {
                foreach (var kv in entry)
                {
                    if (kv.Key == "http_status")
                    {
                        int.TryParse(Str(kv.Value), out status);
                        if (status < 100) status = 200;
                        continue;
                    }
                    reply[kv.Key] = kv.Value?.DeepClone();
                }
            }
            fill?.Invoke(reply);
            return new Answer
            {
                Status = status,
                Body = Encoding.UTF8.GetBytes(reply.ToJsonString(WriteOptions)),
                Note = key,
            };
        }
        #endregion

        #region Files
        static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            [".png"] = "image/png",
            [".jpg"] = "image/jpeg",
            [".jpeg"] = "image/jpeg",
            [".gif"] = "image/gif",
            [".mp3"] = "audio/mpeg",
            [".wav"] = "audio/wav",
            [".mp4"] = "video/mp4",
            [".json"] = "application/json; charset=utf-8",
            [".txt"] = "text/plain; charset=utf-8",
        };

        /// <summary> GET/HEAD /files/&lt;path&gt;: the file under data/files/. </summary>
        Answer ServeFile(string relative, string method)
        {
            string root = Path.GetFullPath(Path.Combine(dataDir, "files")) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar)));
            if ((method != "GET" && method != "HEAD") || !full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full))
            {
                return new Answer { Status = 404, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes("not found: " + relative + "\n"), Note = "no file" };
            }
            string mime;
            if (!MimeTypes.TryGetValue(Path.GetExtension(full), out mime)) mime = "application/octet-stream";
            byte[] bytes = File.ReadAllBytes(full);
            return new Answer { ContentType = mime, Body = bytes, Note = bytes.Length + " bytes" };
        }
        #endregion

        #region Uploads and logs
        void LoadState()
        {
            if (stateDir == null) return;
            string dir = Path.Combine(stateDir, "m4");
            if (!Directory.Exists(dir)) return;
            foreach (var file in Directory.GetFiles(dir, "*.json"))
            {
                string id = Path.GetFileNameWithoutExtension(file);
                if (IdPattern.IsMatch(id)) m4Uploads[id] = File.ReadAllText(file, Encoding.UTF8);
            }
        }

        void SaveUpload(string trackId, string json)
        {
            if (stateDir == null) return;
            lock (stateLock)
            {
                string dir = Path.Combine(stateDir, "m4");
                Directory.CreateDirectory(dir);
                string file = Path.Combine(dir, trackId + ".json");
                string tmp = file + ".tmp";
                File.WriteAllText(tmp, json, new UTF8Encoding(false));
                File.Move(tmp, file, true);
            }
        }

        void AppendTargetLog(JsonObject entry)
        {
            lock (stateLock)
            {
                targetLog.Add(entry);
                if (stateDir == null) return;
                Directory.CreateDirectory(stateDir);
                File.AppendAllText(Path.Combine(stateDir, "target_log.jsonl"), entry.ToJsonString(WriteOptions) + "\n", new UTF8Encoding(false));
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Query string first, then the body: application/x-www-form-urlencoded (what WWWForm
        /// sends), multipart/form-data, or a JSON object. Body fields win.
        /// </summary>
        static Dictionary<string, string> ReadFields(HttpListenerRequest req)
        {
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            AddPairs(fields, HttpUtility.ParseQueryString(req.Url.Query ?? ""));

            if (!req.HasEntityBody) return fields;
            byte[] body;
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string type = (req.ContentType ?? "").ToLowerInvariant();
            if (type.StartsWith("multipart/form-data"))
            {
                ReadMultipart(fields, body, req.ContentType);
                return fields;
            }
            string text = Encoding.UTF8.GetString(body);
            if (type.Contains("json") || (type.Length == 0 && text.TrimStart().StartsWith("{")))
            {
                try
                {
                    if (JsonNode.Parse(text, null, ReadOptions) is JsonObject obj)
                        foreach (var kv in obj) fields[kv.Key] = Str(kv.Value);
                    return fields;
                }
                catch (JsonException) { }
            }
            AddPairs(fields, HttpUtility.ParseQueryString(text, Encoding.UTF8));
            return fields;
        }

        static void AddPairs(Dictionary<string, string> fields, NameValueCollection pairs)
        {
            foreach (string key in pairs.AllKeys)
                if (key != null) fields[key] = pairs[key] ?? "";
        }

        static void ReadMultipart(Dictionary<string, string> fields, byte[] body, string contentType)
        {
            var m = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (!m.Success) return;
            string boundary = "--" + m.Groups[1].Value;
            string all = Encoding.Latin1.GetString(body);
            foreach (var rawPart in all.Split(new[] { boundary }, StringSplitOptions.None))
            {
                string part = rawPart;
                if (part.StartsWith("--")) continue;
                if (part.StartsWith("\r\n")) part = part.Substring(2);
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0) continue;
                string headers = part.Substring(0, headerEnd);
                var nm = Regex.Match(headers, "name=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                if (!nm.Success) continue;
                string value = part.Substring(headerEnd + 4);
                if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                fields[nm.Groups[1].Value] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value));
            }
        }

        static string Field(Dictionary<string, string> f, string name)
        {
            string v;
            return f != null && f.TryGetValue(name, out v) && v != null ? v.Trim() : "";
        }

        static string FieldsForLog(Dictionary<string, string> f)
        {
            if (f == null || f.Count == 0) return "";
            return " {" + string.Join(", ", f.Select(kv => kv.Key + "=" + (kv.Value.Length > 60 ? "<" + kv.Value.Length + " chars>" : kv.Value))) + "}";
        }
        #endregion

        #region JSON helpers
        static string Str(JsonNode n)
        {
            if (n == null) return "";
            if (n is JsonValue v)
            {
                if (v.TryGetValue<string>(out string s)) return s;
                return v.ToJsonString();
            }
            return n.ToJsonString(WriteOptions);
        }

        static IEnumerable<JsonNode> Arr(JsonNode n)
        {
            return n is JsonArray a ? a : Enumerable.Empty<JsonNode>();
        }
        #endregion
    }
}
