// Stand-in for the Unity engine's Social API: the active platform takes sign-in and reports; before
// a platform is activated nobody is signed in and every report answers false.
using System;

namespace UnityEngine.SocialPlatforms {

    public interface ILocalUser {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {

    public class GameCenterPlatform {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}

namespace UnityEngine {

    using UnityEngine.SocialPlatforms;

    public static class Social {
        static ISocialPlatform active;

        public static ISocialPlatform Active {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        class Local : ISocialPlatform, ILocalUser {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            /// <summary>
            /// Sign-in always fails here, and a null callback throws. Unity's built-in local
            /// platform signs in a local test user, answers true, and skips a null callback.
            /// </summary>
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { Debug.Log("Social: nobody signed in"); }
            public void ShowLeaderboardUI() { Debug.Log("Social: nobody signed in"); }
        }
    }
}
