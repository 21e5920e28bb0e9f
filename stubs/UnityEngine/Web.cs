// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm (real HTTP in the background, with
// Engine.HostMap sending named hosts to addresses on this machine), JsonUtility, and the Android
// bridge (AndroidJavaObject/AndroidJavaClass), which records each call as the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

public class WWWForm
{
    readonly List<KeyValuePair<string, string>> m_Fields = new();
    public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    public byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
        m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
}

public class WWW : CustomYieldInstruction, IDisposable
{
    /// <summary>
    /// Unity's WWW has no timeout of its own; this client gives up after 10 seconds and reports
    /// "Request timeout" as the error.
    /// </summary>
    static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    readonly CancellationTokenSource m_Cancel = new();
    volatile bool m_Done;
    static int s_Pending;
    byte[] m_Bytes = new byte[0];
    string m_Error;

    public WWW(string url) : this(url, null, null) { }
    public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
    public WWW(string url, byte[] postData) : this(url, postData, null) { }
    public WWW(string url, byte[] postData, Dictionary<string, string> headers)
    {
        this.url = url;
        Interlocked.Increment(ref s_Pending);
        Task.Run(() => Fetch(url, postData, headers));
    }

    // Real time passes while the network works: a frame with a request in flight waits for it up
    // to one frame's time.
    internal static void AwaitFrame() => SpinWait.SpinUntil(() => s_Pending == 0, (int)(Engine.FrameTime * 1000));

    public string url { get; }
    public bool isDone => m_Done;
    public override bool keepWaiting => !m_Done;
    public string error => m_Done ? m_Error : null;
    public byte[] bytes => m_Done ? m_Bytes : new byte[0];
    public string text
    {
        get
        {
            var b = bytes;
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }
    public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
    public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
    public void Dispose() => m_Cancel.Cancel();

    // A host named in Engine.HostMap is asked over plain http at its mapped address.
    internal static string MapUrl(string url)
    {
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
        if (Engine.HostMap.TryGetValue(uri.Host, out var addr) || Engine.HostMap.TryGetValue(uri.Authority, out addr))
            return (addr.Contains("://") ? addr.TrimEnd('/') : "http://" + addr) + uri.PathAndQuery;
        return url;
    }

    async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
    {
        try
        {
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, MapUrl(url));
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                string type = headers != null && headers.TryGetValue("Content-Type", out var ct) ? ct : "application/x-www-form-urlencoded";
                req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            if (headers != null)
                foreach (var h in headers) if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using var resp = await s_Client.SendAsync(req, m_Cancel.Token);
            m_Bytes = await resp.Content.ReadAsByteArrayAsync();
            if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
        }
        catch (Exception ex) { m_Error = ex is TaskCanceledException ? "Request timeout" : ex.Message; m_Bytes = new byte[0]; }
        finally { m_Done = true; Interlocked.Decrement(ref s_Pending); }
    }
}

// Serialized fields as Unity's serializer sees them: public or [SerializeField] fields of
// [Serializable] types, enums as ints, Object references as {"instanceID":n}.
public static class JsonUtility
{
    public static string ToJson(object obj) => ToJson(obj, false);
    public static string ToJson(object obj, bool prettyPrint)
    {
        if (obj == null) return "";
        using var ms = new MemoryStream();
        using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            WriteObject(w, obj, 0);
        return Encoding.UTF8.GetString(ms.ToArray());
    }

    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    public static object FromJson(string json, Type type)
    {
        if (string.IsNullOrEmpty(json)) return null;
        if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
        object obj = Serializer.NewInstance(type);
        using var doc = JsonDocument.Parse(json);
        ReadInto(doc.RootElement, ref obj);
        return obj;
    }
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
        using var doc = JsonDocument.Parse(json);
        ReadInto(doc.RootElement, ref objectToOverwrite);
    }

    static void WriteObject(Utf8JsonWriter w, object obj, int depth)
    {
        w.WriteStartObject();
        if (depth < 10)
            foreach (var f in Serializer.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
            }
        w.WriteEndObject();
    }

    static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
    {
        if (typeof(Object).IsAssignableFrom(t))
        {
            w.WriteStartObject();
            w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
            w.WriteEndObject();
        }
        else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
        else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
        else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
        else if (t == typeof(float)) w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
        else if (t == typeof(double)) w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture));
        else if (t.IsPrimitive) w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
        else if (t.IsArray || v is IList || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            w.WriteStartArray();
            if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, e, item, depth + 1);
            w.WriteEndArray();
        }
        else WriteObject(w, v ?? Serializer.NewInstance(t), depth);
    }

    static void ReadInto(JsonElement e, ref object obj)
    {
        if (e.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root is not an object.");
        var fields = Serializer.Fields(obj.GetType());
        foreach (var p in e.EnumerateObject())
        {
            var f = fields.FirstOrDefault(x => x.Name == p.Name);
            if (f == null || p.Value.ValueKind == JsonValueKind.Null) continue;
            if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
            f.SetValue(obj, ReadValue(p.Value, f.FieldType, f.GetValue(obj)));
        }
    }

    static object ReadValue(JsonElement e, Type t, object current)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Null: return current;
            case JsonValueKind.True:
            case JsonValueKind.False:
                return t == typeof(bool) ? e.GetBoolean() : Convert.ChangeType(e.GetBoolean() ? 1 : 0, t);
        }
        if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        if (t.IsEnum) return Enum.ToObject(t, (long)Number(e));
        if (t == typeof(bool)) return Number(e) != 0;
        if (t.IsPrimitive)
        {
            double d = Number(e);
            if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
        }
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var items = new List<object>();
            if (e.ValueKind == JsonValueKind.Array)
                foreach (var item in e.EnumerateArray())
                    items.Add(typeof(Object).IsAssignableFrom(et) ? null : ReadValue(item, et, DefaultOf(et)));
            if (t.IsArray)
            {
                var arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in items) list.Add(item);
            return list;
        }
        if (e.ValueKind != JsonValueKind.Object) return current;
        object obj = Serializer.NewInstance(t);
        ReadInto(e, ref obj);
        return obj;
    }

    static object DefaultOf(Type t) => t == typeof(string) ? null : t.IsValueType ? Activator.CreateInstance(t) : null;

    static double Number(JsonElement e)
    {
        if (e.ValueKind == JsonValueKind.Number) return e.GetDouble();
        if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
        return 0;
    }
}

