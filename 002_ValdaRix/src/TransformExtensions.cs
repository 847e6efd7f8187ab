using UnityEngine;

namespace CodeBase.Utils.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// A new empty object with the given name under the parent, at the parent's origin.
        /// </summary>
        public static GameObject CreateChild(this Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }
    }
}
