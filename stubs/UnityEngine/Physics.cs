// Stand-in for Unity's engine (UnityEngine): colliders, rigidbodies and a plain physics step
// (velocity integration, box overlap events, raycasts against boxes). No solver: overlapping
// bodies are reported, never pushed apart, and gravity is not applied.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Each Step moves every live body by its stored velocity and forces, then sorts the collider boxes
/// by their minimum x to find overlapping pairs, and keeps those pairs in s_Pairs between steps so
/// that only new and ended overlaps send messages; Raycast instead tests each collider's bounds in
/// turn and keeps the nearest hit.
/// </summary>
public class Collider : Component
{
    bool m_Enabled = true;
    public bool enabled { get => m_Enabled; set { m_Enabled = value; } }
    internal override bool EnabledFlag => m_Enabled;
    public bool isTrigger { get; set; }
    public Rigidbody attachedRigidbody
    {
        get
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                var rb = t.m_GameObject.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }
    }
    /// <summary>
    /// A collider type without its own override gets a zero-size box at its transform position in
    /// this stub, so it is never reported as overlapping anything; Unity gives every collider shape
    /// its real world bounds.
    /// </summary>
    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    internal bool InPhysics => IsAlive && m_Enabled && !m_GameObject.IsPrefab && m_GameObject.activeInHierarchy;
}

// The world box is axis aligned: the transform's rotation is ignored.
public class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    public override Bounds bounds
    {
        get
        {
            Vector3 s = transform.lossyScale;
            Vector3 sz = Vector3.Scale(size, s);
            return new Bounds(transform.position + Vector3.Scale(center, s),
                new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
        }
    }
}

// 2D colliders only carry their settings here (NGUI buttons use them for hit areas).
public class Collider2D : Behaviour
{
    public bool isTrigger { get; set; }
    public Vector2 offset { get; set; }
}
public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = Vector2.one;
}

public class Rigidbody : Component
{
    Vector3 m_Velocity, m_AngularVelocity;
    [NonSerialized] internal Vector3 m_Force, m_Accel;
    [NonSerialized] bool m_Sleeping;
    public float mass { get; set; } = 1f;
    public float drag { get; set; }
    public float angularDrag { get; set; } = 0.05f;
    public bool useGravity { get; set; } = true;
    public bool isKinematic { get; set; }
    public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; m_Sleeping = false; } }
    public Vector3 angularVelocity { get => m_AngularVelocity; set { m_AngularVelocity = value; m_Sleeping = false; } }

    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        if (isKinematic) return;
        m_Sleeping = false;
        switch (mode)
        {
            case ForceMode.Force: m_Force += force; break;
            case ForceMode.Acceleration: m_Accel += force; break;
            case ForceMode.Impulse: m_Velocity += force / mass; break;
            case ForceMode.VelocityChange: m_Velocity += force; break;
        }
    }

    // An impulse away from the explosion, fading linearly to zero at the radius.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Impulse)
    {
        Vector3 origin = explosionPosition - Vector3.up * upwardsModifier;
        Vector3 d = transform.position - origin;
        float dist = (transform.position - explosionPosition).magnitude;
        float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
        if (falloff <= 0) return;
        Vector3 dir = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
        AddForce(dir * explosionForce * falloff, mode);
    }

    public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; m_Force = m_Accel = Vector3.zero; }
    public void WakeUp() => m_Sleeping = false;
    public bool IsSleeping() => m_Sleeping;

    internal void Integrate(float dt)
    {
        if (isKinematic) { m_Force = m_Accel = Vector3.zero; return; }
        m_Velocity += (m_Force / mass + m_Accel) * dt;
        m_Force = m_Accel = Vector3.zero;
        if (m_Sleeping) return;
        if (drag > 0) m_Velocity *= Mathf.Clamp01(1f - drag * dt);
        if (m_Velocity.sqrMagnitude > 0) transform.position += m_Velocity * dt;
        if (m_AngularVelocity.sqrMagnitude > 0)
        {
            transform.rotation = Quaternion.AngleAxis(m_AngularVelocity.magnitude * Mathf.Rad2Deg * dt, m_AngularVelocity) * transform.rotation;
            m_AngularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
        }
    }
}

public struct ContactPoint
{
    public Vector3 point { get; internal set; }
    public Vector3 normal { get; internal set; }
    public Collider thisCollider { get; internal set; }
    public Collider otherCollider { get; internal set; }
}

public class Collision
{
    public Collider collider { get; internal set; }
    public Rigidbody rigidbody { get; internal set; }
    public GameObject gameObject => collider?.gameObject;
    public Transform transform => collider?.transform;
    public ContactPoint[] contacts { get; internal set; }
    public Vector3 relativeVelocity { get; internal set; }
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
    public float distance { get; set; }
    public Collider collider { get; internal set; }
    public Transform transform => collider?.transform;
    public Rigidbody rigidbody => collider?.attachedRigidbody;
}

public static class Physics
{
    public const int IgnoreRaycastLayer = 1 << 2;
    public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

    sealed class Pair { public Collider a, b; public bool trigger; }
    internal static readonly Dictionary<(int, int), object> s_Pairs = new Dictionary<(int, int), object>();

