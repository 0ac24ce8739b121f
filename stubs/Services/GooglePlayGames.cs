// Stand-in for the Google Play Games plugin (GooglePlayGames): nobody signs in here. Authenticate
// answers false unless a test's own call lets a user sign in, and reports answer false while nobody
// is signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {

    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames {

    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
        static PlayGamesPlatform instance;
        internal static string acceptedUser;
        string user;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return user != null; } }

        /// <summary>
        /// No sign-in UI appears, and the callback runs before Authenticate returns. Only
        /// acceptedUser decides whether sign-in succeeds.
        /// </summary>
        public void Authenticate(Action<bool> callback) {
            user = acceptedUser;
            Debug.Log("Google Play: sign-in " + (user != null ? "as " + user : "failed"));
            callback(authenticated);
        }

        public bool IsAuthenticated() { return authenticated; }

        public string GetAccessToken() { return authenticated ? "gp-token-" + user : null; }

        public void SignOut() { user = null; }

        /// <summary>
        /// Nothing is sent to Google Play. The callback reports true whenever someone is signed in.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback) {
            Debug.Log("Google Play: score " + score + " to " + board);
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("Google Play: progress " + progress + " on " + achievementID);
            callback(authenticated);
        }

        public void ShowAchievementsUI() { Debug.Log("Google Play: achievements"); }

        public void ShowLeaderboardUI() { Debug.Log("Google Play: leaderboards"); }

        internal static void Reset() {
            instance = null;
            acceptedUser = null;
        }
    }
}
