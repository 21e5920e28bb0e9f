// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    internal static int NextId() => System.Threading.Interlocked.Increment(ref s_NextId);
    internal int m_InstanceID = NextId();
    internal string m_Name = "";
    internal bool m_Destroyed;

    public string name { get => GetName(); set => SetName(value); }
    internal virtual string GetName() => m_Name;
    internal virtual void SetName(string value) => m_Name = value ?? "";
    public int GetInstanceID() => m_InstanceID;
    internal virtual bool IsAlive => !m_Destroyed;
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override int GetHashCode() => m_InstanceID;
    public override bool Equals(object other)
    {
        if (other != null && !(other is Object)) return false;
        return Compare(this, other as Object);
    }

    // Unity's "fake null": a destroyed object equals null and converts to false.
    static bool Compare(Object a, Object b)
    {
        bool an = a is null || !a.IsAlive, bn = b is null || !b.IsAlive;
        if (an || bn) return an && bn;
        return ReferenceEquals(a, b);
    }
    public static bool operator ==(Object a, Object b) => Compare(a, b);
    public static bool operator !=(Object a, Object b) => !Compare(a, b);
    public static implicit operator bool(Object o) => !(o is null) && o.IsAlive;

    public static void Destroy(Object obj) => Destroy(obj, 0f);
    public static void Destroy(Object obj, float t)
    {
        if (obj is null || obj.m_Destroyed) return;
        Engine.s_PendingDestroy.Add((obj, Engine.s_Time + Math.Max(0, t)));
    }
    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj, true);
    /// <summary>
    /// The flag is ignored, and both overloads destroy at once. In Unity the one-argument form
    /// means false, and destroying an asset is refused unless the flag is true.
    /// </summary>
    public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj, true);
    /// <summary>
    /// Nothing happens here. In Unity, this keeps the target's root object alive when a new scene
    /// is loaded.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }

    public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);
    public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
    public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
    public static Object[] FindObjectsOfType(Type type)
    {
        var result = new List<Object>();
        if (typeof(GameObject).IsAssignableFrom(type))
            result.AddRange(Engine.SceneObjects().Where(g => g.activeInHierarchy));
        else
            foreach (var c in Engine.s_Components)
                if (c && type.IsInstanceOfType(c) && !c.gameObject.IsPrefab && c.gameObject.activeInHierarchy) result.Add(c);
        return result.ToArray();
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> m_Components = new();
    internal bool m_ActiveSelf = true;
    internal bool m_PrefabFlag;
    internal string m_Tag = "Untagged";
    Transform m_Transform;

    public GameObject() : this("GameObject") { }
    public GameObject(string name) : this(name, new Type[0]) { }
    public GameObject(string name, params Type[] components)
    {
        m_Name = name ?? "";
        m_Transform = new Transform();
        Attach(m_Transform);
        Engine.s_Objects.Add(this);
        foreach (var t in components) AddComponent(t);
    }

    public Transform transform => m_Transform;
    public GameObject gameObject => this;
    /// <summary>
    /// Any int is stored as given. Unity accepts only layers 0 to 31 and reports an error for
    /// anything else.
    /// </summary>
    public int layer { get; set; }
    public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
    public bool CompareTag(string tag) => m_Tag == tag;
    public bool activeSelf => m_ActiveSelf;
    public bool activeInHierarchy
    {
        get
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (!t.m_GameObject.m_ActiveSelf) return false;
            return !m_Destroyed;
        }
    }
    internal bool IsPrefab
    {
        get
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.m_PrefabFlag) return true;
            return false;
        }
    }

    public void SetActive(bool value)
    {
        if (m_Destroyed || m_ActiveSelf == value) return;
        m_ActiveSelf = value;
        Engine.RefreshHierarchy(this);
    }

    internal void Attach(Component c)
    {
        c.m_GameObject = this;
        m_Components.Add(c);
        Engine.Register(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed.");
        if (type == typeof(Transform)) return m_Transform;
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
        var c = (Component)Activator.CreateInstance(type, true);
        if (c is MonoBehaviour) Serializer.FillDefaults(c, 0);
        Attach(c);
        Engine.Refresh(c);
        return c;
    }

    public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t && c.IsAlive) return t; return default; }
    public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c) && c.IsAlive) return c; return null; }
    public Component GetComponent(string type)
    {
        foreach (var c in m_Components) if (c.IsAlive && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
        return null;
    }
    public T[] GetComponents<T>() => m_Components.Where(c => c.IsAlive).OfType<T>().ToArray();
    public Component[] GetComponents(Type type) => m_Components.Where(c => c.IsAlive && type.IsInstanceOfType(c)).ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
        Hierarchy(includeInactive).SelectMany(g => g.GetComponents(type)).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Hierarchy(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (Transform t = m_Transform; t != null; t = t.m_Parent)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
            var c = t.m_GameObject.GetComponent<T>();
            if (c != null) return c;
        }
        return default;
    }

    // This object and its descendants, depth first.
    internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy) yield break;
        yield return this;
        foreach (var child in m_Transform.m_Children.ToArray())
            foreach (var g in child.m_GameObject.Hierarchy(includeInactive)) yield return g;
    }

    // Active scene objects only; a path such as "a/b" is not followed.
    public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);
    public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    /// <summary>
    /// Any string works as a tag here, so a tag that is not defined gives an empty array (and
    /// FindWithTag gives null). Unity throws a UnityException for a tag that is not defined in the
    /// project.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        Engine.SceneObjects().Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();

    public void SendMessage(string methodName) => Messages.Send(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, Messages.NoArg, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, options);
    public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, Messages.NoArg, SendMessageOptions.RequireReceiver);
    public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
    public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, Messages.NoArg, options);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) =>
        Messages.SendTo(Hierarchy(false).ToList(), methodName, parameter, options);
    public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, Messages.NoArg, SendMessageOptions.RequireReceiver);
    public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, Messages.NoArg, options);
    public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
    {
        var list = new List<GameObject>();
        for (Transform t = m_Transform; t != null; t = t.m_Parent) if (t.m_GameObject.activeInHierarchy) list.Add(t.m_GameObject);
        Messages.SendTo(list, methodName, value, options);
    }
}

