// The host side of the engine stand-in, for example/ and the tests: it registers the scene
// builders, loads a scene, runs frames, feeds input, sets the data folder and resets the world.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine {

    public static class Host {
        // Called when an active Text shows a new text or comes into view.
        public static event Action<UI.Text> textChanged;

        public static string dataPath {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        public static RuntimePlatform platform {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        public static void Register(int buildIndex, Action builder) { World.builders[buildIndex] = builder; }

        public static void Load(int buildIndex) { World.Load(buildIndex); }

        public static void Frame(float seconds) { World.Step(seconds); }

        // Makes a host-built object a prefab: an asset outside the scene that gets no messages.
        public static T Asset<T>(T prefab) where T : Component {
            World.objects.RemoveAll(go => go.transform.IsWithin(prefab.transform));
            MarkAsset(prefab.transform);
            return prefab;
        }

        static void MarkAsset(Transform t) {
            t.gameObject.asset = true;
            foreach (Transform child in t) MarkAsset(child);
        }

        public static void Press(string key) { Input.nextKeys.Add(key); }

        public static void Touch(TouchPhase phase, Vector2 position) {
            Input.nextTouches.Add(new Touch { phase = phase, position = position });
        }

        internal static void ShowText(UI.Text text) { textChanged?.Invoke(text); }

        // Every object destroyed, the kept ones too; time, input and the services back to their start.
        public static void Reset() {
            World.Reset();
            Time.Reset();
            Input.nextKeys.Clear();
            Input.nextTouches.Clear();
            Input.Advance();
            Physics.Reset();
            SceneManagement.SceneManager.Reset();
            Social.Active = null;
            textChanged = null;
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Facebook.Unity.FB.Reset();
            PlayFab.PlayFabClientAPI.Reset();
            Everyplay.asked.Clear();
            GameAnalyticsSDK.GameAnalytics.events.Clear();
            MobileNativeRateUs.open = null;
        }
    }
}
