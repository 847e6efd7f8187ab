using System;
using UnityEngine;

namespace ValdaRix.Singletons
{
    public static class UnitySingleton
    {
        public static T GetSynchronousCodeGeneratedInstance<T>() where T : CodeGeneratedSingleton
        {
            return CodeGeneratedSingleton.GetSynchronousCodeGeneratedInstance<T>();
        }

        /// <summary>
        /// Runs the action with the instance of T placed in the loaded scenes; nothing runs when
        /// the scene has none.
        /// </summary>
        public static void DoWithSceneInstance<T>(this MonoBehaviour caller, Action<T> action) where T : MonoBehaviour
        {
            var instance = UnityEngine.Object.FindObjectOfType<T>();
            if (instance)
            {
                action(instance);
            }
        }
    }
}
