// Stand-in for Unity's engine (UnityEngine): the UnityEngine.UI and UnityEngine.SceneManagement
// namespaces that scripts import.
namespace UnityEngine.UI
{
    // Placeholder for Unity's UI text; the game draws its UI with NGUI.
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
    }
}
