// Stand-in for UnityEngine.SceneManagement: a load destroys, at the end of the frame, every root
// object not kept by DontDestroyOnLoad and runs the scene's builder that the host registered.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> buildOrder = new List<string>();
        internal static readonly List<string> loaded = new List<string>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        public static int sceneCount
        {
            get { return loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene { name = loaded[index] };
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single).progress = 0.9f;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation { scene = sceneName, additive = mode == LoadSceneMode.Additive };
            operations.Add(operation);
            return operation;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            // Build indexes resolve through buildOrder, which the host fills, not through the
            // project's build settings as in Unity; an index outside the list throws from the list
            // indexer.
            return LoadSceneAsync(buildOrder[sceneBuildIndex], mode);
        }

        // An operation reaches 0.9 over two frames, waits there for allowSceneActivation, then
        // loads its scene at the end of a frame.
        internal static void EndOfFrame()
        {
            foreach (AsyncOperation operation in operations.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = Mathf.Min(operation.progress + 0.45f, 0.9f);
                }
                else if (operation.allowSceneActivation)
                {
                    operations.Remove(operation);
                    Engine.LoadScene(operation.scene, operation.additive);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool additive;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
