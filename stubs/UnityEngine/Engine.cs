// Stand-in for Unity's engine (UnityEngine): the player loop and the host API (Engine), plus
// Time, Input, Screen, Application, QualitySettings and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float FrameTime = 1f / 60f;

    // Host-visible state.
    public static readonly List<string> Errors = new();
    public static readonly List<string> GuiLabels = new();
    public static readonly List<string> DeviceCalls = new();
    public static readonly Dictionary<string, object> DeviceValues = new();
    public static readonly Dictionary<string, string> HostMap = new(StringComparer.OrdinalIgnoreCase);
    public static readonly List<string> OpenedUrls = new();
    public static bool Quiet;
    public static bool QuitRequested;
    public static int LoadedLevel = -1;
    public static string LoadedLevelName;
    public static string PersistentDataPath;
    public static Vector3 MousePosition { get => Input.mousePosition; set => Input.mousePosition = value; }

    // Scene state, in creation order.
    internal static readonly List<GameObject> s_Objects = new();
    internal static readonly List<Component> s_Components = new();
    internal static readonly List<MonoBehaviour> s_Behaviours = new();
    internal static readonly List<Collider> s_Colliders = new();
    internal static readonly List<Rigidbody> s_Bodies = new();
    internal static readonly List<Camera> s_Cameras = new();
    internal static readonly List<(Object obj, double due)> s_PendingDestroy = new List<(Object, double)>();
    internal static readonly List<InvokeEntry> s_Invokes = new();
    internal static readonly List<Coroutine> s_Coroutines = new();
    internal static int s_Defer;
    internal static double s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime;
    internal static float s_TimeScale = 1f;
    internal static int s_FrameCount;

    static Engine()
    {
        PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        if (string.IsNullOrEmpty(PersistentDataPath)) PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        var hosts = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS");
        if (!string.IsNullOrEmpty(hosts))
            foreach (var pair in hosts.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) HostMap[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
    }

    public static void Reset()
    {
        foreach (var g in s_Objects) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
        s_Objects.Clear(); s_Components.Clear(); s_Behaviours.Clear(); s_Colliders.Clear(); s_Bodies.Clear();
        s_Cameras.Clear(); s_PendingDestroy.Clear(); s_Invokes.Clear(); s_Coroutines.Clear();
        Physics.s_Pairs.Clear();
        s_Defer = 0;
        s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = 0;
        s_TimeScale = 1f;
        s_FrameCount = 0;
        Input.Clear();
        Screen.Reset();
        QualitySettings.Reset();
        AudioListener.volume = 1f;
        GuiLabels.Clear(); DeviceCalls.Clear(); DeviceValues.Clear(); Errors.Clear(); OpenedUrls.Clear();
        QuitRequested = false;
        LoadedLevel = -1;
        LoadedLevelName = null;
        Messages.ClearCache();
        Serializer.ClearCache();
    }

    // Runs the host's scene layout with Awake/OnEnable deferred, then wakes every component on
    // active objects in creation order, as a scene load does.
    public static void Load(Action build)
    {
        s_Defer++;
        try { build(); }
        finally { s_Defer--; }
        foreach (var c in s_Components.ToArray()) Refresh(c);
    }

    public static void MarkPrefab(GameObject root)
    {
        root.m_PrefabFlag = true;
        RefreshHierarchy(root);
    }

    public static void KeyDown(KeyCode key) => Input.Press(key);
    public static void KeyUp(KeyCode key) => Input.Release(key);
    public static void MouseDown(int button) => Input.Press(KeyCode.Mouse0 + button);
    public static void MouseUp(int button) => Input.Release(KeyCode.Mouse0 + button);

    public static List<GameObject> Roots() => SceneObjects().Where(g => g.transform.parent == null).ToList();
    public static List<GameObject> AllObjects() => SceneObjects().ToList();
    public static GameObject Find(string name) => SceneObjects().FirstOrDefault(g => g.m_Name == name);
    internal static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(g => !g.m_Destroyed && !g.IsPrefab);

    public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

    /// <summary>
    /// Every frame advances a fixed 1/60 s, scaled by timeScale, whatever real time has passed,
    /// while Unity measures deltaTime from the clock. Coroutines resume here after LateUpdate and
    /// OnGUI; Unity resumes yield null and WaitForSeconds after Update and before LateUpdate.
    /// </summary>
    public static void Frame()
    {
        s_FrameCount++;
        s_UnscaledDeltaTime = FrameTime;
        s_DeltaTime = (double)(FrameTime * s_TimeScale);
        s_Time += s_DeltaTime;
        s_UnscaledTime += s_UnscaledDeltaTime;
        Input.BeginFrame();

        int n = s_Behaviours.Count;
        for (int i = 0; i < n; i++)
        {
            var b = s_Behaviours[i];
            if (b.m_Live && !b.m_Started) { b.m_Started = true; Messages.Invoke(b, "Start", Messages.NoArg); }
        }
        Pass("Update");
        // Physics steps once per frame by the scaled frame delta, after Update; Unity runs it in
        // steps of fixedDeltaTime, zero or more per frame, before Update.
        Physics.Step((float)s_DeltaTime);
        Pass("LateUpdate");
        GuiLabels.Clear();
        Pass("OnGUI");
        RunInvokes();
        WWW.AwaitFrame();
        RunCoroutines();
        RunDestroys();
        Prune();
    }

    static void Pass(string method)
    {
        int n = s_Behaviours.Count;
        for (int i = 0; i < n; i++)
        {
            var b = s_Behaviours[i];
            if (b.m_Live && b.m_Started) Messages.Invoke(b, method, Messages.NoArg);
        }
    }

    internal static void Register(Component c)
    {
        s_Components.Add(c);
        if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        else if (c is Collider col) s_Colliders.Add(col);
        else if (c is Rigidbody rb) s_Bodies.Add(rb);
        else if (c is Camera cam) s_Cameras.Add(cam);
    }

    // Brings a component's lifecycle in line with its object's state: Awake once when its
    // object is active, then OnEnable/OnDisable as it becomes live or not.
    internal static void Refresh(Component c)
    {
        if (s_Defer > 0 || c.m_Destroyed || c.m_GameObject == null) return;
        var go = c.m_GameObject;
        bool active = go.activeInHierarchy && !go.IsPrefab;
        if (active && !c.m_Awoken)
        {
            c.m_Awoken = true;
            if (c is MonoBehaviour mb) Messages.Invoke(mb, "Awake", Messages.NoArg);
            if (c.m_Destroyed) return;
            active = go.activeInHierarchy && !go.IsPrefab;
        }
        bool live = active && c.EnabledFlag && c.m_Awoken;
        if (live && !c.m_Live)
        {
            c.m_Live = true;
            c.EngineEnable();
            if (c is MonoBehaviour mb) Messages.Invoke(mb, "OnEnable", Messages.NoArg);
        }
        else if (!live && c.m_Live)
        {
            c.m_Live = false;
            c.EngineDisable();
            if (c is MonoBehaviour mb) Messages.Invoke(mb, "OnDisable", Messages.NoArg);
        }
        if (!go.activeInHierarchy && c is MonoBehaviour owner)
            foreach (var co in s_Coroutines) if (co.owner == owner) co.done = true;
    }

    internal static void RefreshHierarchy(GameObject go)
    {
        if (s_Defer > 0 || go == null) return;
        foreach (var g in go.Hierarchy(true).ToList())
            foreach (var c in g.m_Components.ToArray()) Refresh(c);
    }

    internal static void DestroyNow(Object o, bool messages)
    {
        if (o is null || o.m_Destroyed) return;
        if (o is GameObject go)
        {
            var all = go.Hierarchy(true).ToList();
            var comps = all.SelectMany(g => g.m_Components).ToList();
            if (messages)
            {
                foreach (var c in comps)
                    if (c.m_Live && !c.m_Destroyed)
                    {
                        c.m_Live = false;
                        c.EngineDisable();
                        if (c is MonoBehaviour mb) Messages.Invoke(mb, "OnDisable", Messages.NoArg);
                    }
                foreach (var c in comps)
                    if (c.m_Awoken && !c.m_Destroyed && c is MonoBehaviour mb) Messages.Invoke(mb, "OnDestroy", Messages.NoArg);
            }
            foreach (var g in all) g.m_Destroyed = true;
            foreach (var c in comps) Kill(c);
            go.transform.DetachRaw();
        }
        else if (o is Transform)
            Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
        else if (o is Component c)
        {
            if (messages && c.m_Live)
            {
                c.m_Live = false;
                c.EngineDisable();
                if (c is MonoBehaviour mb) Messages.Invoke(mb, "OnDisable", Messages.NoArg);
            }
            if (messages && c.m_Awoken && c is MonoBehaviour mb2 && !c.m_Destroyed) Messages.Invoke(mb2, "OnDestroy", Messages.NoArg);
            Kill(c);
            c.m_GameObject?.m_Components.Remove(c);
        }
        else o.m_Destroyed = true;
    }

    static void Kill(Component c)
    {
        c.m_Destroyed = true;
        c.m_Live = false;
        if (c is MonoBehaviour mb)
        {
            foreach (var e in s_Invokes) if (e.target == mb) e.cancelled = true;
            foreach (var co in s_Coroutines) if (co.owner == mb) co.done = true;
        }
    }

    static void RunDestroys()
    {
        for (int i = 0; i < s_PendingDestroy.Count; i++)
        {
            var (obj, due) = s_PendingDestroy[i];
            if (due > s_Time + 1e-9) continue;
            s_PendingDestroy.RemoveAt(i--);
            DestroyNow(obj, true);
        }
    }

    static void Prune()
    {
        s_Objects.RemoveAll(g => g.m_Destroyed);
        s_Components.RemoveAll(c => c.m_Destroyed);
        s_Behaviours.RemoveAll(c => c.m_Destroyed);
        s_Colliders.RemoveAll(c => c.m_Destroyed);
        s_Bodies.RemoveAll(c => c.m_Destroyed);
        s_Cameras.RemoveAll(c => c.m_Destroyed);
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour target;
        public string method;
        public double due, repeat;
        public int frame;
        public bool cancelled;
    }

    internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
    {
        if (repeat >= 0 && repeat <= 0.00001f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F"); return; }
        s_Invokes.Add(new InvokeEntry { target = b, method = method, due = s_Time + Math.Max(0f, time), repeat = repeat, frame = s_FrameCount });
    }

    // An Invoke fires at the first invoke pass of a later frame whose scaled time reaches it.
    static void RunInvokes()
    {
        int n = s_Invokes.Count;
        for (int i = 0; i < n; i++)
        {
            var e = s_Invokes[i];
            if (e.cancelled) continue;
            if (!e.target) { e.cancelled = true; continue; }
            if (e.frame >= s_FrameCount || e.due > s_Time + 1e-9) continue;
            if (e.repeat < 0) e.cancelled = true;
            else { e.due += e.repeat; e.frame = s_FrameCount; }
            var m = Messages.Candidates(e.target.GetType(), e.method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called."); continue; }
            Messages.Call(e.target, m, null, e.method);
        }
        s_Invokes.RemoveAll(e => e.cancelled);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        if (routine == null) return null;
        if (!owner || !owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
        s_Coroutines.Add(co);
        Step(co);
        return co;
    }

    static void Step(Coroutine co)
    {
        object y;
        try
        {
            if (!co.routine.MoveNext()) { co.done = true; return; }
            y = co.routine.Current;
        }
        catch (Exception ex) { Debug.LogException(Messages.Unwrap(ex)); co.done = true; return; }
        co.waitFor = null;
        co.waitUntil = 0;
        co.waitFrame = s_FrameCount;
        // Any other yielded value, null included, waits one frame; Unity resumes WaitForEndOfFrame
        // later in the same frame and WaitForFixedUpdate after the next physics step.
        if (y is WaitForSeconds ws) co.waitUntil = s_Time + ws.m_Seconds;
        else if (y is Coroutine || y is CustomYieldInstruction) co.waitFor = y;
        else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested, null);
    }

    static bool Ready(Coroutine co)
    {
        if (s_FrameCount <= co.waitFrame) return false;
        if (co.waitFor is Coroutine c) return c.done;
        if (co.waitFor is CustomYieldInstruction cy)
        {
            try { return !cy.keepWaiting; }
            catch (Exception ex) { Debug.LogException(ex); co.done = true; return false; }
        }
        return s_Time + 1e-9 >= co.waitUntil;
    }

    static void RunCoroutines()
    {
        int n = s_Coroutines.Count;
        for (int i = 0; i < n; i++)
        {
            var co = s_Coroutines[i];
            if (co.done) continue;
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
            if (Ready(co)) Step(co);
        }
        s_Coroutines.RemoveAll(c => c.done);
    }
}

// Calls named methods on scripts (lifecycle, SendMessage, Invoke), private ones too.
internal static class Messages
{
    internal static readonly object NoArg = new();
    static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();
    internal static void ClearCache() => s_Cache.Clear();

    internal static MethodInfo[] Candidates(Type type, string name)
    {
        if (s_Cache.TryGetValue((type, name), out var found)) return found;
        var list = new List<MethodInfo>();
        for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) list.Add(m);
        return s_Cache[(type, name)] = list.ToArray();
    }

    // Picks the method for a call with or without an argument and converts the argument.
    internal static MethodInfo Pick(Type type, string name, object arg, out object[] args)
    {
        args = null;
        var cands = Candidates(type, name);
        if (cands.Length == 0) return null;
        bool hasArg = arg != NoArg;
        if (hasArg)
            foreach (var m in cands)
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && TryConvert(arg, ps[0].ParameterType, out object v)) { args = new[] { v }; return m; }
            }
        foreach (var m in cands) if (m.GetParameters().Length == 0) { args = null; return m; }
        if (!hasArg)
            foreach (var m in cands)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
                return m;
            }
        return null;
    }

    internal static bool TryConvert(object arg, Type t, out object value)
    {
        value = null;
        if (arg == null) { value = t.IsValueType ? Activator.CreateInstance(t) : null; return true; }
        if (t.IsInstanceOfType(arg)) { value = arg; return true; }
        try
        {
            if (t.IsEnum)
            {
                if (arg is string s) { value = Enum.Parse(t, s, true); return true; }
                if (arg is IConvertible) { value = Enum.ToObject(t, Convert.ToInt64(arg)); return true; }
                return false;
            }
            if ((t.IsPrimitive || t == typeof(string) || t == typeof(decimal)) && arg is IConvertible)
            {
                value = Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
        }
        catch (Exception) { }
        return false;
    }

    // Calls the named method on one script; returns whether it had one.
    internal static bool Invoke(MonoBehaviour b, string name, object arg)
    {
        var m = Pick(b.GetType(), name, arg, out object[] args);
        if (m == null) return false;
        Call(b, m, args, name);
        return true;
    }

    internal static void Call(MonoBehaviour b, MethodInfo m, object[] args, string name)
    {
        try
        {
            var result = m.Invoke(b, args);
            if (result is IEnumerator e && b) Engine.StartCoroutine(b, e, name);
        }
        catch (Exception ex) { Debug.LogException(Unwrap(ex)); }
    }

    internal static Exception Unwrap(Exception ex)
    {
        while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
        return ex;
    }

    internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
    {
        if (!go || !go.activeInHierarchy) return;
        SendTo(new[] { go }, name, arg, options);
    }

    internal static void SendTo(IList<GameObject> targets, string name, object arg, SendMessageOptions options)
    {
        bool any = false;
        foreach (var go in targets)
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive) any |= Invoke(mb, name, arg);
        if (!any && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
            Debug.LogError("SendMessage " + name + " has no receiver!");
    }
}

