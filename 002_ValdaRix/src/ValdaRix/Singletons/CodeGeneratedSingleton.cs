using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ValdaRix.Singletons
{
    /// <summary>
    /// One instance per type: a copy placed in a scene registers itself on Awake, and a request
    /// made before any copy exists creates a GameObject holding one. A later copy of a type that is
    /// already registered removes itself.
    /// </summary>
    public abstract class CodeGeneratedSingleton : MonoBehaviour
    {
        private static readonly List<CodeGeneratedSingleton> registeredInstances = new List<CodeGeneratedSingleton>();

        /// <summary>
        /// True keeps the instance across scene loads.
        /// </summary>
        protected virtual bool DontDestroySingleton { get { return false; } }

        /// <summary>
        /// Also answers a request for a base type (e.g. Obvador&lt;,,&gt;) with the registered
        /// subclass instance (ThisObvador).
        /// </summary>
        protected internal static T GetSynchronousCodeGeneratedInstance<T>() where T : CodeGeneratedSingleton
        {
            var instance = registeredInstances.OfType<T>().FirstOrDefault(i => i) ?? FindObjectOfType<T>();
            if (!instance)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            instance.RegisterAsSingleInstance();
            return instance;
        }

        protected void Awake()
        {
            if (registeredInstances.Any(i => i && i != this && i.GetType() == GetType()))
            {
                Destroy(this);
                return;
            }

            RegisterAsSingleInstance();
        }

        private void RegisterAsSingleInstance()
        {
            if (registeredInstances.Contains(this))
            {
                return;
            }

            registeredInstances.Add(this);
            if (DontDestroySingleton)
            {
                DontDestroyOnLoad(gameObject);
            }

            InitAfterRegisteringAsSingleInstance();
        }

        protected virtual void InitAfterRegisteringAsSingleInstance()
        {
        }

        protected virtual void OnDestroy()
        {
            registeredInstances.Remove(this);
        }
    }
}
