// Stand-in for Unity's engine (UnityEngine): built-in components and assets - Camera, Renderer,
// Material, textures, GUI, audio, Animator, ParticleSystem, NavMeshAgent - plus the
// UnityEngine.UI and UnityEngine.SceneManagement namespaces. Nothing is drawn or heard: each
// keeps the numbers a caller can read back.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// A pinhole camera looking along its transform's forward, on the Screen size and its rect.
public class Camera : Behaviour
{
    float m_Aspect = -1f;
    public float fieldOfView { get; set; } = 60f;
    public float nearClipPlane { get; set; } = 0.3f;
    public float farClipPlane { get; set; } = 1000f;
    public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    public bool orthographic { get; set; }
    public float orthographicSize { get; set; } = 5f;
    public float depth { get; set; }
    public DepthTextureMode depthTextureMode { get; set; }
    [NonSerialized] public int renderToCubemapCount;

    public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
    public int pixelWidth => (int)pixelRect.width;
    public int pixelHeight => (int)pixelRect.height;
    public float aspect
    {
        get { if (m_Aspect > 0) return m_Aspect; Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; }
        set => m_Aspect = value;
    }

    public static Camera main
    {
        get
        {
            foreach (var c in Engine.s_Cameras)
                if (c.IsAlive && c.enabled && c.m_GameObject.m_Tag == "MainCamera" && c.m_GameObject.activeInHierarchy && !c.m_GameObject.IsPrefab) return c;
            return null;
        }
    }
    // Set only while a camera renders; nothing renders here, so it is null, as in Update.
    public static Camera current => null;

    float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

    // x, y in 0..1 across the camera's view, z the depth along forward.
    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        float vx, vy;
        if (orthographic) { vx = l.x / (orthographicSize * aspect); vy = l.y / orthographicSize; }
        else
        {
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            vx = l.x / (z * TanHalfFov * aspect);
            vy = l.y / (z * TanHalfFov);
        }
        return new Vector3((vx + 1) * 0.5f, (vy + 1) * 0.5f, l.z);
    }
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 v = WorldToViewportPoint(position);
        Rect r = pixelRect;
        return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
    }
    Vector2 ScreenToNdc(Vector3 p)
    {
        Rect r = pixelRect;
        return new Vector2((p.x - r.x) / r.width * 2 - 1, (p.y - r.y) / r.height * 2 - 1);
    }
    public Ray ScreenPointToRay(Vector3 position)
    {
        Vector2 n = ScreenToNdc(position);
        Quaternion rot = transform.rotation;
        if (orthographic)
            return new Ray(transform.position + rot * new Vector3(n.x * orthographicSize * aspect, n.y * orthographicSize, nearClipPlane), rot * Vector3.forward);
        Vector3 d = new(n.x * TanHalfFov * aspect, n.y * TanHalfFov, 1f);
        return new Ray(transform.position + rot * (d * nearClipPlane), rot * d);
    }
    internal bool Sees(Vector3 position)
    {
        Vector3 v = WorldToViewportPoint(position);
        return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
    }

    // Nothing is rendered; each call is counted.
    public bool RenderToCubemap(Cubemap cubemap) => RenderToCubemap(cubemap, 63);
    /// <summary>
    /// faceMask is ignored here; Unity renders only the cube faces whose bits are set, 63 meaning
    /// all six.
    /// </summary>
    public bool RenderToCubemap(Cubemap cubemap, int faceMask) { renderToCubemapCount++; return true; }
}

public class Renderer : Component
{
    bool m_Enabled = true;
    Material[] m_Materials = new Material[0];
    [NonSerialized] bool m_Instanced;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    internal override bool EnabledFlag => m_Enabled;
    public Material sharedMaterial
    {
        get => m_Materials.Length > 0 ? m_Materials[0] : null;
        set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
    }
    public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])(value ?? new Material[0]).Clone(); }
    // Reading material gives this renderer its own copy, as Unity does.
    public Material material
    {
        get { if (!m_Instanced && sharedMaterial) materials = materials; return sharedMaterial; }
        set { sharedMaterial = value; m_Instanced = true; }
    }
    public Material[] materials
    {
        get { for (int i = 0; i < m_Materials.Length && !m_Instanced; i++) m_Materials[i] = m_Materials[i] ? new Material(m_Materials[i]) : null; m_Instanced = true; return sharedMaterials; }
        set { sharedMaterials = value; m_Instanced = true; }
    }
    // Visible while enabled on an active object whose position the main camera sees.
    public bool isVisible
    {
        // Unity reports visibility to any camera, scene views included, judged by the renderer's
        // bounds after rendering; here one point, the transform position, is tested against the
        // main camera only.
        get
        {
            if (!IsAlive || !m_Enabled || !m_GameObject.activeInHierarchy || m_GameObject.IsPrefab) return false;
            var cam = Camera.main;
            return cam != null && cam.Sees(transform.position);
        }
    }
}
public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer { }

public class Shader : Object
{
    /// <summary>
    /// Every call makes a new Shader with the given name, even for an unknown name; Unity returns
    /// null when no shader of that name exists.
    /// </summary>
    public static Shader Find(string name) => new Shader { name = name };
}

public class Material : Object
{
    readonly Dictionary<string, object> m_Props = new();
    public Shader shader { get; set; }
    public Material() { SetColor("_Color", Color.white); }
    public Material(Shader shader) : this() { this.shader = shader; m_Name = shader != null ? shader.name : ""; }
    public Material(Material source)
    {
        shader = source.shader;
        m_Name = source.m_Name;
        foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
    }
    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    public void SetColor(string name, Color value) => m_Props[name] = value;
    public Color GetColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color c ? c : default;
    public void SetTexture(string name, Texture value) => m_Props[name] = value;
    public Texture GetTexture(string name) => m_Props.TryGetValue(name, out var v) ? v as Texture : null;
    public void SetFloat(string name, float value) => m_Props[name] = value;
    public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? f : 0f;
}

public class Texture : Object
{
    public virtual int width { get; set; }
    public virtual int height { get; set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
    // Reads the size from PNG bytes (the IHDR chunk); anything else is refused.
    public bool LoadImage(byte[] data) => LoadImage(data, false);
    /// <summary>
    /// Unity decodes JPG as well as PNG and fills in the pixels; here only the width and height
    /// from the header are kept, and markNonReadable is ignored.
    /// </summary>
    public bool LoadImage(byte[] data, bool markNonReadable)
    {
        byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        if (data == null || data.Length < 24) return false;
        for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
        if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
        width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
        height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
        return true;
    }
}

public class Cubemap : Texture
{
    /// <summary>
    /// format and mipChain are not kept here, unlike Unity's Cubemap, which uses both.
    /// </summary>
    public Cubemap(int width, TextureFormat format, bool mipChain) { this.width = width; height = width; }
}

[Serializable]
public class GUIStyleState
{
    [SerializeField] Color m_TextColor = Color.black;
    public Color textColor { get => m_TextColor; set => m_TextColor = value; }
}

[Serializable]
public class GUIStyle
{
    [SerializeField] int m_FontSize;
    [SerializeField] GUIStyleState m_Normal = new();
    public GUIStyle() { }
    /// <summary>
    /// Copies only the font size and the normal text colour; Unity's copy constructor copies every
    /// setting of the style.
    /// </summary>
    public GUIStyle(GUIStyle other) { m_FontSize = other.m_FontSize; m_Normal = new GUIStyleState { textColor = other.normal.textColor }; }
    public int fontSize { get => m_FontSize; set => m_FontSize = value; }
    public GUIStyleState normal { get => m_Normal; set => m_Normal = value; }
}

// Labels drawn during OnGUI are kept in Engine.GuiLabels for the frame.
public static class GUI
{
    /// <summary>
    /// position and style are ignored; Unity draws the text inside position.
    /// </summary>
    public static void Label(Rect position, string text) => Engine.GuiLabels.Add(text);
    public static void Label(Rect position, string text, GUIStyle style) => Engine.GuiLabels.Add(text);
}

public class GUIText : Behaviour
{
    public string text { get; set; } = "";
}

public class AudioClip : Object
{
    public AudioClip(string name, float length) { m_Name = name ?? ""; this.length = length; frequency = 44100; channels = 1; samples = (int)(length * frequency); }
    public float length { get; }
    public int samples { get; }
    public int channels { get; }
    public int frequency { get; }
    AudioClip(string name, int lengthSamples, int channels, int frequency)
    {
        m_Name = name ?? ""; samples = lengthSamples; this.channels = channels; this.frequency = frequency;
        length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
    }
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip(name, lengthSamples, channels, frequency);
}

// isPlaying lasts the clip's length in scaled time after Play (forever when looping) or PlayOneShot.
public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public float volume { get; set; } = 1f;
    public float pitch { get; set; } = 1f;
    public bool loop { get; set; }
    public bool mute { get; set; }
    public bool playOnAwake { get; set; } = true;
    [NonSerialized] public int playCount, oneShotCount;
    [NonSerialized] bool m_Playing, m_Paused;
    [NonSerialized] double m_Start, m_PausedAt, m_OneShotEnd;

