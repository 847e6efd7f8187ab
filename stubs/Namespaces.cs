// Stands in for outside namespaces the game only names in using lines (no member of them is used).
namespace SmartLocalization { internal static class NamespacePlaceholder { } }
namespace NodeCanvas.Tasks.Actions { internal static class NamespacePlaceholder { } }
namespace Ludiq { internal static class NamespacePlaceholder { } }
namespace Drasaren { internal static class NamespacePlaceholder { } }
namespace OrbCreationExtensions { internal static class NamespacePlaceholder { } }
namespace InvertGames.GameSystem { internal static class NamespacePlaceholder { } }
namespace ObservableExt { internal static class NamespacePlaceholder { } }
namespace Facebook.Unity { internal static class NamespacePlaceholder { } }
namespace FacebookAPI { internal static class NamespacePlaceholder { } }
