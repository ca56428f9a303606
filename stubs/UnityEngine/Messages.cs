// Stand-in for the Unity engine: message methods (Awake, Update, OnClick, ...) are found by name on the
// script's class and its bases, private ones too, as Unity finds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Messages
    {
        static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The methods of this name, most derived first.</summary>
        public static MethodInfo[] Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!cache.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                // Unity warns and does nothing when given an object that is not a root, whereas
                // this stub marks the whole root hierarchy to survive loading.
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
                found = list.ToArray();
                cache[key] = found;
            }
            return found;
        }

        /// <summary>Calls the method of this name with no argument or with the one given; false when there is none.</summary>
        public static bool Call(object target, string name, object arg, bool passArg)
        {
            MethodInfo method = Pick(target.GetType(), name, arg, passArg);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>Calls the method of this name and hands back what it returns.</summary>
        public static object Invoke(object target, string name, object arg)
        {
            MethodInfo method = Pick(target.GetType(), name, arg, arg != null);
            if (method == null)
            {
                Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
                return null;
            }
            return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
        }

        static MethodInfo Pick(Type type, string name, object arg, bool passArg)
        {
            MethodInfo[] methods = Find(type, name);
            if (passArg && arg != null)
            {
                MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
                if (one != null) return one;
            }
            return methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
        }
    }
}
