// Stand-in for the Unity engine's scene management and its events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() {
            foreach (UnityAction call in listeners.ToArray())
                if (Live(call)) call();
        }

        // As in the engine, a listener on a destroyed object is not called.
        internal static bool Live(Delegate call) { return !(call.Target is Object target) || target; }
    }

    public class UnityEvent<T0> {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in listeners.ToArray())
                if (UnityEvent.Live(call)) call(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement {

    public enum LoadSceneMode { Single }

    public struct Scene {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { World.pendingScene = sceneBuildIndex; }

        public static Scene GetActiveScene() { return new Scene { buildIndex = World.activeScene }; }

        internal static void OnLoaded(int index) {
            if (sceneLoaded == null) return;
            foreach (Events.UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList()) {
                try {
                    handler(new Scene { buildIndex = index }, LoadSceneMode.Single);
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset() { sceneLoaded = null; }
    }
}
