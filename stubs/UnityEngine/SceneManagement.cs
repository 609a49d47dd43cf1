// Stand-in for Unity's UnityEngine.SceneManagement (the one scene the player builds), and the UnityEngine.UI / Animations namespaces the game names.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => "Main";
        public int buildIndex => 0;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}

// The game names these namespaces in using directives only.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Animations { internal static class NamespaceMarker { } }