    internal static void Step(float dt)
    {
        foreach (var rb in Engine.s_Bodies.ToArray())
            if (rb.IsAlive && !rb.m_GameObject.IsPrefab && rb.m_GameObject.activeInHierarchy) rb.Integrate(dt);

        var boxes = new List<(Collider c, Bounds b)>();
        foreach (var c in Engine.s_Colliders) if (c.InPhysics) boxes.Add((c, c.bounds));
        boxes.Sort((p, q) => p.b.min.x.CompareTo(q.b.min.x));

        var current = new Dictionary<(int, int), object>();
        var entered = new List<Pair>();
        for (int i = 0; i < boxes.Count; i++)
        {
            var (ca, ba) = boxes[i];
            float maxX = ba.max.x;
            for (int j = i + 1; j < boxes.Count && boxes[j].b.min.x < maxX; j++)
            {
                var (cb, bb) = boxes[j];
                if (!Overlap(ba, bb) || ca.m_GameObject == cb.m_GameObject) continue;
                Rigidbody ra = ca.attachedRigidbody, rb = cb.attachedRigidbody;
                // Pairs are skipped here only when neither side has a Rigidbody or both share one,
                // so a kinematic body touching a static collider still gets OnCollisionEnter;
                // Unity sends collision messages only when a non-kinematic Rigidbody is involved.
                if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                var key = ca.m_InstanceID < cb.m_InstanceID ? (ca.m_InstanceID, cb.m_InstanceID) : (cb.m_InstanceID, ca.m_InstanceID);
                if (s_Pairs.TryGetValue(key, out var old)) { current[key] = old; continue; }
                var pair = new Pair { a = ca, b = cb, trigger = ca.isTrigger || cb.isTrigger };
                current[key] = pair;
                entered.Add(pair);
            }
        }
        var ended = s_Pairs.Where(kv => !current.ContainsKey(kv.Key)).Select(kv => (Pair)kv.Value).ToList();
        s_Pairs.Clear();
        foreach (var kv in current) s_Pairs[kv.Key] = kv.Value;

        // Only enter messages and trigger exits are sent in this stub: OnCollisionExit,
        // OnCollisionStay and OnTriggerStay never arrive, while Unity sends all of them.
        foreach (var p in ended)
            if (p.trigger) { Deliver(p.a, "OnTriggerExit", p.b); Deliver(p.b, "OnTriggerExit", p.a); }
        foreach (var p in entered)
        {
            if (p.trigger) { Deliver(p.a, "OnTriggerEnter", p.b); Deliver(p.b, "OnTriggerEnter", p.a); }
            else
            {
                Bounds ba = p.a.bounds, bb = p.b.bounds;
                Deliver(p.a, "OnCollisionEnter", MakeCollision(p.a, ba, p.b, bb));
                Deliver(p.b, "OnCollisionEnter", MakeCollision(p.b, bb, p.a, ba));
            }
        }
    }

    static bool Overlap(Bounds a, Bounds b) =>
        a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

    // The contact normal is the axis of least penetration, pointing from the other box to this one.
    static Collision MakeCollision(Collider self, Bounds bs, Collider other, Bounds bo)
    {
        Vector3 lo = Vector3.Max(bs.min, bo.min), hi = Vector3.Min(bs.max, bo.max), depth = hi - lo;
        int axis = depth.x <= depth.z ? (depth.x <= depth.y ? 0 : 1) : (depth.z <= depth.y ? 2 : 1);
        var normal = Vector3.zero;
        normal[axis] = bs.center[axis] >= bo.center[axis] ? 1f : -1f;
        Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
        return new Collision
        {
            collider = other,
            rigidbody = ro,
            relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero),
            contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal, thisCollider = self, otherCollider = other } },
        };
    }

    // Physics messages reach the collider's object and its Rigidbody's object, disabled scripts too.
    static void Deliver(Collider self, string message, object arg)
    {
        var go = self.m_GameObject;
        if (go == null || go.m_Destroyed) return;
        var targets = new List<GameObject> { go };
        var rb = self.attachedRigidbody;
        if (rb != null && rb.m_GameObject != go) targets.Add(rb.m_GameObject);
        foreach (var t in targets)
        {
            if (!t.activeInHierarchy) continue;
            foreach (var c in t.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive) Messages.Invoke(mb, message, arg);
        }
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
        Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
    public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
        Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
        Raycast(origin, direction, out _, maxDistance, layerMask);
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        hitInfo = default;
        Vector3 dir = direction.normalized;
        if (dir.sqrMagnitude == 0) return false;
        bool found = false;
        foreach (var c in Engine.s_Colliders)
        {
            if (!c.InPhysics || (layerMask & (1 << c.m_GameObject.layer)) == 0) continue;
            if (!Slab(origin, dir, c.bounds, out float t, out Vector3 n) || t > maxDistance) continue;
            if (found && t >= hitInfo.distance) continue;
            found = true;
            hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
        }
        return found;
    }

    // Ray against an axis-aligned box; a ray starting inside the box does not hit it.
    static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tEnter, out Vector3 normal)
    {
        tEnter = 0; normal = Vector3.zero;
        float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
        int axis = -1;
        Vector3 min = b.min, max = b.max;
        for (int i = 0; i < 3; i++)
        {
            if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
            float ta = (min[i] - o[i]) / d[i], tb = (max[i] - o[i]) / d[i];
            if (ta > tb) (ta, tb) = (tb, ta);
            if (ta > t0) { t0 = ta; axis = i; }
            if (tb < t1) t1 = tb;
            if (t0 > t1) return false;
        }
        if (t0 < 0 || axis < 0) return false;
        tEnter = t0;
        normal[axis] = d[axis] > 0 ? -1f : 1f;
        return true;
    }
}