// The device: every call is kept in Engine.DeviceCalls and answered from Engine.DeviceValues
// ("className.member"), else with nothing. Nothing throws.
public class AndroidJavaObject : IDisposable
{
    internal readonly string m_ClassName;
    internal AndroidJavaObject(string className, bool record) { m_ClassName = className; }
    public AndroidJavaObject(string className, params object[] args)
    {
        m_ClassName = className;
        Engine.DeviceCalls.Add("new " + className + "(" + FormatArgs(args) + ")");
    }

    public void Call(string methodName, params object[] args) => Record("Call", methodName, args);
    public T Call<T>(string methodName, params object[] args) { Record("Call", methodName, args); return Answer<T>(methodName); }
    public void CallStatic(string methodName, params object[] args) => Record("CallStatic", methodName, args);
    public T CallStatic<T>(string methodName, params object[] args) { Record("CallStatic", methodName, args); return Answer<T>(methodName); }
    public T Get<T>(string fieldName) { Engine.DeviceCalls.Add(m_ClassName + ".Get " + fieldName); return Answer<T>(fieldName); }
    public T GetStatic<T>(string fieldName) { Engine.DeviceCalls.Add(m_ClassName + ".GetStatic " + fieldName); return Answer<T>(fieldName); }
    public void Set<T>(string fieldName, T val)
    {
        Engine.DeviceCalls.Add(m_ClassName + ".Set " + fieldName + " = " + Format(val));
        Engine.DeviceValues[m_ClassName + "." + fieldName] = val;
    }
    public void SetStatic<T>(string fieldName, T val)
    {
        Engine.DeviceCalls.Add(m_ClassName + ".SetStatic " + fieldName + " = " + Format(val));
        Engine.DeviceValues[m_ClassName + "." + fieldName] = val;
    }
    /// <summary>
    /// The real AndroidJavaObject releases its Java reference on Dispose; here no Java object
    /// exists, so Dispose does nothing and calls may still be made afterwards.
    /// </summary>
    public void Dispose() { }
    public override string ToString() => m_ClassName;

    void Record(string kind, string method, object[] args) =>
        Engine.DeviceCalls.Add(m_ClassName + "." + kind + " " + method + "(" + FormatArgs(args) + ")");

    // An object-typed answer with nothing set is a new handle named after the member.
    T Answer<T>(string member)
    {
        string key = m_ClassName + "." + member;
        if (Engine.DeviceValues.TryGetValue(key, out var v))
        {
            if (v is T t) return t;
            if (v != null && Messages.TryConvert(v, typeof(T), out object c)) return (T)c;
            return default;
        }
        if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(key, false);
        return default;
    }

    static string FormatArgs(object[] args) => args == null ? "null" : string.Join(", ", args.Select(Format));
    static string Format(object a) => a switch
    {
        null => "null",
        bool b => b ? "true" : "false",
        string s => s,
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        Array arr => "[" + string.Join(", ", arr.Cast<object>().Select(Format)) + "]",
        _ => a.ToString(),
    };
}

public class AndroidJavaClass : AndroidJavaObject
{
    /// <summary>
    /// The real AndroidJavaClass looks the class up on the device and fails when it is missing;
    /// here any name is accepted, and, unlike the public AndroidJavaObject constructor, nothing is
    /// added to Engine.DeviceCalls.
    /// </summary>
    public AndroidJavaClass(string className) : base(className, false) { }
}
