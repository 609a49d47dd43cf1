// Stand-in for the namespaces UnityEngine.SceneManagement, UnityEngine.UI and UnityEngine.Animations: the game names them in using directives only.
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Animations { internal static class NamespaceMarker { } }
