// Stand-in for the Facebook SDK (Facebook.Unity): init succeeds, and a login answers not logged in
// unless a test's own call lets a user log in. The dialogs are not shown here.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }
    public interface IAppRequestResult { }

    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB {
        internal static HideUnityDelegate onHideUnity;
        internal static string acceptedUser;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
            FB.onHideUnity = onHideUnity;
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("Facebook: app activated"); }

        /// <summary>
        /// Permissions are ignored and no dialog appears. Only acceptedUser decides the token. The
        /// empty result lacks the token, error and cancel fields that the SDK's login result
        /// carries.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            AccessToken.CurrentAccessToken = acceptedUser == null ? null : new AccessToken { UserId = acceptedUser };
            callback?.Invoke(new Result());
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
                int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback) {
            Debug.Log("Facebook: request \"" + title + "\": " + message);
            callback?.Invoke(new Result());
        }

        internal static void Reset() {
            IsInitialized = false;
            onHideUnity = null;
            acceptedUser = null;
            AccessToken.CurrentAccessToken = null;
        }

        class Result : ILoginResult, IAppRequestResult { }
    }
}
