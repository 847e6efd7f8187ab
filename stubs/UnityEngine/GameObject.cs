// Stands in for UnityEngine.GameObject (component list, activation, messages, placeholder filling).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, keepOnLoad, isAsset, building, cloned;   // cloned: made by Instantiate
        internal int placeholderDepth = -1;   // >= 0: scene or placeholder object, fills its components' reference fields
        private readonly RectTransform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives non-UI objects a plain
            // Transform.
            _transform = new RectTransform();
            _transform.go = this;
            _transform.awoken = true;
            components.Add(_transform);
            if (register) EngineHost.allObjects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && !building && !isAsset && activeSelfFlag && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        /// <summary>
        /// A plain string compare: a tag that is not defined gives false here, while Unity reports
        /// an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            var left = value ? null : Lifecycle.ActiveSubtree(this);
            activeSelfFlag = value;
            if (left != null) Lifecycle.Disabled(left);
            else if (activeInHierarchy) Lifecycle.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type.Name); return null; }
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Lifecycle.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // On a scene or placeholder object, a missing built-in component is added and
            // returned, where Unity's GetComponent returns null.
            if (placeholderDepth >= 0 && Placeholders.IsBuiltIn(type) && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
                return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (var child in g._transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (!c.destroyed && c is T found) return found;
            return default;
        }

        public void SendMessage(string methodName, object value = null) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Lifecycle.SendWithArg(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on '" + name + "'!");
        }
        public void BroadcastMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.SendWithArg(mb, methodName, value);
            foreach (var child in _transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value);
        }

        /// <summary>Finds an active object by name, or by a path of names ("Root/Child/Leaf").</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var go in EngineHost.SceneObjects())
            {
                if (go.transform.parent != null || go.name != parts[0]) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
                foreach (var go in EngineHost.SceneObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in EngineHost.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