public class Component : Object
{
    internal GameObject m_GameObject;
    // Lifecycle state kept by the engine.
    internal bool m_Awoken, m_Live, m_Started;

    internal override bool IsAlive => !m_Destroyed && m_GameObject != null;
    internal override string GetName() => m_GameObject != null ? m_GameObject.m_Name : m_Name;
    internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value ?? ""; }
    internal virtual bool EnabledFlag => true;
    internal virtual void EngineEnable() { }
    internal virtual void EngineDisable() { }

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject?.transform;
    public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
    public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    public Component GetComponent(string type) => m_GameObject.GetComponent(type);
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
    public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
    public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentInChildren(type, includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
    public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
    public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
    public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);
    public void SendMessageUpwards(string methodName) => m_GameObject.SendMessageUpwards(methodName);
    public void SendMessageUpwards(string methodName, object value) => m_GameObject.SendMessageUpwards(methodName, value);
    public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, value, options);
}

public class Behaviour : Component
{
    internal bool m_Enabled = true;
    internal override bool EnabledFlag => m_Enabled;
    public bool enabled
    {
        get => m_Enabled;
        set { if (m_Enabled == value) return; m_Enabled = value; Engine.Refresh(this); }
    }
    public bool isActiveAndEnabled => m_Live;
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() { foreach (var e in Engine.s_Invokes) if (e.target == this) e.cancelled = true; }
    public void CancelInvoke(string methodName) { foreach (var e in Engine.s_Invokes) if (e.target == this && e.method == methodName) e.cancelled = true; }
    public bool IsInvoking() => Engine.s_Invokes.Any(e => e.target == this && !e.cancelled);
    public bool IsInvoking(string methodName) => Engine.s_Invokes.Any(e => e.target == this && !e.cancelled && e.method == methodName);

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, Messages.NoArg);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = Messages.Pick(GetType(), methodName, value, out object[] args);
        if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
        var routine = m.Invoke(this, args) as IEnumerator;
        return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
    }
    public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.s_Coroutines) if (c.owner == this && c.routine == routine) c.done = true; }
    public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    public void StopCoroutine(string methodName) { foreach (var c in Engine.s_Coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
    public void StopAllCoroutines() { foreach (var c in Engine.s_Coroutines) if (c.owner == this) c.done = true; }
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string methodName;
    internal object waitFor;
    internal int waitFrame;
    internal double waitUntil;
    internal bool done;
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public void Reset() { }
}

public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
