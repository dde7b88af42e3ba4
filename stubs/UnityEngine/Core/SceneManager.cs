// Stand-in for UnityEngine.SceneManagement (no engine here): a scene is a builder the host registered; loading destroys the old scene's objects (not DontDestroyOnLoad ones) and runs it.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the current frame, as in Unity (at once when called between frames).
        public static void LoadScene(string sceneName)
        {
            CoreRuntime.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return CoreRuntime.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(CoreRuntime.ActiveSceneName);
        }
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string sceneName)
        {
            this.sceneName = sceneName;
        }

        public string name
        {
            get { return sceneName ?? ""; }
        }
    }
}

namespace UnityEngine
{
    // Unity's AsyncOperation: done once the scene swap has happened.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public float progress
        {
            get { return isDone ? 1f : 0.9f; }
        }

        internal void Complete()
        {
            isDone = true;
        }
    }
}
