// Stand-in for the Unity engine (UnityEngine.GameObject): active state, components, Find and SendMessage.
// Objects built from a scene or prefab are placeholders: a component or child that they lack is given blank.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;          // a prefab as Resources holds it: no life cycle
        internal bool placeholder;      // built from a scene or prefab: what it lacks is given blank
        internal bool dontDestroyOnLoad;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            placeholder = isAsset || Engine.buildingScene > 0;
            m_Transform = new Transform();
            Attach(m_Transform);
            if (!isAsset) Engine.roots.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string value) { return tag == value; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // a prefab as Resources holds it that is one kind of a script is not another kind of it (Loot_Gold is no Loot_Weapon)
            if (isAsset && components.Any(c => Kin(c.GetType(), type))) return null;
            // On a placeholder, a type it lacks is made, attached and filled here, so the next
            // call finds it; Unity's GetComponent returns null for a component the object does not
            // have.
            return Placeholders.Blank(this, type);
        }

        static bool Kin(Type held, Type asked)
        {
            for (Type t = held.BaseType; t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
                if (asked.IsSubclassOf(t)) return true;
            return false;
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Component found = GetComponentsInChildren(type, includeInactive).FirstOrDefault();
            if (found == null && (includeInactive || activeInHierarchy || isAsset)) found = Placeholders.Blank(this, type);
            return found;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (Transform t in transform.Walk(includeInactive))
                list.AddRange(t.gameObject.GetComponents(type));
            return list.ToArray();
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            // Inactive objects on the way up are searched too, whereas Unity's
            // GetComponentInParent without includeInactive looks only at active ones.
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponents(type).FirstOrDefault();
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            // includeInactive is ignored and inactive parents are always searched; in Unity the
            // default false leaves out components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    received |= Messages.Call(mb, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            // options is ignored and each object gets the message with DontRequireReceiver, so
            // nothing is logged when no script receives it; Unity's default here is
            // RequireReceiver, which logs an error then.
            foreach (Transform t in transform.Walk(false)) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The active object with this name, or a path from a root ("UI Root/Camera").</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.FindExisting(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                foreach (Transform t in root.transform.Walk(false))
                    if (t.name == name) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries gives an empty array; Unity throws for a tag that is
            // not defined in the project.
            return Engine.roots.ToArray().Where(r => r.activeInHierarchy)
                .SelectMany(r => r.transform.Walk(false)).Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();
        }
    }
}
