// Stand-in for the Unity engine: scene loading by name. The scenes themselves are the setups that
// the start registers with Host.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of this frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }
    }
}
