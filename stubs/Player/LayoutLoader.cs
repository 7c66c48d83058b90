// Builds scenes and Resources prefabs from the plain-text layouts in stubs/Layouts, the stand-in
// for the engine's scene and prefab files. Format (two spaces an indent level):
//   scene NAME | prefab PATH-PATTERN     an entry; '*' in a pattern matches any text (an exact
//                                        path wins, then the longest pattern)
//     Object [@x,y,z] [inactive] [layer=N] [tag=T]   an object ("A name" with spaces); deeper indent = child
//       + Type field=value ...           a component (or Transform) and its fields or properties
//   texture PATH-PATTERN                 a blank texture served at those paths
//   layer N NAME                         one of the project's layers
// Values: number, true/false, word or "text", x,y,z (vectors, colours), &path (an object of the
// same entry, or its component of the field's type; &. is the entry's root), ~name[:seconds]
// (a silent sound clip), [v v ...] (an array or list), {field=value ...} (a serializable object).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class LayoutLoader
{
    sealed class Entry { public string kind, name; public readonly List<(int indent, string text)> lines = new List<(int, string)>(); }

    readonly List<Entry> entries = new List<Entry>();
    readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

    public LayoutLoader(string folder)
    {
        foreach (string file in Directory.GetFiles(folder, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int indent = line.Length - line.TrimStart().Length;
                if (indent == 0)
                {
                    string[] head = line.Split(' ', 2);
                    entries.Add(new Entry { kind = head[0], name = head.Length > 1 ? head[1].Trim() : "" });
                }
                else entries[^1].lines.Add((indent, line.Trim()));
            }
        foreach (Entry layer in entries.Where(e => e.kind == "layer"))
            LayerMask.Layers[layer.name.Split(' ', 2)[1]] = int.Parse(layer.name.Split(' ')[0]);
    }

    public bool HasScene(string name) => entries.Any(e => e.kind == "scene" && e.name == name);

    public void BuildScene(string name)
    {
        Entry entry = entries.FirstOrDefault(e => e.kind == "scene" && e.name == name);
        if (entry != null) Build(entry, null, false);
    }

    public Object Load(string path)
    {
        if (resources.TryGetValue(path, out Object found)) return found;
        // Unlike Unity's Resources.Load, which takes one exact asset path, a path here is served
        // by any prefab or texture entry whose '*' pattern matches it; the ordering puts entries
        // without '*' first, then longer patterns.
        Entry entry = entries.Where(e => (e.kind == "prefab" || e.kind == "texture") && Matches(e.name, path))
            .OrderBy(e => e.name.Contains('*')).ThenByDescending(e => e.name.Length).FirstOrDefault();
        // A texture entry gives a blank 8x8 Texture2D named after the last path segment, where
        // Unity's Resources.Load would return the imported image.
        Object made = entry == null ? null : entry.kind == "texture" ? new Texture2D(8, 8) { name = path.Split('/')[^1] } : Build(entry, path, true);
        return resources[path] = made;
    }

    static bool Matches(string pattern, string path) =>
        Regex.IsMatch(path, "^" + string.Join(".*", pattern.Split('*').Select(Regex.Escape)) + "$");

    GameObject Build(Entry entry, string path, bool prefab)
    {
        var stack = new List<(int indent, GameObject go)>();
        var fields = new List<(Component target, string text)>();
        GameObject root = null;
        foreach (var (indent, text) in entry.lines)
        {
            if (text.StartsWith("+"))
            {
                string[] parts = text.Substring(1).Trim().Split(' ', 2);
                GameObject owner = stack[^1].go;
                Type type = Engine.FindType(parts[0]) ?? throw new InvalidDataException("layout " + entry.name + ": no type " + parts[0]);
                Component c = owner.GetComponent(type) is Component have && (type == typeof(Transform) || have.GetType() == type) ? have : owner.AddComponent(type);
                if (parts.Length > 1) fields.Add((c, parts[1]));
                continue;
            }
            while (stack.Count > 0 && stack[^1].indent >= indent) stack.RemoveAt(stack.Count - 1);
            GameObject go = MakeObject(text, prefab, path, stack.Count == 0);
            if (stack.Count > 0)
            {
                go.transform.parent = stack[^1].go.transform;
                go.transform.localPosition = Position(text);
            }
            else root ??= go;
            stack.Add((indent, go));
        }
        foreach (var (target, text) in fields) SetFields(target, text, root ?? target.gameObject, entry.name);
        return root;
    }

    static Vector3 Position(string text)
    {
        Match m = Regex.Match(text, @"@(\S+)");
        return m.Success ? (Vector3)ParseVector(m.Groups[1].Value) : Vector3.zero;
    }

    static GameObject MakeObject(string text, bool prefab, string path, bool isRoot)
    {
        string name = text.StartsWith("\"") ? text.Substring(1, text.IndexOf('"', 1) - 1) : text.Split(' ')[0];
        if (name == "*" && isRoot) name = path.Split('/')[^1];
        GameObject go = prefab ? Engine.NewPrefabObject(name) : new GameObject(name);
        go.transform.localPosition = Position(text);
        foreach (Match m in Regex.Matches(text, @"\b(layer|tag)=(\S+)"))
            if (m.Groups[1].Value == "layer") go.layer = int.Parse(m.Groups[2].Value); else go.tag = m.Groups[2].Value;
        if (Regex.IsMatch(text, @"\binactive\b")) go.active = false;
        return go;
    }

    // ------------------------------------------------------------ values
    static void SetFields(object target, string text, GameObject root, string entryName)
    {
        var tokens = Tokenize(text);
        int i = 0;
        SetMembers(target, tokens, ref i, root, entryName, null);
    }

    static void SetMembers(object target, List<string> tokens, ref int i, GameObject root, string entryName, string end)
    {
        while (i < tokens.Count && tokens[i] != end)
        {
            string member = tokens[i++];
            if (i >= tokens.Count || tokens[i++] != "=") throw new InvalidDataException($"layout {entryName}: expected {member}=value");
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            FieldInfo f = null;
            for (Type t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(member, all | BindingFlags.DeclaredOnly);
            PropertyInfo p = f == null ? target.GetType().GetProperty(member, all) : null;
            Type type = f?.FieldType ?? p?.PropertyType ?? throw new InvalidDataException($"layout {entryName}: {target.GetType().Name} has no {member}");
            object value = Parse(type, tokens, ref i, root, entryName);
            if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
        }
        i++;
    }

    static object Parse(Type type, List<string> tokens, ref int i, GameObject root, string entryName)
    {
        string tok = tokens[i++];
        if (tok == "[")
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var items = new List<object>();
            while (tokens[i] != "]") items.Add(Parse(element, tokens, ref i, root, entryName));
            i++;
            if (type.IsArray)
            {
                Array arr = Array.CreateInstance(element, items.Count);
                for (int k = 0; k < items.Count; k++) arr.SetValue(items[k], k);
                return arr;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in items) list.Add(item);
            return list;
        }
        if (tok == "{")
        {
            object inst = Activator.CreateInstance(type, true);
            SetMembers(inst, tokens, ref i, root, entryName, "}");
            return inst;
        }
        if (tok.StartsWith("\"")) return tok.Substring(1, tok.Length - 2).Replace("\\n", "\n");
        if (tok == "null") return null;
        if (tok.StartsWith("&"))
        {
            Transform t = tok == "&." ? root.transform : root.transform.Find(tok.Substring(1));
            if (t == null) throw new InvalidDataException($"layout {entryName}: no object {tok}");
            return type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
        }
        if (tok.StartsWith("~"))
        {
            string[] clip = tok.Substring(1).Split(':');
            return new AudioClip(clip[0], clip.Length > 1 ? Num(clip[1]) : 1f);
        }
        if (type == typeof(Vector3) || type == typeof(Vector2)) { Vector3 v = ParseVector(tok); return type == typeof(Vector2) ? (object)(Vector2)v : v; }
        if (type == typeof(Color)) { float[] c = tok.Split(',').Select(Num).ToArray(); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1); }
        if (type.IsEnum) return Enum.Parse(type, tok);
        if (type == typeof(bool)) return bool.Parse(tok);
        if (type == typeof(string)) return tok;
        return Convert.ChangeType(tok, type, CultureInfo.InvariantCulture);
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static Vector3 ParseVector(string s)
    {
        float[] v = s.Split(',').Select(Num).ToArray();
        return new Vector3(v[0], v.Length > 1 ? v[1] : 0, v.Length > 2 ? v[2] : 0);
    }

    static List<string> Tokenize(string text) =>
        Regex.Matches(text, @"""(?:[^""\\]|\\.)*""|[\[\]{}=]|[^\s\[\]{}=""]+").Select(m => m.Value).ToList();
}
