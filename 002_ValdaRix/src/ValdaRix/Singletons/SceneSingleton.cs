using UnityEngine;

namespace ValdaRix.Singletons
{
    /// <summary>
    /// One instance of T placed in a scene: a copy that awakes while another instance lives is
    /// destroyed with its GameObject.
    /// </summary>
    public abstract class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
    {
        private static T instance;

        protected virtual bool DontDestroySingleton { get { return false; } }

        protected virtual bool SkipExistingInstanceLogMessage { get { return false; } }

        protected void Awake()
        {
            if (instance && instance != this)
            {
                if (!SkipExistingInstanceLogMessage)
                {
                    Debug.Log(typeof(T).Name + " already exists, destroying " + name);
                }

                Destroy(gameObject);
                return;
            }

            instance = (T)this;
            if (DontDestroySingleton)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
