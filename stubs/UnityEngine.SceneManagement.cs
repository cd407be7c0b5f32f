// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the scene is built again at the next frame
// by the builder that the host gave PlayerLoop.scenes for that build index; static fields keep their values.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.pendingScene = sceneBuildIndex;
        }
    }
}
