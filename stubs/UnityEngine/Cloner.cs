// Stand-in for the engine's Instantiate: copies a whole hierarchy with its components and their
// serialized fields, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays = false)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy = CopyObject(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var kv in map)
                    if (kv.Key is Component c) CopyFields(c, kv.Value, map);
                var t = copy.transform;
                if (parent == null) Engine.AddRoot(copy);
                if (parent != null)
                {
                    t.parentInternal = parent;
                    parent.children.Add(t);
                    if (worldPositionStays)
                    {
                        t.position = src.transform.position;
                        t.rotation = src.transform.rotation;
                    }
                }
                else if (src.transform.parentInternal != null)
                {
                    t.position = src.transform.position;
                    t.rotation = src.transform.rotation;
                    t.localScale = src.transform.lossyScale;
                }
                Engine.Refresh(copy);
                return original is GameObject ? copy : map[original];
            }
            var o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, o, new Dictionary<Object, Object>());
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, m_active = src.m_active };
            map[src] = g;
            if (src.transform is RectTransform) g.ToRectTransform();
            g.transform.CopyLocal(src.transform);
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var ch in src.transform.children)
            {
                if (ch.destroyed) continue;
                var cg = CopyObject(ch.gameObject, map);
                cg.transform.parentInternal = g.transform;
                g.transform.children.Add(cg.transform);
            }
            g.isTemplate = false;
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static object Copy(object v, Type type, Dictionary<Object, Object> map)
        {
            // A null array, list or serializable class stays null in the copy here; the engine's
            // serializer turns such nulls into empty arrays and lists and into new instances.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), t.GetElementType(), map), i);
                return na;
            }
            if (v is IList l && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in l) nl.Add(Copy(x, t.GetGenericArguments()[0], map));
                return nl;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return v;
            var n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map);
            return n;
        }
    }
}
