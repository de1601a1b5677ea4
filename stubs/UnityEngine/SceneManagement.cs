// Part of the stand-in for the Unity engine (UnityEngine.SceneManagement): LoadScene prints "scene: <name>" at once;
// Engine switches at the end of the frame (builds it from Engine.scenes, or sets Engine.quit).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
