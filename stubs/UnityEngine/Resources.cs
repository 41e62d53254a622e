// Stand-in for the engine's Resources: text assets from Resources/<path>.txt|.json|.bytes,
// prefabs from Resources/<path>.prefab files (see README for their form), and blank placeholders
// named after the path for any other asset, or for a prefab with no file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Load caches each non-null result by type and path, so repeated loads return the same object.
    /// Prefab files are built by Prefab.Parse into template objects that stay out of the scene.
    /// Field settings in a prefab are applied only after every object in the file exists, so @
    /// references can point to objects listed later.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((type, path), out var o)) return o;
            string file = Path.Combine(Root, path);
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".txt", ".json", ".bytes" })
                    if (File.Exists(file + ext)) o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
            }
            else if (type == typeof(GameObject))
            {
                // Unity returns null when no prefab exists. Here an empty template object is
                // returned instead.
                o = File.Exists(file + ".prefab")
                    ? Prefab.Parse(File.ReadAllLines(file + ".prefab"), Path.GetFileName(path), file + ".prefab")
                    : new GameObject(Path.GetFileName(path), true);
            }
            else
            {
                // Unity returns null here as well. This instead creates a blank instance of the
                // requested type.
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
            }
            if (o != null) cache[(type, path)] = o;
            return o;
        }
    }

    /// <summary>Reads a prefab file: one line to an object, parents first:
    /// PATH [tag=T] [layer=L] [active=false] [pos=x,y] [scale=x,y] [rot=deg] Component [.field=value ...] ...</summary>
    internal static class Prefab
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Parse(string[] lines, string name, string file)
        {
            var objects = new Dictionary<string, GameObject>();
            var sets = new List<(object target, string member, string value, int line)>();
            GameObject root = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var tokens = Tokens(line);
                string path = Unquote(tokens[0]);
                GameObject go;
                if (path == ".")
                    go = root = new GameObject(name, true);
                else
                {
                    int cut = path.LastIndexOf('/');
                    string parentPath = cut < 0 ? "." : path.Substring(0, cut);
                    if (!objects.TryGetValue(parentPath, out var parent))
                        throw new FormatException($"{file}:{n + 1}: no parent {parentPath}");
                    go = new GameObject(path.Substring(cut + 1), true);
                    go.transform.SetParent(parent.transform, false);
                }
                objects[path] = go;
                Component current = null;
                for (int i = 1; i < tokens.Count; i++)
                {
                    string tok = tokens[i];
                    if (tok.StartsWith("."))
                    {
                        int eq = tok.IndexOf('=');
                        if (current == null || eq < 0) throw new FormatException($"{file}:{n + 1}: stray {tok}");
                        sets.Add((current, tok.Substring(1, eq - 1), tok.Substring(eq + 1), n + 1));
                    }
                    else if (current == null && tok.Contains("="))
                    {
                        int eq = tok.IndexOf('=');
                        string key = tok.Substring(0, eq), v = tok.Substring(eq + 1);
                        var t = go.transform;
                        switch (key)
                        {
                            case "tag": go.tag = Unquote(v); break;
                            case "layer": go.layer = int.TryParse(v, out int l) ? l : LayerMask.NameToLayer(v); break;
                            case "active": go.m_active = bool.Parse(v); break;
                            case "pos": t.localPosition = (Vector3)Convert(v, typeof(Vector3), null); break;
                            case "scale": var s = (Vector3)Convert(v, typeof(Vector3), null); t.localScale = new Vector3(s.x, s.y, 1); break;
                            case "rot": t.localRotation = Quaternion.Euler(0, 0, Num(v)); break;
                            default: throw new FormatException($"{file}:{n + 1}: unknown {key}");
                        }
                    }
                    else
                    {
                        var type = Engine.FindType(tok) ?? throw new FormatException($"{file}:{n + 1}: no component {tok}");
                        current = go.AddComponent(type);
                    }
                }
            }
            foreach (var (target, member, value, line) in sets)
            {
                try
                {
                    Set(target, member, value, objects);
                }
                catch (Exception e) when (!(e is FormatException))
                {
                    throw new FormatException($"{file}:{line}: {member}: {e.Message}", e);
                }
            }
            return root;
        }

        static void Set(object target, string member, string value, Dictionary<string, GameObject> objects)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, objects)); return; }
                var p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, objects)); return; }
            }
            throw new FormatException("no member " + member + " on " + target.GetType().Name);
        }

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static object Convert(string v, Type type, Dictionary<string, GameObject> objects)
        {
            if (v == "null") return null;
            if (type == typeof(string)) return Unquote(v);
            if (type == typeof(bool)) return bool.Parse(v);
            if (type.IsEnum) return Enum.Parse(type, v);
            if (type == typeof(int)) return int.Parse(v, CultureInfo.InvariantCulture);
            if (type == typeof(long)) return long.Parse(v, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return Num(v);
            if (type == typeof(double)) return double.Parse(v, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                var p = Split(v.Trim('(', ')'));
                var r = new Vector3(Num(p[0]), Num(p[1]), p.Count > 2 ? Num(p[2]) : 0);
                return type == typeof(Vector2) ? (object)(Vector2)r : r;
            }
            if (type == typeof(Color))
            {
                if (ColorUtility.TryParseHtmlString(v, out Color c)) return c;
                var p = Split(v.Trim('(', ')'));
                return new Color(Num(p[0]), Num(p[1]), Num(p[2]), p.Count > 3 ? Num(p[3]) : 1);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type el = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.StartsWith("[") ? Split(v.Substring(1, v.Length - 2)) : new List<string> { v };
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(el));
                foreach (var it in items) list.Add(Convert(it.Trim(), el, objects));
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(el, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!v.StartsWith("@")) return Resources.Load(Unquote(v), type);
                if (!objects.TryGetValue(v.Substring(1), out var go)) throw new FormatException("no object " + v);
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                return go.GetComponent(type) ?? throw new FormatException(v + " has no " + type.Name);
            }
            if (type == typeof(object)) return Unquote(v);
            throw new FormatException("cannot read " + type.Name);
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"') return s;
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1)
                {
                    i++;
                    sb.Append(s[i] == 'n' ? '\n' : s[i]);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>Splits at commas outside quotes, brackets and parentheses.</summary>
        static List<string> Split(string s)
        {
            var l = new List<string>();
            int depth = 0, start = 0;
            bool quote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && quote) { i++; continue; }
                if (c == '"') quote = !quote;
                else if (!quote && (c == '[' || c == '(')) depth++;
                else if (!quote && (c == ']' || c == ')')) depth--;
                else if (!quote && depth == 0 && c == ',') { l.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            if (s.Trim().Length > 0) l.Add(s.Substring(start));
            return l;
        }

        /// <summary>Splits at spaces outside quotes and brackets.</summary>
        static List<string> Tokens(string s)
        {
            var l = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quote && c == '\\' && i + 1 < s.Length) { sb.Append(c).Append(s[++i]); continue; }
                if (c == '"') quote = !quote;
                else if (!quote && c == '[') depth++;
                else if (!quote && c == ']') depth--;
                if (char.IsWhiteSpace(c) && !quote && depth == 0)
                {
                    if (sb.Length > 0) l.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(c);
            }
            if (sb.Length > 0) l.Add(sb.ToString());
            return l;
        }
    }
}
