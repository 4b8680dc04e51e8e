// Part of the stand-in for the Unity engine: scene loading.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    /// <summary>A load happens at the end of the frame: objects not kept by DontDestroyOnLoad go, the scene's builder runs.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
    }
}
