// Stands in for uFrame 1.x's SceneManager and GameManager: scene start-up, the lasting container and level transitions.
using System;
using System.Linq;
using UnityEngine;

namespace uFrame.MVVM
{
    /// <summary>One per scene: registers the scene's view models and controllers (Setup) and wires its flow (Initialize).</summary>
    public abstract class SceneManager : MonoBehaviour
    {
        internal bool StartedUp;

        /// <summary>The game's one container, which outlives scenes.</summary>
        public IGameContainer Container => GameManager.Container;

        public virtual void Setup() { }
        public virtual void Initialize() { }

        /// <summary>A view model made by the controller for this scene, not initialized yet: Setup initializes it after InjectAll.</summary>
        public T CreateInstanceViewModel<T>(Controller controller, string identifier) where T : ViewModel =>
            (T)Activator.CreateInstance(typeof(T), controller, false);

        /// <summary>A scene that starts on its own (the first one) starts up here, unless a view got there first.</summary>
        public virtual void Start() => GameManager.StartUp(this);
    }

    public class GameManager : MonoBehaviour
    {
        private static GameManager instance;
        private static IGameContainer container;
        private static Type pendingType;
        private static Action<SceneManager> pendingCallback;

        /// <summary>The game manager object (made if the scene has none), e.g. to run coroutines on.</summary>
        public static GameManager Instance =>
            instance ? instance : (instance = FindObjectOfType<GameManager>() ?? new GameObject("GameManager").AddComponent<GameManager>());

        public static IGameContainer Container => container ?? (container = new GameContainer());

        public static SceneManager ActiveSceneManager { get; private set; }

        static GameManager()
        {
            EngineHost.ResetDone += () =>
            {
                instance = null;
                container = null;
                ActiveSceneManager = null;
                pendingType = null;
                pendingCallback = null;
            };
        }

        public virtual void Awake()
        {
            if (instance && instance != this) return;
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Loads the scenes (the first replaces the current ones, the rest are added); the new
        /// scene manager of type T gets settingsCallback before its start-up (Setup, InjectAll,
        /// Initialize). A load asked for during a frame happens at its end, so the callback waits
        /// for that manager.
        /// </summary>
        public static void TransitionLevel<T>(Action<T> settingsCallback, params string[] scenes) where T : SceneManager
        {
            pendingType = typeof(T);
            pendingCallback = sceneManager => settingsCallback?.Invoke((T)sceneManager);
            for (var i = 0; i < scenes.Length; i++) EngineHost.LoadScene(scenes[i], i > 0);
            EnsureSceneStarted();
        }

        /// <summary>Starts up the loaded scene's manager if none has started yet (views call this before they make their models).</summary>
        internal static void EnsureSceneStarted()
        {
            if (pendingType == null && ActiveSceneManager && ActiveSceneManager.StartedUp) return;
            var waiting = FindObjectsOfType<SceneManager>().FirstOrDefault(m => !m.StartedUp && (pendingType == null || pendingType.IsInstanceOfType(m)));
            if (waiting) StartUp(waiting);
        }

        internal static void StartUp(SceneManager sceneManager)
        {
            if (sceneManager.StartedUp) return;
            sceneManager.StartedUp = true;
            ActiveSceneManager = sceneManager;
            if (pendingType != null && pendingType.IsInstanceOfType(sceneManager))
            {
                var callback = pendingCallback;
                pendingType = null;
                pendingCallback = null;
                callback(sceneManager);
            }
            sceneManager.Setup();
            Container.InjectAll();
            sceneManager.Initialize();
        }
    }
}