public static class Time
{
    public static float time => (float)Engine.s_Time;
    public static float deltaTime => (float)Engine.s_DeltaTime;
    public static float unscaledTime => (float)Engine.s_UnscaledTime;
    public static float unscaledDeltaTime => (float)Engine.s_UnscaledDeltaTime;
    /// <summary>
    /// This advances with the fixed frame time, not with the wall clock as in Unity.
    /// </summary>
    public static float realtimeSinceStartup => (float)Engine.s_UnscaledTime;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount => Engine.s_FrameCount;
    public static float timeScale
    {
        get => Engine.s_TimeScale;
        // Only negative values are refused here; Unity also refuses values above 100.
        set { if (value < 0) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else Engine.s_TimeScale = value; }
    }
}

public static class Input
{
    static HashSet<KeyCode> s_Held = new(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
    static HashSet<KeyCode> s_NextDown = new(), s_NextUp = new HashSet<KeyCode>();
    public static Vector3 mousePosition { get; set; }
    public static bool GetKey(KeyCode key) => s_Held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

    internal static void Press(KeyCode k) { if (s_Held.Add(k)) s_NextDown.Add(k); }
    internal static void Release(KeyCode k) { if (s_Held.Remove(k)) s_NextUp.Add(k); }
    // Presses and releases since the last frame become this frame's edges.
    internal static void BeginFrame()
    {
        (s_Down, s_NextDown) = (s_NextDown, s_Down);
        (s_Up, s_NextUp) = (s_NextUp, s_Up);
        s_NextDown.Clear();
        s_NextUp.Clear();
    }
    internal static void Clear()
    {
        s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_NextDown.Clear(); s_NextUp.Clear();
        mousePosition = Vector3.zero;
    }
}

public static class Screen
{
    public static int width { get; private set; } = 1280;
    public static int height { get; private set; } = 720;
    public static bool fullScreen { get; set; }
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    /// <summary>
    /// The new size takes effect at once here; Unity applies a new resolution at the end of the
    /// current frame.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen)
    {
        Screen.width = width;
        Screen.height = height;
        fullScreen = fullscreen;
    }
    internal static void Reset() { width = 1280; height = 720; fullScreen = false; sleepTimeout = SleepTimeout.SystemSetting; }
}

public static class Application
{
    /// <summary>
    /// The folder comes from the UNITY_PERSISTENT_DATA_PATH variable, or a save folder under the
    /// working directory, and is created on each read; Unity gives a per-application location on
    /// the device.
    /// </summary>
    public static string persistentDataPath
    {
        get
        {
            try { Directory.CreateDirectory(Engine.PersistentDataPath); } catch (Exception) { }
            return Engine.PersistentDataPath;
        }
    }
    /// <summary>
    /// This is always Android here, whatever the device.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
    /// <summary>
    /// This is always 0 here, even after LoadLevel.
    /// </summary>
    public static int loadedLevel => 0;
    /// <summary>
    /// Nothing ends here: a flag is set for the host, and OnApplicationQuit is sent at once to
    /// scripts on active objects, whereas Unity sends it as the player shuts down.
    /// </summary>
    public static void Quit()
    {
        Engine.QuitRequested = true;
        foreach (var b in Engine.s_Behaviours.ToArray())
            if (b && b.gameObject.activeInHierarchy && !b.gameObject.IsPrefab) Messages.Invoke(b, "OnApplicationQuit", Messages.NoArg);
    }
    /// <summary>
    /// No scene is loaded; the index or name is only recorded in Engine for the host to read,
    /// unlike Unity, which replaces the current scene.
    /// </summary>
    public static void LoadLevel(int index) { Engine.LoadedLevel = index; Engine.LoadedLevelName = null; }
    public static void LoadLevel(string name) { Engine.LoadedLevelName = name; }
    /// <summary>
    /// Nothing opens; the address is only recorded.
    /// </summary>
    public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
}

public static class QualitySettings
{
    static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
    static int s_Level = 2;
    public static int antiAliasing { get; set; }
    public static int GetQualityLevel() => s_Level;
    public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
    /// <summary>
    /// applyExpensiveChanges is ignored here; Unity uses it to decide whether costly changes such
    /// as anti-aliasing are applied.
    /// </summary>
    public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
    internal static void Reset() { s_Level = 2; antiAliasing = 0; }
}

public static class Debug
{
    public static void Log(object message) { if (!Engine.Quiet) Console.WriteLine(message); }
    /// <summary>
    /// context is ignored here; Unity uses it to highlight the object in the editor.
    /// </summary>
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) { if (!Engine.Quiet) Console.WriteLine("Warning: " + message); }
    public static void LogError(object message)
    {
        Engine.Errors.Add(message?.ToString() ?? "Null");
        Console.Error.WriteLine("Error: " + message);
    }
    public static void LogError(object message, Object context) => LogError(message);
    public static void LogException(Exception exception)
    {
        Engine.Errors.Add(exception.GetType().Name + ": " + exception.Message);
        Console.Error.WriteLine(exception);
    }
    // Nothing is drawn here.
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
}
