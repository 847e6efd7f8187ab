// Stands in for Unity namespaces the game only names in using lines (Networking, Assertions, Serialization, SceneManagement).
namespace UnityEngine.Networking { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Assertions { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
namespace UnityEngine.SceneManagement { internal static class NamespacePlaceholder { } }
