// Stands in for Unity's player loop: the surface the host (player, tests) drives and other stand-ins hook into.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const int DefaultSeed = 12345;
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Component> startQueue = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        private static readonly List<(string name, bool additive, AsyncOperation op)> pendingLoads = new List<(string, bool, AsyncOperation)>();
        internal static double time, unscaledTime, fixedTime, levelLoadTime;
        private static bool inStep, startupMethodsRun;

        /// <summary>Game time per frame, in seconds.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Raised once a frame after Update and the coroutines (UniRx EveryUpdate and its game-time schedulers).</summary>
        public static event Action FrameUpdated;
        /// <summary>Raised after each fixed step (UniRx EveryFixedUpdate).</summary>
        public static event Action FixedUpdated;
        /// <summary>Raised by Reset so other stand-ins can clear their own state.</summary>
        public static event Action ResetDone;
        /// <summary>Raised by Animator.SetTrigger and SetBool with the parameter name.</summary>
        public static event Action<Animator, string> AnimatorTriggered;
        /// <summary>Set by the host: builds the objects of scene `name` (additive or not).</summary>
        public static Action<string, bool> SceneLoader;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in allObjects.ToArray()) if (!go.destroyed) yield return go;
        }

        /// <summary>Runs one frame on game time.</summary>
        public static void Step()
        {
            inStep = true;
            try
            {
                Time.frameCount++;
                // Game time grows by a fixed FrameTime × timeScale each Step, whatever wall-clock
                // time passes, unlike Unity, whose frame delta is measured.
                double dt = FrameTime * Time.timeScale;
                time += dt; unscaledTime += FrameTime;
                SetTime(dt);
                Time.unscaledDeltaTime = FrameTime;
                RunStarts();
                // Runs every fixed step that is due, with no upper bound, whereas Unity caps the
                // catch-up per frame by Time.maximumDeltaTime: with timeScale 10, dt is about
                // 0.167 s, so eight 0.02 s steps run this frame and the remainder carries over.
                while (fixedTime + Time.fixedDeltaTime <= time + 1e-6)
                {
                    fixedTime += Time.fixedDeltaTime;
                    Time.fixedTime = (float)fixedTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    ForEachStarted("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                    RunCoroutines(false, true);
                    Raise(FixedUpdated);
                    SetTime(dt);
                }
                RunStarts();
                ForEachStarted("Update");
                RunCoroutines(false, false);
                Raise(FrameUpdated);
                ForEachStarted("LateUpdate");
                Renderer.SendVisibility();
                RunCoroutines(true, false);
                for (int i = 0; i < pendingDestroy.Count; i++)
                    if (pendingDestroy[i].at <= time) { var o = pendingDestroy[i].obj; pendingDestroy.RemoveAt(i--); DestroyNow(o); }
            }
            finally { inStep = false; }
            foreach (var load in pendingLoads.ToArray())
                if (load.op.allowSceneActivation) { pendingLoads.Remove(load); LoadScene(load.name, load.additive); load.op.progress = 1; load.op.isDone = true; }
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        private static void SetTime(double dt)
        {
            Time.time = (float)time; Time.unscaledTime = (float)unscaledTime;
            // smoothDeltaTime is simply deltaTime here, with none of Unity's smoothing.
            Time.deltaTime = Time.smoothDeltaTime = (float)dt;
        }

        private static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
                try { d(); } catch (Exception e) { Debug.LogException(e); }
        }

        private static void RunStarts()
        {
            foreach (var c in startQueue.ToArray())
            {
                if (c.destroyed || c.started) { startQueue.Remove(c); continue; }
                if (!((Behaviour)c).isActiveAndEnabled) continue;
                c.started = true;
                startQueue.Remove(c);
                Lifecycle.Send(c, "Start");
            }
        }

        private static void ForEachStarted(string message)
        {
            foreach (var go in SceneObjects())
                foreach (var c in go.components.ToArray())
                    if (c.started && c is MonoBehaviour mb && mb.isActiveAndEnabled) Lifecycle.Send(c, message);
        }

        private static void RunCoroutines(bool endOfFrame, bool fixedStep)
        {
            foreach (var co in coroutines.ToArray()) if (co.Ready(endOfFrame, fixedStep)) co.Advance();
        }

        internal static void QueueDestroy(Object obj, float delay) => pendingDestroy.Add((obj, time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                Lifecycle.Disabled(Lifecycle.ActiveSubtree(go));
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in Lifecycle.Subtree(go))
                {
                    allObjects.Remove(g);
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                        if (c.awoken && !c.destroyed) Lifecycle.Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.isActiveAndEnabled && c.awoken) Lifecycle.Send(c, "OnDisable");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.awoken) Lifecycle.Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        /// <summary>Loads a scene through SceneLoader. Called during a frame, it happens at the end of that frame.</summary>
        public static void LoadScene(string name, bool additive)
        {
            if (inStep) { QueueLoad(name, additive); return; }
            if (!additive)
                foreach (var go in SceneObjects())
                    if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            levelLoadTime = time;
            SceneLoader?.Invoke(name, additive);
            if (!startupMethodsRun) { startupMethodsRun = true; RunStartupMethods(); }
        }

        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            var op = new AsyncOperation { progress = 0.9f };
            if (inStep) pendingLoads.Add((name, additive, op));
            else { LoadScene(name, additive); op.progress = 1; op.isDone = true; }
            return op;
        }

        /// <summary>[RuntimeInitializeOnLoadMethod] static methods of the loaded assemblies, after the first scene.</summary>
        private static void RunStartupMethods()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Only assemblies that reference Stubs are searched, and a method is picked only
                // by whether the attribute is present, so every marked method runs after the first
                // scene, including any that Unity would run before that scene loads.
                if (asm.IsDynamic || !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "Stubs")) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                            try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        /// <summary>Makes an object of the scene table: its components get blank placeholders for their unset references.</summary>
        public static GameObject CreateSceneObject(string name) => new GameObject(name) { placeholderDepth = 0 };

        /// <summary>The prefab the host built holds only what it set: its unset references stay unset (arrays empty), with no blank placeholders.</summary>
        public static void HoldOnlyWhatIsSet(GameObject prefab) => prefab.placeholderDepth = Placeholders.MaxDepth;

        public static void SetKey(KeyCode key, bool down) => Input.Set(key.ToString(), down, Input.keys);
        public static void SetButton(string name, bool down) => Input.Set(name, down, Input.buttons);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        /// <summary>The gamepads the host says are connected, by name.</summary>
        public static void SetJoysticks(params string[] names) => Input.joysticks = names;

        public static void SetSeed(int seed) => Random.InitState(seed);

        /// <summary>
        /// Pause, focus and quit messages reach objects only when the host calls these, where Unity
        /// sends them on events from the operating system.
        /// </summary>
        public static void ApplicationPause(bool paused) => Lifecycle.SendToAll("OnApplicationPause", paused);
        public static void ApplicationFocus(bool focused) => Lifecycle.SendToAll("OnApplicationFocus", focused);
        public static void ApplicationQuit() => Lifecycle.SendToAll("OnApplicationQuit", null);

        internal static void RaiseAnimator(Animator a, string name)
        {
            try { AnimatorTriggered?.Invoke(a, name); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>For tests: every object gone (without messages), PlayerPrefs cleared, time back to 0, input and hooks cleared.</summary>
        public static void Reset()
        {
            foreach (var go in allObjects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            allObjects.Clear(); startQueue.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingLoads.Clear();
            Placeholders.Clear();
            Physics.Clear();
            PlayerPrefs.DeleteAll();
            time = unscaledTime = fixedTime = levelLoadTime = 0;
            Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; SetTime(0); Time.unscaledDeltaTime = 0; Time.fixedTime = 0;
            Input.keys.Clear(); Input.buttons.Clear(); Input.axes.Clear(); Input.joysticks = new string[0];
            Random.InitState(DefaultSeed);
            QuitRequested = false;
            Application.loadedLevelName = "";
            AudioListener.pause = false;
            EventSystems.EventSystem.current = null;
            Raise(ResetDone);
        }
    }
}
