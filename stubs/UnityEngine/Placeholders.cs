// Stand-in for the Unity engine: what scenes and prefabs would hold. Scenes and prefabs are not written;
// an object built from one is a placeholder, and what its scripts expect from the inspector (a serialized
// field of an engine or component type, a child, a component) is given blank, as missing art would be.
// Serialized fields follow Unity's rules: strings are "", arrays and lists empty (or the objects the prefab holds under one
// named after the field), [Serializable] classes made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholders
    {
        const int MaxDepth = 3;
        static readonly Stack<Type> filling = new Stack<Type>();

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>A blank component for a placeholder that lacks one (none for abstract types or real objects).</summary>
        internal static Component Blank(GameObject go, Type type)
        {
            if (!go.placeholder || go.destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            if (filling.Contains(type)) return null;
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            Fill(c);
            Engine.ComponentAdded(c);
            return c;
        }

        /// <summary>A blank child of a placeholder, itself a placeholder.</summary>
        internal static Transform BlankChild(Transform parent, string name)
        {
            Engine.buildingAsset += parent.gameObject.isAsset ? 1 : 0;
            GameObject child;
            try { child = new GameObject(name); }
            finally { Engine.buildingAsset -= parent.gameObject.isAsset ? 1 : 0; }
            child.placeholder = true;
            child.transform.SetParent(parent, false);
            return child.transform;
        }

        /// <summary>Gives the placeholder scripts in a hierarchy what their serialized fields lack.</summary>
        internal static void FillHierarchy(GameObject root)
        {
            foreach (Transform t in root.transform.Walk(true).ToArray())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (t.gameObject.placeholder && !(c is Transform)) Fill(c);
        }

        static readonly HashSet<string> empty = new HashSet<string>();

        /// <summary>A serialized field that the inspector leaves empty: the placeholder rule leaves it null.</summary>
        public static void LeaveEmpty(Component c, string field) { empty.Add(c.GetInstanceID() + "." + field); }

        static void Fill(Component c)
        {
            Type type = c.GetType();
            if (type.Assembly == typeof(Object).Assembly || filling.Count >= MaxDepth) return;
            filling.Push(type);
            try
            {
                foreach (FieldInfo f in Fields(type))
                {
                    if (!Serialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null || empty.Contains(c.GetInstanceID() + "." + f.Name)) continue;
                    object value = BlankValue(c, f.FieldType, f.Name);
                    if (value != null) f.SetValue(c, value);
                }
            }
            finally { filling.Pop(); }
        }

        static object BlankValue(Component owner, Type type, string name)
        {
            if (type == typeof(string)) return "";
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || isList) return Elements(owner, type, isList ? type.GetGenericArguments()[0] : type.GetElementType(), name);
            // an object of that name that the prefab already holds below it is the one the inspector wired
            Transform child = Descendant(owner.transform, name);
            if (type == typeof(GameObject)) return (child ?? BlankChild(owner.transform, name)).gameObject;
            if (type == typeof(Transform)) return child ?? BlankChild(owner.transform, name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component wired = child != null ? child.gameObject.components.FirstOrDefault(type.IsInstanceOfType) : null;
                if (wired != null) return wired;
                if (type.IsAbstract || filling.Contains(type)) return null;
                return Blank((child ?? BlankChild(owner.transform, name)).gameObject, type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object value = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.GetValue(value) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                        f.SetValue(value, BlankValue(owner, f.FieldType, f.Name));
                return value;
            }
            return null;
        }

        /// <summary>An array or list field: the children of the object of its name that the prefab holds are the
        /// elements the inspector wired (objects, or their component of the element type); else empty.</summary>
        static object Elements(Component owner, Type type, Type element, string name)
        {
            Transform holder = Descendant(owner.transform, name);
            var items = new List<object>();
            bool wirable = element == typeof(GameObject) || element == typeof(Transform) || typeof(Component).IsAssignableFrom(element);
            if (holder != null && wirable)
                foreach (Transform c in holder.children)
                    items.Add(element == typeof(GameObject) ? c.gameObject : element == typeof(Transform) ? c
                        : c.gameObject.components.FirstOrDefault(element.IsInstanceOfType) ?? Blank(c.gameObject, element));
            if (!type.IsArray)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            Array array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
            return array;
        }

        /// <summary>The nearest object of this name below a transform (breadth first), or null.</summary>
        static Transform Descendant(Transform root, string name)
        {
            var queue = new Queue<Transform>(root.children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.name == name) return t;
                foreach (Transform c in t.children) queue.Enqueue(c);
            }
            return null;
        }

        /// <summary>Copies the serialized fields of a component to its copy, as Instantiate does.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb && to is Behaviour tb) tb.enabledSilently = fb.enabled;
            IEnumerable<FieldInfo> fields = from.GetType().Assembly == typeof(Object).Assembly
                ? Fields(from.GetType()).Where(f => !f.IsStatic && f.Name != "m_GameObject" && f.DeclaringType != typeof(Object))
                : Fields(from.GetType()).Where(Serialized);
            foreach (FieldInfo f in fields)
            {
                if (from is Transform) break;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string))
            {
                // a [Serializable] class is copied with its serialized fields, as Unity's serializer does
                object copy = Activator.CreateInstance(value.GetType(), true);
                for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
