// Stand-in for the LevelSerializer plug-in (save files): writes the public fields of every
// component under a GameObject to a JSON file under pathFile, and loading puts them back into the
// scene object of the same name. Object references are not written; they keep their scene values.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;

public static class LevelSerializer
{
    public static string pathFile = "";

    public static void SaveObjectTreeToFile(string filename, GameObject root)
    {
        JsonObject file = new JsonObject();
        file["root"] = root.name;
        JsonObject comps = new JsonObject();
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            if (c is Transform) continue;
            JsonObject fields = new JsonObject();
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                JsonNode v = Write(f.GetValue(c), f.FieldType);
                if (v != null) fields[f.Name] = v;
            }
            comps[Path(c.transform, root.transform) + ":" + c.GetType().Name] = fields;
        }
        file["components"] = comps;
        File.WriteAllText(System.IO.Path.Combine(pathFile, filename), file.ToJsonString());
    }

    public static void LoadObjectTreeFromFile(string filename, Action<GameObject> onComplete)
    {
        JsonObject file = JsonNode.Parse(File.ReadAllText(System.IO.Path.Combine(pathFile, filename))).AsObject();
        GameObject root = GameObject.Find((string)file["root"]);
        if (!root) return;
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            JsonNode fields = file["components"][Path(c.transform, root.transform) + ":" + c.GetType().Name];
            if (fields == null) continue;
            foreach (var pair in fields.AsObject())
            {
                FieldInfo f = c.GetType().GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (f != null) f.SetValue(c, Read(pair.Value, f.FieldType));
            }
        }
        if (onComplete != null) onComplete(root);
    }

    static string Path(Transform t, Transform root)
    {
        return t == root ? root.name : Path(t.parent, root) + "/" + t.name;
    }

    static bool IsList(Type t)
    {
        return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
    }

    static JsonNode Write(object v, Type t)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(t) || v == null) return null;
        if (t == typeof(string)) return JsonValue.Create((string)v);
        if (t == typeof(bool)) return JsonValue.Create((bool)v);
        if (t.IsEnum) return JsonValue.Create(v.ToString());
        if (t.IsPrimitive) return JsonValue.Create(Convert.ToDouble(v));
        if (t.IsArray || IsList(t))
        {
            Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            JsonArray a = new JsonArray();
            foreach (object item in (IEnumerable)v) a.Add(Write(item, e));
            return a;
        }
        if (!t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return null;
        JsonObject o = new JsonObject();
        foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            JsonNode n = Write(f.GetValue(v), f.FieldType);
            if (n != null) o[f.Name] = n;
        }
        return o;
    }

    static object Read(JsonNode n, Type t)
    {
        if (n == null) return null;
        if (t == typeof(string)) return (string)n;
        if (t == typeof(bool)) return (bool)n;
        if (t.IsEnum) return Enum.Parse(t, (string)n);
        if (t.IsPrimitive) return Convert.ChangeType((double)n, t);
        if (t.IsArray || IsList(t))
        {
            Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            JsonArray a = n.AsArray();
            IList list = t.IsArray ? Array.CreateInstance(e, a.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < a.Count; i++)
            {
                if (t.IsArray) list[i] = Read(a[i], e);
                else list.Add(Read(a[i], e));
            }
            return list;
        }
        object o = Activator.CreateInstance(t);
        foreach (var pair in n.AsObject())
        {
            FieldInfo f = t.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
            if (f != null) f.SetValue(o, Read(pair.Value, f.FieldType));
        }
        return o;
    }
}
