// Stand-in for Unity's scene manager and TextMesh Pro: only what the game's scripts call.
namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    // LoadScene takes effect at the end of the frame, in Engine.Frame.
    public static class SceneManager
    {
        internal static int active, next = -1;
        public static Scene GetActiveScene() => new() { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
