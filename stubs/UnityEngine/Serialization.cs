// Stand-in for Unity's engine (UnityEngine): the serializer's rules, used for the defaults of
// components added from code, for Instantiate's deep copy and for JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

/// <summary>
/// Serializer works out which fields count as serialized and caches that answer per type; it uses
/// that list to fill empty defaults and to make deep copies. Cloner uses Serializer for
/// Instantiate: it rebuilds the GameObject tree and records each original Object against its clone,
/// so references inside the tree are pointed at the copies.
/// </summary>
internal static class Serializer
{
    const int MaxDepth = 7;
    static readonly Dictionary<Type, FieldInfo[]> s_Fields = new();
    static readonly Dictionary<Type, bool> s_Serializable = new();
    internal static void ClearCache() { s_Fields.Clear(); s_Serializable.Clear(); }

    static bool IsEngineBase(Type t) =>
        t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component) ||
        t == typeof(Behaviour) || t == typeof(MonoBehaviour);

    // Serialized fields: public or [SerializeField], not static, readonly, const or [NonSerialized].
    internal static FieldInfo[] Fields(Type type)
    {
        if (s_Fields.TryGetValue(type, out var cached)) return cached;
        var list = new List<FieldInfo>();
        var chain = new List<Type>();
        for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
        foreach (var t in chain)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (IsSerializableType(f.FieldType)) list.Add(f);
            }
        return s_Fields[type] = list.ToArray();
    }

    static bool IsListType(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

    internal static bool IsSerializableType(Type t)
    {
        if (s_Serializable.TryGetValue(t, out bool ok)) return ok;
        s_Serializable[t] = false; // guards recursion
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
        else if ((t.IsArray && t.GetArrayRank() == 1) || IsListType(t))
        {
            Type e = ElementType(t);
            ok = !e.IsArray && !IsListType(e) && IsSerializableType(e);
        }
        else ok = !t.IsGenericType && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                  && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        return s_Serializable[t] = ok;
    }

    static bool IsPlainClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && !IsListType(t) && !typeof(Object).IsAssignableFrom(t);

    internal static object NewInstance(Type t)
    {
        if (t.IsValueType) return Activator.CreateInstance(t);
        var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
    }

    // What Unity's serializer gives an object: no null strings, arrays, lists or plain class
    // instances in serialized fields (Object references stay null).
    internal static void FillDefaults(object obj, int depth)
    {
        foreach (var f in Fields(obj.GetType()))
        {
            object v = f.GetValue(obj), nv = Normalize(f.FieldType, v, depth);
            if (!ReferenceEquals(v, nv) || f.FieldType.IsValueType) f.SetValue(obj, nv);
        }
    }

    static object Normalize(Type t, object v, int depth)
    {
        if (t == typeof(string)) return v ?? "";
        if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return v;
        if (t.IsArray)
        {
            var arr = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
            if (depth < MaxDepth) for (int i = 0; i < arr.Length; i++) arr.SetValue(Normalize(t.GetElementType(), arr.GetValue(i), depth + 1), i);
            return arr;
        }
        if (IsListType(t))
        {
            var list = (IList)v ?? (IList)Activator.CreateInstance(t);
            if (depth < MaxDepth) for (int i = 0; i < list.Count; i++) list[i] = Normalize(ElementType(t), list[i], depth + 1);
            return list;
        }
        if (depth >= MaxDepth) return v;
        if (v == null) v = NewInstance(t);
        FillDefaults(v, depth + 1);
        return v;
    }

    // Deep copy of serialized fields; Object references found in map point at their clones.
    internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.FieldType, f.GetValue(src), map, depth));
    }

    internal static object CopyValue(Type t, object v, Dictionary<Object, Object> map, int depth)
    {
        if (typeof(Object).IsAssignableFrom(t)) return Remap(v, map);
        if (t == typeof(string)) return v ?? "";
        if (t.IsPrimitive || t.IsEnum) return v;
        if (t.IsArray)
        {
            var src = (Array)v;
            Type e = t.GetElementType();
            var arr = Array.CreateInstance(e, src?.Length ?? 0);
            for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(e, src.GetValue(i), map, depth + 1), i);
            return arr;
        }
        if (IsListType(t))
        {
            var list = (IList)Activator.CreateInstance(t);
            if (v != null) foreach (var item in (IList)v) list.Add(CopyValue(ElementType(t), item, map, depth + 1));
            return list;
        }
        if (depth >= MaxDepth) return t.IsValueType ? v : null;
        if (v == null) return Normalize(t, null, depth);
        object copy = NewInstance(t);
        CopyFields(v, copy, map, depth + 1);
        return copy;
    }

    internal static object Remap(object v, Dictionary<Object, Object> map) =>
        v is Object o && map.TryGetValue(o, out var clone) ? clone : v;
}

