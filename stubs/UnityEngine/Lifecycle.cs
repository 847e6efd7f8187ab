// Stands in for Unity's message driver (Awake/OnEnable/Start/... found by name), prefab cloning and scene-file placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives components through Unity-style messages found by reflection: Awaken fills
    /// placeholders, then sends Awake and, when the component is active and enabled, sends OnEnable
    /// and queues Start. Activate and Disabled handle objects entering or leaving the active
    /// hierarchy. Placeholders stands in for scene and prefab data, and Cloner copies an object
    /// tree for Instantiate, then activates the copy.
    /// </summary>
    internal static class Lifecycle
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>The most-derived method of that name taking no argument (argType null) or one argument of argType; engine classes are not searched.</summary>
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            if (cache.TryGetValue((type, name, argType), out var m)) return m;
            for (var t = type; m == null && t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var c in t.GetMethods(Declared))
                {
                    if (c.Name != name || c.IsGenericMethodDefinition) continue;
                    var ps = c.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)) { m = c; break; }
                }
            return cache[(type, name, argType)] = m;
        }

        internal static bool Send(Component c, string name) => Call(c, Find(c.GetType(), name, null), null);
        internal static bool Send(Component c, string name, object arg) => Call(c, Find(c.GetType(), name, arg.GetType()), new[] { arg });

        /// <summary>SendMessage: a method taking the value (or, with no value, none) runs.</summary>
        internal static bool SendWithArg(Component c, string name, object value)
        {
            if (value != null && Find(c.GetType(), name, value.GetType()) is MethodInfo m1) return Call(c, m1, new[] { value });
            return Send(c, name);
        }

        private static bool Call(Component c, MethodInfo m, object[] args)
        {
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            // Filled just before Awake, so values the scene table set on an inactive object stay.
            if (c.gameObject.placeholderDepth >= 0) Placeholders.Fill(c, c.gameObject.placeholderDepth);
            if (c is Canvas canvas) canvas.Place();
            Send(c, "Awake");
            if (c is Behaviour b && b.isActiveAndEnabled) { Send(c, "OnEnable"); QueueStart(c); }
        }

        internal static void QueueStart(Component c)
        {
            if (c is MonoBehaviour && !c.started && !EngineHost.startQueue.Contains(c)) EngineHost.startQueue.Add(c);
        }

        internal static List<GameObject> Subtree(GameObject go, List<GameObject> into = null)
        {
            into ??= new List<GameObject>();
            into.Add(go);
            foreach (var t in go.transform.children.ToArray()) Subtree(t.gameObject, into);
            return into;
        }

        /// <summary>go has just become active in the hierarchy: Awake the new components, OnEnable the others.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var g in Subtree(go))
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed || !g.activeInHierarchy) continue;
                    if (!c.awoken) Awaken(c);
                    else if (c is Behaviour b && b.enabled) { Send(c, "OnEnable"); QueueStart(c); }
                }
        }

        internal static List<GameObject> ActiveSubtree(GameObject go) => go.activeInHierarchy ? Subtree(go).FindAll(g => g.activeInHierarchy) : new List<GameObject>();

        /// <summary>These objects have left the active hierarchy: coroutines stopped, OnDisable to each behaviour enabled as they left (even if another's OnDisable disables it).</summary>
        internal static void Disabled(List<GameObject> left)
        {
            var wasEnabled = new HashSet<Component>(left.SelectMany(g => g.components).Where(c => c is Behaviour b && b.enabled));
            foreach (var g in left)
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (c.awoken && !c.destroyed && wasEnabled.Contains(c)) Send(c, "OnDisable");
                }
            }
        }

        /// <summary>Sends a message to every MonoBehaviour on active objects (OnApplicationPause and the like).</summary>
        internal static void SendToAll(string name, object arg)
        {
            foreach (var go in EngineHost.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour && c.awoken && !c.destroyed) { if (arg == null) Send(c, name); else Send(c, name, arg); }
        }
    }

    /// <summary>Blank stand-ins for what scene and prefab files would hold.</summary>
    internal static class Placeholders
    {
        internal const int MaxDepth = 2;

        internal static bool IsBuiltIn(Type t) => t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));

        internal static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral;

        /// <summary>Fills the component's null serialized reference fields: arrays and lists empty, objects with blank placeholders.</summary>
        internal static void Fill(Component c, int depth)
        {
            // Unlike Unity, where a serialized object reference left unassigned stays null, this
            // gives each such field a new blank object: a child GameObject, a component on a new
            // child, or an asset from its parameterless constructor. Placeholders nest up to
            // MaxDepth levels below the starting depth.
            for (var t = c.GetType(); t != null && !IsBuiltIn(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) is not null) continue;
                    var ft = f.FieldType;
                    object v = null;
                    // Serialized arrays and lists are never null, hidden or not; hidden references stay unset.
                    if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (depth < MaxDepth && !f.IsDefined(typeof(HideInInspector), false)) v = Make(ft, f.Name, c.gameObject, depth + 1);
                    if (v != null) f.SetValue(c, v);
                }
        }

        private static object Make(Type ft, string name, GameObject owner, int depth)
        {
            if (ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft)) return null;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                var child = new GameObject(name) { placeholderDepth = depth };
                child.activeSelfFlag = ft == typeof(GameObject) || IsBuiltIn(ft);
                child.transform.SetParent(owner.transform, false);
                if (ft == typeof(GameObject)) return child;
                return typeof(Transform).IsAssignableFrom(ft) ? child.transform : child.AddComponent(ft);
            }
            if (ft.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(ft);
            asset.name = name;
            return asset;
        }

        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static void Clear() => prefabs.Clear();

        /// <summary>A blank prefab named like the resource: a template outside the scene.</summary>
        internal static GameObject Prefab(string path)
        {
            // Unity would give the saved asset. Here any path yields an empty object named after
            // the text past the last '/'. It is made once per path and returned again until Clear.
            if (!prefabs.TryGetValue(path, out var p))
            {
                var n = path.Substring(path.LastIndexOf('/') + 1);
                prefabs[path] = p = new GameObject(n, false) { isAsset = true, placeholderDepth = 0 };
            }
            return p;
        }
    }

    /// <summary>Object.Instantiate: copies a GameObject tree, its components and their serialized field values.</summary>
    internal static class Cloner
    {
        private static readonly MethodInfo Memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Memberwise.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(srcGo, null, map);
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.building = false;
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return map[original];
        }

        private static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { building = parent == null, cloned = true, activeSelfFlag = src.activeSelfFlag, layer = src.layer, tag = src.tag, placeholderDepth = src.placeholderDepth };
            map[src] = go;
            var st = (RectTransform)src.transform; var dt = (RectTransform)go.transform;
            map[st] = dt;
            if (parent != null) dt.SetParent(parent.transform, false);
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot; dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children.ToArray())
                if (!child.destroyed) CopyTree(child.gameObject, go, map);
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool builtIn = Placeholders.IsBuiltIn(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // UnityEvent fields are skipped, so the copy keeps whatever its own
                    // constructor made, whereas Unity's Instantiate copies an event's persistent
                    // listeners.
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) || f.IsInitOnly || !(builtIn || Placeholders.Serialized(f))) continue;
                    var v = f.GetValue(src);
                    if (TryRemap(v, map, builtIn, out var copy)) f.SetValue(dst, copy);
                }
            }
        }

        private static bool TryRemap(object v, Dictionary<Object, Object> map, bool builtIn, out object copy)
        {
            copy = v;
            switch (v)
            {
                case null: case string _: return true;
                case Object o: copy = map.TryGetValue(o, out var m) ? m : o; return true;
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                    copy = na; return true;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var me2) ? me2 : e);
                    copy = nl; return true;
            }
            var type = v.GetType();
            if (type.IsValueType) return true;
            if (builtIn) return false;
            // Unity's Instantiate gives the copy its own nested serializable objects at every
            // depth. This memberwise copy is only one level deep, so collections and objects held
            // inside the copied instance stay shared with the source.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate)) copy = Memberwise.Invoke(v, null);
            return true;
        }
    }
}
