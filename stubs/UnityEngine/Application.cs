// Stand-in of the Unity engine (UnityEngine): Application, PlayerPrefs, Debug, SystemInfo, Screen and JsonUtility, written for this project's build on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static bool isQuitting;
        /// <summary>
        /// version, productName, companyName and unityVersion are fixed strings here, whereas Unity
        /// reads them from the project's player settings and the running engine.
        /// </summary>
        public static string version => "1.0";
        public static string productName => "M4Editor";
        public static string companyName => "DefaultCompany";
        public static string identifier => "com." + companyName + "." + productName;
        public static string unityVersion => "2019.4.0f1";
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        /// <summary>
        /// Any operating system other than Windows gives LinuxPlayer, so macOS also reports
        /// LinuxPlayer, whereas Unity reports OSXPlayer there.
        /// </summary>
        public static RuntimePlatform platform =>
            System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows)
                ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Reachability and language are fixed values here, whereas Unity reports the device's
        /// actual connection and operating system language.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseTraditional;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; } = true;

        // All four folders live under one root: UNITY_STANDIN_DATA, else PlayerData/ in the working folder.
        internal static string Root
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                var root = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PlayerData" : env);
                return root.Replace('\\', '/').TrimEnd('/');
            }
        }

        static string Folder(string sub)
        {
            var path = Root + "/" + sub;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Each path lies under Root and its folder is created when the property is read, whereas
        /// Unity uses platform-specific locations.
        /// </summary>
        public static string persistentDataPath => Folder("PersistentData");
        public static string dataPath => Folder("Data");
        public static string streamingAssetsPath => Folder("Data/StreamingAssets");
        public static string temporaryCachePath => Folder("Cache");

        /// <summary>
        /// Only prints the URL, whereas Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit() => Quit(0);

        /// <summary>
        /// Sets flags and returns without ending the process, and exitCode is ignored; Unity's Quit
        /// shuts down a built player.
        /// </summary>
        public static void Quit(int exitCode)
        {
            isQuitting = true;
            StandIn.Player.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler == null) return;
            try { handler(condition, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("[Exception] in logMessageReceived: " + e); }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> values;
        static string loadedFrom;

        /// <summary>
        /// Prefs are kept in one JSON file under Root, unlike Unity, which uses the registry on
        /// Windows and platform-specific files elsewhere.
        /// </summary>
        static string FilePath => Application.Root + "/PlayerPrefs.json";

        static Dictionary<string, JToken> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, JToken>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        try
                        {
                            foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties()) values[p.Name] = p.Value;
                        }
                        catch (Exception e) { Console.Error.WriteLine("[Warning] PlayerPrefs file unreadable: " + e.Message); }
                    }
                }
                return values;
            }
        }

        // Forgets what was loaded, so the next call reads the file again (a test with a new root starts clean).
        public static void StandInReset() { values = null; loadedFrom = null; }

        static void Write()
        {
            var o = new JObject();
            foreach (var kv in values) o[kv.Key] = kv.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, o.ToString(Formatting.Indented));
        }

        /// <summary>
        /// Every set, DeleteKey and DeleteAll rewrites the whole file at once, whereas Unity keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, JToken value)
        {
            Values[key] = value;
            Write();
        }

        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue(value));

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var v) && v.Type == JTokenType.Float ? (float)v : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save() { if (values != null) Write(); }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        /// <summary>
        /// Writes to standard output for Log and to standard error for every other type, instead of
        /// Unity's console and log file; context objects passed to the public overloads are
        /// ignored.
        /// </summary>
        static void Emit(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string label = type == LogType.Log ? "Log" : type.ToString();
            var line = "[" + label + "] " + text;
            if (type == LogType.Log) Console.Out.WriteLine(line); else Console.Error.WriteLine(line);
            Application.RaiseLog(text, type == LogType.Exception && message is Exception e ? e.StackTrace ?? "" : "", type);
        }

        public static void Log(object message) => Emit(LogType.Log, message);
        public static void Log(object message, Object context) => Emit(LogType.Log, message);
        public static void LogWarning(object message) => Emit(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Emit(LogType.Warning, message);
        public static void LogError(object message) => Emit(LogType.Error, message);
        public static void LogError(object message, Object context) => Emit(LogType.Error, message);

        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            var text = exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine("[Exception] " + text + (exception?.StackTrace != null ? "\n" + exception.StackTrace : ""));
            Application.RaiseLog(text, exception?.StackTrace ?? "", LogType.Exception);
        }

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));

        public static void Assert(bool condition) { if (!condition) Emit(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Emit(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) => Assert(condition, message);
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Emit(LogType.Assert, string.Format(format, args)); }

        /// <summary>
        /// The drawing calls and Break do nothing here; in Unity they draw lines in the Scene view
        /// and pause the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from a SHA-1 hash of the machine name alone, so two machines with the same name
        /// share it; Unity does not derive it from the machine name.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = SHA1.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Select(b => b.ToString("x2")));
            }
        }

        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>
        /// Memory sizes, the graphics device name and the texture limit are fixed numbers here, not
        /// read from the device as in Unity.
        /// </summary>
        public static int systemMemorySize => 16384;
        public static string graphicsDeviceName => "Stand-in (no rendering)";
        public static int graphicsMemorySize => 1024;
        public static bool supportsComputeShaders => true;
        public static int maxTextureSize => 16384;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here, whereas in Unity they are read-only and follow the
        /// actual window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static float dpi => 96f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static Rect safeArea => new Rect(0, 0, width, height);

        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);

        /// <summary>
        /// Applies width, height and fullscreen at once and ignores the refresh rate; Unity applies
        /// the switch at the end of the frame and uses the rate.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    // Unity's serializer rules on Newtonsoft.Json: public fields and [SerializeField] fields, no properties,
    // [NonSerialized] skipped, enums as numbers, [Serializable] classes nested, lists and arrays;
    // null strings, lists and nested classes are written as empty values, as Unity writes them;
    // UnityEngine.Object references are written as {"instanceID":n} and read back to the live object.
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var type = obj.GetType();
            if (type.IsPrimitive || obj is string || type.IsEnum || obj is IEnumerable) return "{}";
            var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                Serializer.Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            try
            {
                using (var r = new JsonTextReader(new StringReader(json)))
                    return Serializer.Deserialize(r, type);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            try
            {
                using (var r = new JsonTextReader(new StringReader(json)))
                    Serializer.Populate(r, objectToOverwrite);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        static JsonSerializer serializer;
        static JsonSerializer Serializer => serializer ?? (serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            ReferenceLoopHandling = ReferenceLoopHandling.Error,
            FloatFormatHandling = FloatFormatHandling.Symbol,
            Culture = System.Globalization.CultureInfo.InvariantCulture,
        }));

        internal static bool IsSerializableType(Type t, int depth = 0)
        {
            if (depth > 2) return false;
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !IsCollection(t.GetElementType()) && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !IsCollection(t.GetGenericArguments()[0]) && IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (typeof(IDictionary).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)) break;
                chain.Insert(0, t);
            }
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && !(t.IsValueType && t.Namespace == "UnityEngine")) continue;
                    if (f.Name.Contains("<")) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    yield return f;
                }
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonContract CreateContract(Type objectType)
            {
                var c = base.CreateContract(objectType);
                if (c is JsonObjectContract oc && !objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo ctor)
                    oc.DefaultCreator = () => ctor.Invoke(null);
                else if (c is JsonObjectContract oc2 && !objectType.IsValueType && !objectType.IsAbstract)
                    oc2.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                var field = (FieldInfo)member;
                p.PropertyName = field.Name;
                p.Readable = p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new UnityValueProvider(field);
                var ft = field.FieldType;
                Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(ft)) p.Converter = ObjectRefConverter.Instance;
                else if (element != null && typeof(Object).IsAssignableFrom(element)) p.ItemConverter = ObjectRefConverter.Instance;
                return p;
            }
        }

        // Reads fields as Unity writes them: a null string, list, array or nested class comes out empty.
        sealed class UnityValueProvider : IValueProvider
        {
            readonly FieldInfo field;
            public UnityValueProvider(FieldInfo field) { this.field = field; }

            public void SetValue(object target, object value) => field.SetValue(target, value);

            public object GetValue(object target)
            {
                var v = field.GetValue(target);
                if (v != null) return v;
                var t = field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                if (typeof(Object).IsAssignableFrom(t)) return null;
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
                if (!Recursive(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo c)
                    return c.Invoke(null);
                return null;
            }

            static readonly Dictionary<Type, bool> recursive = new Dictionary<Type, bool>();

            static bool Recursive(Type t)
            {
                lock (recursive)
                {
                    if (!recursive.TryGetValue(t, out var r)) recursive[t] = r = Reaches(t, t, new HashSet<Type>());
                    return r;
                }
            }

            static bool Reaches(Type from, Type target, HashSet<Type> seen)
            {
                if (!seen.Add(from)) return false;
                foreach (var f in SerializedFields(from))
                {
                    var ft = f.FieldType;
                    if (ft.IsArray) ft = ft.GetElementType();
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) ft = ft.GetGenericArguments()[0];
                    if (ft.IsPrimitive || ft == typeof(string) || ft.IsEnum || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == target || Reaches(ft, target, seen)) return true;
                }
                return false;
            }
        }

        sealed class ObjectRefConverter : JsonConverter
        {
            public static readonly ObjectRefConverter Instance = new ObjectRefConverter();
            static readonly Dictionary<int, WeakReference<Object>> known = new Dictionary<int, WeakReference<Object>>();

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var o = value as Object;
                int id = 0;
                if (!Object.IsNull(o))
                {
                    id = o.GetInstanceID();
                    lock (known) known[id] = new WeakReference<Object>(o);
                }
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(id);
                writer.WriteEndObject();
            }

            /// <summary>
            /// Resolves only ids that an earlier ToJson in this process wrote and whose object is
            /// still alive; Unity resolves the instance ID of any live object.
            /// </summary>
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (!(token is JObject jo) || !(jo["instanceID"] is JValue idv) || idv.Type != JTokenType.Integer) return null;
                Object o = null;
                lock (known) if (known.TryGetValue((int)idv, out var wr)) wr.TryGetTarget(out o);
                return !Object.IsNull(o) && objectType.IsInstanceOfType(o) ? o : null;
            }
        }
    }
}