    public void Play()
    {
        if (clip == null) return;
        m_Playing = true; m_Paused = false;
        m_Start = Engine.s_Time;
        playCount++;
    }
    public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = 0; }
    public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Engine.s_Time; } }
    public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
    /// <summary>
    /// volumeScale is ignored here; Unity scales the one-shot's loudness by it.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
        m_OneShotEnd = Math.Max(m_OneShotEnd, Engine.s_Time + clip.length);
        oneShotCount++;
    }
    /// <summary>
    /// Unity plays clips in real time, unaffected by Time.timeScale, and pitch changes how long a
    /// clip lasts; here the length is counted in scaled time and pitch has no effect.
    /// </summary>
    public bool isPlaying
    {
        get
        {
            if (!m_Live) return false;
            if (m_OneShotEnd > Engine.s_Time) return true;
            if (!m_Playing || m_Paused || clip == null) return false;
            return loop || Engine.s_Time - m_Start < clip.length;
        }
    }
    internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
    internal override void EngineDisable() => Stop();
}

public class AudioListener : Behaviour
{
    public static float volume { get; set; } = 1f;
    public static bool pause { get; set; }
}

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, object> m_Params = new();
    public float speed { get; set; } = 1f;
    public void SetBool(string name, bool value) => m_Params[name] = value;
    public bool GetBool(string name) => m_Params.TryGetValue(name, out var v) && v is bool b && b;
    public void SetFloat(string name, float value) => m_Params[name] = value;
    public float GetFloat(string name) => m_Params.TryGetValue(name, out var v) && v is float f ? f : 0f;
    public void SetInteger(string name, int value) => m_Params[name] = value;
    public int GetInteger(string name) => m_Params.TryGetValue(name, out var v) && v is int i ? i : 0;
    // A trigger stays set until something resets it (no state machine consumes it here).
    public void SetTrigger(string name) => m_Params[name] = true;
    public void ResetTrigger(string name) => m_Params[name] = false;
}

public class ParticleSystem : Component
{
    [NonSerialized] bool m_Playing;
    bool m_Emission = true;
    public bool playOnAwake { get; set; } = true;
    public bool isPlaying => m_Playing && IsAlive && m_GameObject.activeInHierarchy;
    public bool enableEmission { get => m_Emission; set => m_Emission = value; }
    public EmissionModule emission => new EmissionModule(this);
    public void Play() => m_Playing = true;
    public void Stop() => m_Playing = false;
    /// <summary>
    /// Pause is the same as Stop here; Unity freezes the particles, reports isPaused and resumes
    /// them on Play.
    /// </summary>
    public void Pause() => m_Playing = false;
    internal override void EngineEnable() { if (playOnAwake) m_Playing = true; }
    internal override void EngineDisable() => m_Playing = false;

    public struct EmissionModule
    {
        readonly ParticleSystem m_System;
        internal EmissionModule(ParticleSystem system) { m_System = system; }
        public bool enabled { get => m_System.m_Emission; set => m_System.m_Emission = value; }
    }
}

public class NavMeshPath
{
    internal Vector3[] m_Corners = new Vector3[0];
    public Vector3[] corners => (Vector3[])m_Corners.Clone();
}

// No navigation mesh here: a path is the straight line to the destination, and the agent
// does not move the object.
public class NavMeshAgent : Behaviour
{
    [NonSerialized] NavMeshPath m_Path = new();
    [NonSerialized] bool m_HasPath;
    [NonSerialized] Vector3 m_Destination;
    public float speed { get; set; } = 3.5f;
    public float stoppingDistance { get; set; }
    public bool isStopped { get; set; }
    public bool hasPath => m_HasPath;
    public NavMeshPath path => m_Path;
    public Vector3 destination { get => m_Destination; set => SetDestination(value); }
    public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;
    /// <summary>
    /// This always succeeds, and the agent never moves; Unity's SetDestination fails when the agent
    /// is not on a NavMesh, and a placed agent then walks the path at its speed.
    /// </summary>
    public bool SetDestination(Vector3 target)
    {
        m_Destination = target;
        m_HasPath = CalculatePath(target, m_Path);
        return m_HasPath;
    }
    public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
    {
        path.m_Corners = new[] { transform.position, targetPosition };
        return true;
    }
}
