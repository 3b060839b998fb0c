// Stand-in for Unity's Instantiate: copies a GameObject tree with its components the way Unity's
// serialization does (public and [SerializeField] fields, arrays, lists and [Serializable] classes
// by value), and points references into the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same object
            // rather than a copy, whereas Unity copies a ScriptableObject too.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, from.GetType(), map);
            copy.name = source.name + "(Clone)";
            copy.isAsset = false;
            if (parent != null) copy.transform.SetParent(parent, false);
            else EngineHost.AddRoot(copy);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy && !EngineHost.Loading) Lifecycle.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer };
            Transform st = source.transform;
            Transform t = st is RectTransform srt
                ? new RectTransform { sizeDelta = srt.sizeDelta, pivot = srt.pivot, anchorMin = srt.anchorMin, anchorMax = srt.anchorMax }
                : new Transform();
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            copy.SetTransform(t);
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[st] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = t;
                t.children.Add(cg.transform);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            // Unity skips nested containers, but here a jagged array or a list of lists passes,
            // because the check recurses into the element type.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            // Every struct counts as serializable here, whereas Unity serializes only its own
            // structs and those marked [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(type))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return v;
                case Events.UnityEventBase e:
                    return e.CopyRemapped(target => target is Object o && map.TryGetValue(o, out Object m) ? m : target);
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) nl.Add(CopyValue(item, map, depth));
                    return nl;
            }
            Type t = v.GetType();
            // A struct comes back unchanged, so any references inside it still point into the
            // original tree, whereas Unity remaps those as well.
            if (t.IsValueType) return v;
            if (depth > 10) return null;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }
    }
}
