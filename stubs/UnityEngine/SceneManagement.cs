// Stand-in for UnityEngine.SceneManagement: scene loads by name or build index take effect at the end of
// the frame, destroy what DontDestroyOnLoad did not keep and raise sceneLoaded. Scenes hold nothing here:
// whoever plays a scene creates its objects after the load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Load calls only queue a request; ApplyPending plays the queue in order, and Make adds each
    /// new name to BuildScenes, so its build index is its first-seen position.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string name_;
        internal int index_;
        public string name => name_ ?? "";
        public string path => "Assets/Scenes/" + name + ".unity";
        /// <summary>
        /// Scenes compare by name alone, unlike Unity, which compares scene handles.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.name_ == b.name_;
        public static bool operator !=(Scene a, Scene b) => a.name_ != b.name_;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    public static class SceneManager
    {
        /// <summary>The scenes in build order (build index = position): the start scene first, then each scene
        /// loaded by a name not listed yet.</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        static Scene active = new Scene { name_ = "", index_ = -1 };
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Stand-in only: every scene loaded, in order.</summary>
        public static readonly List<string> History = new List<string>();

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);
        /// <summary>
        /// A name missing from the build list is still queued and then added to BuildScenes, unlike
        /// Unity, which logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        static string NameOf(int index)
        {
            if (index < 0 || index >= BuildScenes.Count) throw new ArgumentException("Scene with build index " + index + " is not in the build settings.");
            return BuildScenes[index];
        }


        internal static void Reset(string sceneName)
        {
            pending.Clear();
            History.Clear();
            BuildScenes.Clear();
            active = Make(sceneName ?? "");
        }
        static Scene Make(string n)
        {
            if (n != "" && !BuildScenes.Contains(n)) BuildScenes.Add(n);
            return new Scene { name_ = n, index_ = BuildScenes.IndexOf(n) };
        }

        internal static void ApplyPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode, op) = pending[0];
                pending.RemoveAt(0);
                Scene old = active;
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var go in Engine.AllObjects().Where(g => g.transform.parent == null && !g.keepOnLoad))
                        Engine.DestroyNow(go);
                    Engine.FlushDestroys();
                    active = Make(name);
                }
                History.Add(name);
                sceneLoaded?.Invoke(Make(name), mode);
                op?.Complete();
            }
        }
    }
}
