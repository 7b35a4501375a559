// Stands in for Unity's scene loading: scenes registered by name in build order, each built by
// code the host gives; a load takes place at the start of the first frame after it is allowed,
// loads waiting behind one another as Unity queues them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal readonly int sceneIndex;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }

        internal AsyncOperation(int sceneIndex) { this.sceneIndex = sceneIndex; }
    }
}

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
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Queue<AsyncOperation> loads = new Queue<AsyncOperation>();
        static Scene active;

        // The host's side: adds a scene to the build, in order.
        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

        internal static void ResetLoads()
        {
            loads.Clear();
            active = new Scene { name = "", buildIndex = -1 };
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            return LoadSceneAsync(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation(sceneBuildIndex);
            loads.Enqueue(operation);
            return operation;
        }

        internal static void ProcessLoads()
        {
            if (loads.Count > 0 && loads.Peek().allowSceneActivation)
            {
                AsyncOperation operation = loads.Dequeue();
                Engine.UnloadScene();
                active = new Scene { name = scenes[operation.sceneIndex].name, buildIndex = operation.sceneIndex };
                Engine.building = true;
                try { scenes[operation.sceneIndex].build(); }
                finally { Engine.building = false; }
                var built = new List<Transform>();
                for (int i = 0; i < Engine.Roots.Count; i++)
                    if (!Engine.Roots[i].gameObject.keptOnLoad) built.Add(Engine.Roots[i]);
                foreach (Transform root in built)
                    if (root.gameObject.activeSelf && !root.gameObject.destroyed) Engine.AwakeTree(root.gameObject);
                operation.isDone = true;
            }
        }
    }
}