internal static class Cloner
{
    internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        if (original is Component comp)
        {
            var map = CloneTree(comp.gameObject, parent, worldSpace, pos, rot);
            return map[comp];
        }
        if (original is GameObject go) return (GameObject)CloneTree(go, parent, worldSpace, pos, rot)[go];
        if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
        // Any other Object is copied with MemberwiseClone in this stub, so every field is copied
        // and the copy shares arrays, lists and class instances with the original; Unity copies a
        // ScriptableObject through its serializer instead, so fields it does not serialize start
        // at their defaults.
        var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
        copy.m_InstanceID = Object.NextId();
        copy.name = original.name + "(Clone)";
        return copy;
    }

    static Dictionary<Object, Object> CloneTree(GameObject original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
    {
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component src, Component dst)>();
        GameObject root;
        Engine.s_Defer++;
        try
        {
            root = Build(original, null, map, pairs);
            foreach (var (src, dst) in pairs)
            {
                if (src is MonoBehaviour mb) { Serializer.CopyFields(src, dst, map, 0); ((MonoBehaviour)dst).m_Enabled = mb.m_Enabled; }
                else CopyEngineComponent(src, dst, map);
            }
            root.m_Name = original.m_Name + "(Clone)";
            Transform rt = root.transform, ot = original.transform;
            if (pos.HasValue)
            {
                if (parent != null) rt.AttachRaw(parent);
                rt.position = pos.Value;
                rt.rotation = rot.Value;
            }
            else if (parent != null && !worldSpace) rt.AttachRaw(parent);
            else
            {
                if (parent != null) rt.AttachRaw(parent);
                rt.position = ot.position;
                rt.rotation = ot.rotation;
            }
        }
        finally { Engine.s_Defer--; }
        Engine.RefreshHierarchy(root);
        return map;
    }

    static GameObject Build(GameObject o, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(o.m_Name) { layer = o.layer };
        g.m_Tag = o.m_Tag;
        g.m_ActiveSelf = o.m_ActiveSelf;
        map[o] = g;
        map[o.transform] = g.transform;
        Transform gt = g.transform, ot = o.transform;
        gt.m_LocalPosition = ot.m_LocalPosition;
        gt.m_LocalRotation = ot.m_LocalRotation;
        gt.m_LocalScale = ot.m_LocalScale;
        if (parent != null) gt.AttachRaw(parent);
        foreach (var c in o.m_Components.ToArray())
        {
            if (c is Transform || c.m_Destroyed) continue;
            var clone = (Component)Activator.CreateInstance(c.GetType(), true);
            g.Attach(clone);
            map[c] = clone;
            pairs.Add((c, clone));
        }
        foreach (var child in ot.m_Children.ToArray()) Build(child.m_GameObject, gt, map, pairs);
        return g;
    }

    // Built-in components keep all their settings (fields below Component), not their run state.
    static void CopyEngineComponent(Component src, Component dst, Dictionary<Object, Object> map)
    {
        for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                object v = f.GetValue(src);
                if (v is Array a)
                {
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Serializer.Remap(arr.GetValue(i), map), i);
                    v = arr;
                }
                else if (v is AnimationCurve || v is GUIStyle) v = Serializer.CopyValue(f.FieldType, v, map, 0);
                else v = Serializer.Remap(v, map);
                f.SetValue(dst, v);
            }
    }
}
