// Stand-in for what a Unity scene file and a prefab would hold: inspector fields that no scene fills get blank
// objects, and Instantiate copies the serialized fields of a prefab's components as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Fills a behaviour's still-empty serialized fields and copies fields between components for
    /// cloning, swapping references through a map from originals to copies. Only public or
    /// SerializeField fields that are not readonly, const or NonSerialized count, from the script's
    /// own types up to the first engine type. CopyFields also copies every writable field of engine
    /// types, and Remap rebuilds arrays and lists element by element.
    /// </summary>
    static class Scene
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> GameFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields)) if (Serialized(f)) yield return f;
        }

        /// <summary>Engine-typed inspector fields still empty when the object wakes (a scene's fields are set before Awake)
        /// get the object's own component of that type where it has one, else blank objects named after the field; a GameObject
        /// field (a panel or a prefab) gets a blank child that Instantiate can clone.</summary>
        internal static void FillFields(MonoBehaviour mb, bool valuesOnly = false)
        {
            foreach (FieldInfo f in GameFields(mb))
            {
                Type t = f.FieldType;
                if (valuesOnly && (typeof(Object).IsAssignableFrom(t) || t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()) && f.GetValue(mb) != null)) continue;
                object v = f.GetValue(mb);
                Array arr = v as Array;
                if (arr != null && typeof(Object).IsAssignableFrom(t.GetElementType()))
                    for (int i = 0; i < arr.Length; i++)
                        if (!(Object)arr.GetValue(i)) arr.SetValue(BlankValue(mb, t.GetElementType(), f.Name + i), i);
                if (v is Object ? (Object)v : v != null) continue;
                if (t == typeof(string)) f.SetValue(mb, "");
                else if (typeof(Object).IsAssignableFrom(t)) { object o = BlankValue(mb, t, f.Name); if (o != null) f.SetValue(mb, o); }
                else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(t));
                else if (typeof(UnityEventBase).IsAssignableFrom(t)) f.SetValue(mb, Activator.CreateInstance(t));
            }
        }

        static object BlankValue(MonoBehaviour mb, Type t, string name)
        {
            if (t == typeof(GameObject)) return Blank(mb, name).gameObject;
            Component own = typeof(Component).IsAssignableFrom(t) ? mb.gameObject.m_Components.FirstOrDefault(c => t.IsInstanceOfType(c) && c != mb) : null;
            if (own != null) return own;
            if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly && !t.IsAbstract)
                return t == typeof(Transform) || t == typeof(RectTransform) ? Blank(mb, name) : Blank(mb, name).gameObject.GetComponent(t);
            if (typeof(Component).IsAssignableFrom(t) || t.IsAbstract) return null;
            Object o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        static Transform Blank(MonoBehaviour mb, string name)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(mb.transform, false);
            return t;
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                RectTransform a = from as RectTransform, b = to as RectTransform;
                if (a != null && b != null) { b.anchoredPosition = a.anchoredPosition; b.sizeDelta = a.sizeDelta; b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot; }
                return;
            }
            if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral && (engine || Serialized(f))) f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType());
            Array arr = v as Array;
            if (arr != null)
            {
                Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(Remap(arr.GetValue(i), map), i);
                return n;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(Remap(x, map));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            return v;
        }
    }
}
