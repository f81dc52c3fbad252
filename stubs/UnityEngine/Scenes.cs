// Stand-in for Unity's UnityEngine: not Unity itself. Scenes, built by the builders that the host registers by name.
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void reset()
        {
            active = new Scene("");
            sceneLoaded = null;
        }
        internal static void loaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        public static Scene GetActiveScene() => active;
        // the old scene's objects go and the new one is built at the end of this frame
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            Host.scene_loads.Add(op);
            return op;
        }
        public static void LoadScene(string name) => LoadSceneAsync(name);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
